/*
 * Drives the race's computer car through set situations and checks the inputs it chooses. Each
 * test builds the race through RaceTests.Race, and Bot then places the car, its first waypoint and
 * its velocity, so every expected value follows from simple geometry. The engine simulates
 * nothing, so between steps the tests change waypoints, velocities, wheel rpm or nearby objects by
 * hand, then advance with Host.Step or Host.Run. The last two tests check the dashboard needles
 * and the music player in the same race.
 */
using UnityEngine;
using Xunit;

public class BotTests
{
    /// <summary>The race's bot, moved to the origin facing +z, its first waypoint at the given point.</summary>
    static carBotScript Bot(Vector3 waypoint, Vector3 velocity)
    {
        RaceTests.Race();
        var bot = GameObject.Find("botCar").GetComponent<carBotScript>();
        bot.transform.position = Vector3.zero;
        bot.target[0].transform.position = waypoint;
        bot.GetComponent<Rigidbody>().velocity = velocity;
        // Two steps let the bot run with the new position, waypoint and velocity before any test
        // reads its inputs.
        Host.Run(2);
        return bot;
    }

    /// <summary>
    /// Wheel rpm is a plain field here, so the tests set it on every drive wheel to stand for
    /// engine speed.
    /// </summary>
    static void Spin(carBotScript bot, float rpm)
    {
        foreach (WheelCollider wheel in bot.wColDrive)
            wheel.rpm = rpm;
    }

    [Fact]
    public void BotSteersToWaypointsCountsLapsBrakesAndReversesWhenStuck()
    {
        // The waypoint (3, 0, 4) is 5 away with x 3, so the expected steer 0.6 equals 3 / 5, and
        // the steer angle is that share of maxSteer.
        var bot = Bot(new Vector3(3, 0, 4), Vector3.zero);
        Assert.Equal(0.6f, bot.inputSteer, 4);
        Assert.Equal(0.5f, bot.inputTorque);
        Assert.Equal(0, bot.currentWaypoint);
        Assert.Equal(bot.maxSteer * 0.6f, bot.wColSteer[0].steerAngle, 3);

        // A waypoint 4 ahead counts as reached and the index moves to 1; reaching index 3, the
        // last, wraps it to 0 and counts a lap.
        bot.target[0].transform.position = new Vector3(0, 0, 4);
        Host.Step();
        Assert.Equal(1, bot.currentWaypoint);
        bot.currentWaypoint = 3;
        bot.target[3].transform.position = new Vector3(0, 0, 4);
        Host.Step();
        Assert.Equal(0, bot.currentWaypoint);
        Assert.Equal(1, bot.lap);

        // With the waypoint 10 ahead, speed 11 gives a small negative torque and speed 9 the full
        // 0.5, so the braking speed lies between them.
        bot.target[0].transform.position = new Vector3(0, 0, 10);
        bot.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 11);
        Host.Run(2);
        Assert.Equal(-0.1f, bot.inputTorque, 4);
        bot.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 9);
        Host.Run(2);
        Assert.Equal(0.5f, bot.inputTorque);

        // With the waypoint off to the side and no speed, the bot is not reversing after Run(100)
        // but is after Run(5) more, driving back with the steer mirrored from 6 / 10 = 0.6 to
        // -0.6; after Run(50) it drives forward again.
        bot.target[0].transform.position = new Vector3(6, 0, 8);
        bot.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Host.Run(100);
        Assert.False(bot.isRear);
        Host.Run(5);
        Assert.True(bot.isRear);
        Assert.Equal(-1, bot.inputTorque);
        Assert.Equal(-0.6f, bot.inputSteer, 4);
        Host.Run(50);
        Assert.False(bot.isRear);
        Assert.Equal(0.5f, bot.inputTorque);
    }

    [Fact]
    public void RandomBotTakesCheckpointTargetsAndBacksOffObstacles()
    {
        // Speed 5 toward a waypoint 50 ahead leaves room to put boxes in front of the car.
        var bot = Bot(new Vector3(0, 0, 50), new Vector3(0, 0, 5));
        // With random targets, touching target 0's trigger picks a next target, here target 1.
        bot.randomTargets = true;
        bot.gameObject.SendMessage("OnTriggerEnter", bot.target[0].GetComponent<Collider>());
        Assert.Same(bot.target[1], bot.currentWaypointObject);
        bot.target[1].transform.position = new Vector3(0, 0, 50);
        // An untagged box 4 ahead gives full reverse torque; tagged checkpoint it is ignored, and
        // tagged wall but moved to 6 it no longer stops full forward torque.
        var obstacle = new GameObject("obstacle");
        obstacle.AddComponent<BoxCollider>();
        obstacle.transform.position = new Vector3(0, 0, 4);
        Host.Step();
        Assert.Equal(-1, bot.inputTorque);
        obstacle.tag = "checkpoint";
        Host.Step();
        Assert.Equal(0.5f, bot.inputTorque);
        obstacle.tag = "wall";
        obstacle.transform.position = new Vector3(0, 0, 6);
        Host.Step();
        Assert.Equal(0.5f, bot.inputTorque);

        // A waypoint with no next targets leaves the bot with none, and it then holds torque 0.5
        // and steers straight.
        bot.target[1].GetComponent<wayPointScript>().nextTargets = new GameObject[0];
        bot.gameObject.SendMessage("OnTriggerEnter", bot.target[1].GetComponent<Collider>());
        Assert.Null(bot.currentWaypointObject);
        Host.Step();
        Assert.Equal(0.5f, bot.inputTorque);
        Assert.Equal(0, bot.inputSteer);
    }

    [Fact]
    public void BotEngineShiftsGearsAndSetsTorqueBrakesSteeringGripAndPitch()
    {
        // The waypoint (30, 0, 40) lies 50 away with x 30, so the steering share is again 0.6.
        var bot = Bot(new Vector3(30, 0, 40), new Vector3(6, 0, 8));
        // 1500 rpm shifts to gear 1; after dropping to 500 the gear holds through Run(45) and
        // falls to 0 only after Run(10) more, so a downshift waits.
        Spin(bot, 1500);
        Host.Step();
        Assert.Equal(1, bot.currentGear);
        Spin(bot, 500);
        Host.Run(45);
        Assert.Equal(1, bot.currentGear);
        Host.Run(10);
        Assert.Equal(0, bot.currentGear);

        // At 605 rpm each drive wheel gets 350 with no brake, and steer 10 gives a wheel angle of
        // 10 × 0.6 = 6.
        Spin(bot, 605);
        Host.Run(2);
        Assert.Equal(350, bot.engineTorque, 2);
        Assert.Equal(350, bot.wColDrive[0].motorTorque, 2);
        Assert.Equal(0, bot.wColDrive[0].brakeTorque);
        Assert.Equal(0.484f, bot.GetComponent<AudioSource>().pitch, 4);
        Assert.Equal(10, bot.steer);
        Assert.Equal(6, bot.wColSteer[0].steerAngle, 3);
        // Each asymptote value is half its extremum value: 264 and 132 at the steered wheels, 268
        // and 134 at the drive wheels.
        Assert.Equal(264, bot.wColSteer[0].sidewaysFriction.extremumValue, 3);
        Assert.Equal(132, bot.wColSteer[0].sidewaysFriction.asymptoteValue, 3);
        Assert.Equal(268, bot.wColDrive[0].forwardFriction.extremumValue, 3);
        Assert.Equal(134, bot.wColDrive[0].forwardFriction.asymptoteValue, 3);

        // At 150 rpm the torque drops to 250, steer widens to 32.46 and pitch reads 0.3.
        Spin(bot, 150);
        Host.Run(3);
        Assert.Equal(32.46f, bot.steer, 2);
        Assert.Equal(250, bot.engineTorque, 2);
        Assert.Equal(0.3f, bot.GetComponent<AudioSource>().pitch);

        // Speed 12 with the waypoint 10 ahead cuts motor torque to 0 and puts 500 of brake on
        // wColAll[3].
        Spin(bot, 100);
        bot.target[0].transform.position = new Vector3(0, 0, 10);
        bot.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 12);
        Host.Run(2);
        Assert.Equal(0, bot.wColDrive[0].motorTorque);
        Assert.Equal(500, bot.wColAll[3].brakeTorque, 2);
    }

    [Fact]
    public void DashboardNeedlesFollowTheSpawnedCar()
    {
        GameObject car = RaceTests.Race().currentVhicle;
        var dashBoard = GameObject.Find("dashBoard").GetComponent<dashBoardScript>();
        car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
        // Speed 10 and 1000 rpm should set the needles to 120 - 36 and 125 - 20 degrees; 36 equals
        // 10 × 3.6 and 20 equals 1000 / 50.
        foreach (WheelCollider wheel in car.GetComponent<MotorControl>().wColDrive)
            wheel.rpm = 1000;
        Host.Run(2);
        Assert.Same(car, dashBoard.currentVehicle);
        Quaternion speed = dashBoard.speedNeedle.transform.localRotation, rpm = dashBoard.rpmNeedle.transform.localRotation;
        // Only z is compared: for a turn about z alone, z is the sine of half the angle, e.g. sin
        // 42° ≈ 0.669 for 84°, which tells apart angles between -180 and 180.
        Assert.Equal(Quaternion.Euler(0, 0, 120 - 36).z, speed.z, 4);
        Assert.Equal(Quaternion.Euler(0, 0, 125 - 20).z, rpm.z, 4);
    }

    [Fact]
    public void MusicPlaysRandomClipsOneAfterAnother()
    {
        RaceTests.Race();
        var music = GameObject.Find("music").GetComponent<musicScript>();
        AudioSource source = music.GetComponent<AudioSource>();
        Assert.True(source.isPlaying);
        Assert.Contains(source.clip, music.musicClips);
        // When each step is one Frame at timeScale 1, Time.time grows by fixedDeltaTime per step;
        // for a clip of length 3.01, (int)150.5 + 1 = 151 steps reach 3.02, past its end, so
        // isPlaying still true means a further clip has started.
        Host.Run((int)(source.clip.length / Time.fixedDeltaTime) + 1);
        Assert.True(source.isPlaying);
        Assert.Contains(source.clip, music.musicClips);
    }
}
