using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
    /// <summary>The race for the saved car and location, after its first frame.</summary>
    internal static mainSceneScript Race(int carIndex = 0, int locationIndex = 1)
    {
        // The preferences must be written after the menu starts and before the loading scene,
        // which reads them when it spawns the car and track.
        Host.Start("mainMenu");
        PlayerPrefs.SetInt("carIndex", carIndex);
        PlayerPrefs.SetInt("locationIndex", locationIndex);
        Host.Load("loading");
        Host.Step();
        return GameObject.Find("mainSceneScriptPrefab").GetComponent<mainSceneScript>();
    }

    /// <summary>A trigger event as the engine sends it: to each side, with the other's collider.</summary>
    static void Meet(string message, GameObject a, GameObject b)
    {
        // Either side's script may handle the event, so both receive it, each with the other's
        // collider.
        a.SendMessage(message, b.GetComponent<Collider>());
        b.SendMessage(message, a.GetComponent<Collider>());
    }

    static GameObject Other(string tag)
    {
        // Scripts tell colliders apart by tag. The collider is needed because Meet and collision
        // messages fetch it.
        var other = new GameObject(tag) { tag = tag };
        other.AddComponent<Collider>();
        return other;
    }

    [Fact]
    public void RaceSpawnsTheSavedCarFollowedByTheCamera()
    {
        Host.Start("mainMenu");
        PlayerPrefs.SetInt("carIndex", 1);
        // Saving isButtons as 0 picks tilt steering: the left and right buttons are hidden, but
        // buttonUp is still the throttle.
        PlayerPrefs.SetInt("isButtons", 0);
        Host.Load("loading");
        Host.Step();
        var main = GameObject.Find("mainSceneScriptPrefab").GetComponent<mainSceneScript>();
        GameObject car = main.currentVhicle;
        var motor = car.GetComponent<MotorControl>();
        Assert.Equal(1, car.GetComponent<CarControl>().carIndex);
        Assert.Equal(-50, car.transform.position.z);
        Assert.Same(car.transform, main.camera.GetComponent<MotorCamera>().target);
        // The car spawns at z = -50 and the camera follows 6 units behind it, at -56.
        Assert.Equal(-56, main.camera.transform.position.z, 3);
        Assert.Equal("Fuel: 100%", main.fuelText.text);
        Assert.Same(main.buttonUp, motor.throttleButton);
        Assert.False(main.buttonLeft.gameObject.activeSelf);
        Assert.False(main.buttonRight.gameObject.activeSelf);
        Assert.False(motor.isButtons);
    }

    [Fact]
    public void EnteringTheSectionAheadRecyclesTheRearmost()
    {
        var main = Race();
        // The array is copied because entering a section rewrites visibleParts; the copy keeps the
        // starting order -25, 0, 25.
        GameObject[] parts = (GameObject[])main.visibleParts.Clone();
        Assert.Equal(new[] { -25f, 0, 25 }, parts.Select(p => p.transform.position.z));
        Meet("OnTriggerEnter", main.currentVhicle, parts[2]);
        Host.Step();
        // Entering the front section shifts the row forward. A fresh part is placed 25 further on,
        // at 50. The old rearmost part is parked at y = -1000 and goes back into the random pool.
        // The closed object is shown only on the new rearmost visible part.
        Assert.Equal(new[] { parts[1], parts[2] }, main.visibleParts.Take(2));
        Assert.Equal(50, main.visibleParts[2].transform.position.z);
        Assert.Equal(-1000, parts[0].transform.position.y);
        Assert.Contains(parts[0], main.randomParts);
        Assert.False(parts[0].GetComponent<partScript>().closedObject.activeSelf);
        Assert.True(parts[1].GetComponent<partScript>().closedObject.activeSelf);
        Assert.False(parts[2].GetComponent<partScript>().closedObject.activeSelf);
        Assert.False(main.visibleParts[2].GetComponent<partScript>().closedObject.activeSelf);
    }

    [Fact]
    public void ClockStartsAboveSpeedTenAndDistanceCountsForward()
    {
        var main = Race();
        GameObject car = main.currentVhicle;
        // At 2.5 units per second the speed is 9 (2.5 × 3.6), so the clock stays at 0. At 3 units
        // per second it is 10.8, above ten, and the speed text shows it rounded to 11.
        car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 2.5f);
        Host.Run(3);
        Assert.Equal(0, main.gameTime);
        car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 3);
        Host.Step();
        car.transform.position = car.transform.position + new Vector3(0, 0, 150);
        Host.Step();
        // Two stepped frames after the start add 0.04 to gameTime. Label 3 shows the distance
        // after the 150-unit jump forward.
        Assert.Equal(0.04f, main.gameTime, 4);
        Assert.Equal("000000.2", Engine.labels[3]);
        Assert.Equal("11", main.speedText.text);
    }

    [Fact]
    public void ImpactsCostHitPointsAndPassesAndCleanSectionsPay()
    {
        var main = Race();
        GameObject car = main.currentVhicle, bot = Other("botCar"), track = Other("track");
        var control = car.GetComponent<CarControl>();
        car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 12);
        Host.Step();
        Meet("OnTriggerEnter", car, bot);
        // The second exit from the same bot pays nothing, so one pass earns 10.
        Meet("OnTriggerExit", car, bot);
        Meet("OnTriggerExit", car, bot);
        Assert.Equal(10, control.roundMoney);
        Assert.True(main.closeMoney.gameObject.activeSelf);
        Meet("OnTriggerExit", car, track);
        // Leaving a track section and entering the next without a hit pays 50, bringing the total
        // to 60. Both notices are still shown after 95 frames and hidden by 105.
        Meet("OnTriggerEnter", car, track);
        Assert.Equal(60, control.roundMoney);
        Assert.True(main.clearStage.gameObject.activeSelf);
        Host.Run(95);
        Assert.True(main.clearStage.gameObject.activeSelf);
        Host.Run(10);
        Assert.False(main.closeMoney.gameObject.activeSelf);
        Assert.False(main.clearStage.gameObject.activeSelf);

        Assert.Null(GameObject.Find("sparks"));
        // Only the collision that carries a contact point can place sparks. Together the two
        // impacts at relative speed 12 leave 880 hit points.
        car.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(0, 0, 12), contacts = new[] { new ContactPoint { point = car.transform.position } }, collider = track.GetComponent<Collider>() });
        car.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(0, 0, 12), collider = Other("wall").GetComponent<Collider>() });
        Assert.Equal(880, control.hitPoints);
        Assert.NotNull(GameObject.Find("sparks"));
        // After the impacts, entering a section pays nothing and the money stays 60.
        Meet("OnTriggerEnter", car, track);
        Assert.Equal(60, control.roundMoney);

        // At 15 hit points the car smokes without fire. Below zero it burns, dies and ends the
        // game, and the round's 60 is added to the saved 100 to give 160.
        control.hitPoints = 15;
        Host.Step();
        Assert.True(control.smoke.activeSelf);
        Assert.False(control.fire.activeSelf);
        PlayerPrefs.SetInt("playerMoney", 100);
        control.hitPoints = -5;
        Host.Run(3);
        Assert.True(control.fire.activeSelf);
        Assert.False(control.isAlife);
        Assert.True(car.GetComponent<MotorControl>().isGameOver);
        Assert.Equal(160, PlayerPrefs.GetInt("playerMoney"));
    }

    [Fact]
    public void GasStationRefuelsAndAnEmptyTankStopsTheCar()
    {
        var main = Race();
        GameObject car = main.currentVhicle, gas = GameObject.Find("gasStation");
        var control = car.GetComponent<CarControl>();
        control.fuelCount = 95;
        // Entering the station saves the current fuel, and the next frame shows the refuel screen.
        Meet("OnTriggerEnter", car, gas);
        Assert.Equal(95, PlayerPrefs.GetFloat("fuelCount"));
        Host.Step();
        Assert.True(main.gasFillTexture.gameObject.activeSelf);
        int ads = AdmobAd.Instance().interstitialsShown;
        // Refuelling from 95 tops the tank up to 100, leaves the station and shows one
        // interstitial ad. Refuelling from 50 adds only 10 and keeps the screen open until the
        // other button closes it.
        Host.Tap(312, 205);
        Assert.Equal(100, control.fuelCount);
        Assert.False(main.isEnterGasStation);
        Assert.Equal(ads + 1, AdmobAd.Instance().interstitialsShown);

        control.fuelCount = 50;
        Meet("OnTriggerEnter", car, gas);
        Host.Tap(312, 205);
        Assert.Equal(60, control.fuelCount);
        Assert.True(main.isEnterGasStation);
        Host.Tap(172, 205);
        Assert.False(main.isEnterGasStation);
        // Each frame spent in the station adds 0.005, even after the screen is closed: ten stays
        // add 0.05. Leaving saves the new level, and a stay after leaving adds nothing.
        for (int i = 0; i < 10; i++)
            Meet("OnTriggerStay", car, gas);
        Assert.Equal(60.05f, control.fuelCount, 4);
        Meet("OnTriggerExit", car, gas);
        Assert.Equal(60.05f, PlayerPrefs.GetFloat("fuelCount"), 4);
        Meet("OnTriggerStay", car, gas);
        Assert.Equal(60.05f, control.fuelCount, 4);

        control.fuelCount = 0;
        Host.Step();
        Assert.True(main.outOfGasTexture.gameObject.activeSelf);
        // With an empty tank, the out-of-gas screen's button adds 5 fuel and hides the screen.
        Host.Tap(450, 150);
        Host.Step();
        Assert.Equal(5, control.fuelCount);
        Assert.False(main.outOfGasTexture.gameObject.activeSelf);
    }

    [Fact]
    public void PauseStopsTimeAndItsButtonsRestartOrLeave()
    {
        var main = Race();
        // The pause button stops time, so Time.time does not move during the next frame.
        Host.Tap(450, 57);
        float time = Time.time;
        Host.Step();
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(time, Time.time);
        Assert.True(main.pausedMenu.gameObject.activeSelf);
        // Restart reloads the loading scene and resets timeScale to 1. The old controller is
        // destroyed, so it compares as false.
        Host.Tap(195, 205);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("loading", Application.loadedLevelName);
        Assert.False(main);
        Host.Tap(450, 57);
        // Leaving from a second pause goes to the garage and likewise puts timeScale back to 1.
        Host.Tap(285, 205);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("garage", Application.loadedLevelName);
    }

    /// <summary>Drives the given meters in two frames of the clock, then the car burns.</summary>
    static void Crash(mainSceneScript main, float meters)
    {
        GameObject car = main.currentVhicle;
        // A speed of 20 starts the clock before the jump, so the distance counts. After a
        // hit-point value below zero, two more frames reach the results.
        car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 20);
        Host.Step();
        car.transform.position = car.transform.position + new Vector3(0, 0, meters);
        car.GetComponent<CarControl>().hitPoints = -1;
        Host.Run(2);
    }

    [Fact]
    public void ResultsAddThePointsToTheTrackAndOpenTheNextPastAThousand()
    {
        var main = Race();
        // The results show distance, money and 250 points. Continuing adds the points to track1's
        // 900, making 1150; passing a thousand opens track1.
        main.currentVhicle.GetComponent<CarControl>().roundMoney = 70;
        PlayerPrefs.SetInt("track1points", 900);
        Crash(main, 10);
        Assert.Equal("Race results:", Engine.labels[4]);
        Assert.Equal(new[] { "Distance: 10 meters", "Money: 70$", "Points: 250" }, Engine.labels.Skip(6));
        Host.Tap(175, 192);
        Assert.Equal(1150, PlayerPrefs.GetInt("track1points"));
        Assert.Equal(1, PlayerPrefs.GetInt("track1"));
        Assert.Equal("loading", Application.loadedLevelName);

        // On location 2, the 250 points stay below a thousand, so track2 is not opened, and the
        // other button returns to the main menu.
        main = Race(0, 2);
        Crash(main, 10);
        Host.Tap(315, 192);
        Assert.Equal(250, PlayerPrefs.GetInt("track2points"));
        Assert.False(PlayerPrefs.HasKey("track2"));
        Assert.Equal("mainMenu", Application.loadedLevelName);

        main = Race();
        // After a crash that follows the start line, gameTime stays frozen.
        Meet("OnTriggerEnter", main.currentVhicle, main.start);
        Crash(main, 10);
        float time = main.gameTime;
        Host.Run(5);
        Assert.Equal(time, main.gameTime);
    }

    [Fact]
    public void FinishWinsAndOpensTheNextTrack()
    {
        var main = Race();
        GameObject car = main.currentVhicle;
        car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 20);
        Meet("OnTriggerEnter", car, main.start);
        Host.Run(3);
        Assert.True(main.gameTime > 0);
        // While racing, the timer text shows gameTime's default string.
        Assert.Equal(main.gameTime.ToString(), main.timeToWinText.text);
        // Crossing the finish stops the clock, wins, opens track1, ends the game, and the screen
        // tap goes to track selection.
        Meet("OnTriggerEnter", car, main.finish);
        Host.Step();
        float time = main.gameTime;
        Host.Run(3);
        Assert.Equal(time, main.gameTime);
        Assert.True(main.isWin);
        Assert.False(main.isLoose);
        Assert.Equal(1, PlayerPrefs.GetInt("track1"));
        Assert.True(car.GetComponent<MotorControl>().isGameOver);
        Host.Tap(240, 160);
        Assert.Equal("choseTrack", Application.loadedLevelName);

        main = Race();
        // Five frames pass the 0.05 time limit, so the finish counts as a loss and shows the
        // results. The first race wrote a track1 key, yet no key is expected here, so this relies
        // on Race starting from cleared preferences.
        main.timeToWin = 0.05f;
        Meet("OnTriggerEnter", main.currentVhicle, main.start);
        Host.Run(5);
        Meet("OnTriggerEnter", main.currentVhicle, main.finish);
        Host.Step();
        Assert.True(main.isLoose);
        Assert.False(main.isWin);
        Assert.False(PlayerPrefs.HasKey("track1"));
        Assert.Equal("Race results:", Engine.labels[4]);
    }
}
