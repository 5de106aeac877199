/*
 * Exercises the car's driving controls and its chase camera through the simulated Unity host. Hold
 * puts a single stationary touch on a GUI button and advances one frame, so every assertion reads
 * the state left by that one frame. Parallel runs are disabled for the whole assembly because the
 * tests write shared static state: Input, PlayerPrefs and the scene loaded by Host.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MotorTests
{
    /// <summary>A touch held on the middle of the button.</summary>
    static void Hold(GUITexture button)
    {
        Rect inset = button.pixelInset;
        Vector3 at = button.transform.position;
        Input.touches = new[] { new Touch { position = new Vector2(at.x * Screen.width + inset.x + inset.width / 2, at.y * Screen.height + inset.y + inset.height / 2), phase = TouchPhase.Stationary } };
        Host.Step();
    }

    [Fact]
    public void ButtonsAndGyroDriveTheWheelsAndThrottleBurnsFuel()
    {
        var main = RaceTests.Race();
        var control = main.currentVhicle.GetComponent<CarControl>();
        var motor = main.currentVhicle.GetComponent<MotorControl>();
        // At 10 units per second forward the motor reports speed 36, which is 10 × 3.6.
        main.currentVhicle.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
        motor.wColDrive[0].rpm = 100;

        Hold(main.buttonUp);
        Assert.Equal(250, motor.wColDrive[1].motorTorque);
        Assert.Equal(100 - motor.fuelRate, control.fuelCount, 4);
        Assert.Equal(36, motor.speed, 3);
        Assert.Equal(50, motor.motorRPM);
        Hold(main.buttonLeft);
        // The left button steers the steering wheels to -40, and the right button steers them to
        // +40.
        Assert.Equal(-40, motor.wColSteer[0].steerAngle);
        Assert.Equal(0, motor.wColDrive[0].motorTorque);
        Hold(main.buttonRight);
        Assert.Equal(40, motor.wColSteer[1].steerAngle);
        Hold(main.buttonDown);
        // The brake loads the steering wheels, and the handbrake then moves the braking to the
        // drive wheels and clears it from the steering wheels.
        Assert.Equal(motor.maxBrake, motor.wColSteer[0].brakeTorque);
        Hold(main.buttonHandbrake);
        Assert.Equal(motor.handBrake, motor.wColDrive[0].brakeTorque);
        Assert.Equal(0, motor.wColSteer[0].brakeTorque);

        motor.isButtons = false;
        // In tilt mode a sideways acceleration of 0.5 gives 20 degrees, half the full button
        // angle. The held left button is then ignored, since the angle comes out positive.
        Input.acceleration = new Vector3(0.5f, 0, 0);
        Hold(main.buttonLeft);
        Assert.Equal(20, motor.wColSteer[0].steerAngle);

        // Throttle gives no torque with an empty tank. After game over it gives full brake torque
        // and burns no fuel, so the tank stays at 50.
        control.fuelCount = 0;
        Hold(main.buttonUp);
        Assert.Equal(0, motor.wColDrive[0].motorTorque);
        control.fuelCount = 50;
        motor.isGameOver = true;
        Hold(main.buttonUp);
        Assert.Equal(0, motor.wColDrive[0].motorTorque);
        Assert.Equal(motor.maxBrake, motor.wColDrive[0].brakeTorque);
        Assert.Equal(50, control.fuelCount);
    }

    [Fact]
    public void CameraFollowsBehindItsTargetAndSeesTheSavedDistance()
    {
        Host.Start("mainMenu");
        PlayerPrefs.SetFloat("cameraFar", 300);
        Host.Load("loading");
        Host.Step();
        var main = GameObject.Find("mainSceneScriptPrefab").GetComponent<mainSceneScript>();
        Assert.Equal(300, main.camera.GetComponent<Camera>().farClipPlane);
        Transform car = main.currentVhicle.transform, view = main.camera.transform;
        // Yawing the car 90 degrees turns its forward direction to +x. The camera therefore sits 6
        // units behind it at x = -6 and 2.5 units up, keeps z = 10, and copies the car's rotation.
        car.position = new Vector3(0, 0, 10);
        car.rotation = Quaternion.Euler(0, 90, 0);
        Host.Step();
        Assert.Equal(-6, view.position.x, 3);
        Assert.Equal(2.5f, view.position.y, 3);
        Assert.Equal(10, view.position.z, 3);
        Assert.Equal(car.rotation, view.rotation);
    }
}
