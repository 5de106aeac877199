using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MotorTests
{
    static GUITexture Button(float x)
    {
        var button = new GameObject("button").AddComponent<GUITexture>();
        button.pixelInset = new Rect(x, 0, 50, 50);
        return button;
    }

    static WheelCollider Wheel() => new GameObject("wheel").AddComponent<WheelCollider>();

    static void Hold(float x)
    {
        Input.touches = new[] { new Touch { position = new Vector2(x + 10, 10), phase = TouchPhase.Stationary } };
        Engine.Frame();
    }

    [Fact]
    public void ButtonsAndGyroDriveTheWheelsAndThrottleBurnsFuel()
    {
        Engine.Reset();
        var car = new GameObject("car");
        car.SetActive(false);
        var control = car.AddComponent<CarControl>();
        control.nitro = new GameObject[0];
        car.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
        var motor = car.AddComponent<MotorControl>();
        motor.wColDrive = new[] { Wheel(), Wheel() };
        motor.wColSteer = new[] { Wheel() };
        motor.wColDrive[0].rpm = 100;
        motor.throttleButton = Button(0);
        motor.brakeButton = Button(100);
        motor.handbrakeButton = Button(200);
        motor.leftButton = Button(300);
        motor.rightButton = Button(400);
        car.SetActive(true);

        Hold(0);
        Assert.Equal(250, motor.wColDrive[1].motorTorque);
        Assert.Equal(100 - motor.fuelRate, control.fuelCount, 4);
        Assert.Equal(36, motor.speed, 3);
        Assert.Equal(50, motor.motorRPM);
        Hold(300);
        Assert.Equal(-40, motor.wColSteer[0].steerAngle);
        Assert.Equal(0, motor.wColDrive[0].motorTorque);
        Hold(100);
        Assert.Equal(motor.maxBrake, motor.wColSteer[0].brakeTorque);

        motor.isButtons = false;
        Input.acceleration = new Vector3(0.5f, 0, 0);
        Hold(300);
        Assert.Equal(20, motor.wColSteer[0].steerAngle);

        control.fuelCount = 0;
        Hold(0);
        Assert.Equal(0, motor.wColDrive[0].motorTorque);
        control.fuelCount = 50;
        motor.isGameOver = true;
        Hold(0);
        Assert.Equal(0, motor.wColDrive[0].motorTorque);
        Assert.Equal(motor.maxBrake, motor.wColDrive[0].brakeTorque);
        Assert.Equal(50, control.fuelCount);
    }

    [Fact]
    public void CameraFollowsBehindItsTargetAndSeesTheSavedDistance()
    {
        Engine.Reset();
        PlayerPrefs.SetFloat("cameraFar", 300);
        var target = new GameObject("car").transform;
        target.position = new Vector3(0, 0, 10);
        target.rotation = Quaternion.Euler(0, 90, 0);
        var view = new GameObject("camera");
        var camera = view.AddComponent<Camera>();
        view.AddComponent<MotorCamera>().target = target;
        Engine.Frame();
        Assert.Equal(300, camera.farClipPlane);
        Assert.Equal(-6, view.transform.position.x, 3);
        Assert.Equal(2.5f, view.transform.position.y, 3);
        Assert.Equal(10, view.transform.position.z, 3);
        Assert.Equal(target.rotation, view.transform.rotation);
    }
}
