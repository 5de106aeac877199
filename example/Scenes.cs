using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the scene of each level the game loads, as Unity would load it from the project: every
/// object the scripts' fields and GameObject.Find need, with blank placeholder textures. A scene is
/// built under an inactive root, its fields set, then woken in the order it was built.
/// </summary>
public static class Scenes
{
    static GameObject root, wakeLast;

    /// <summary>The scene's GUI texts, for the host to print.</summary>
    public static readonly List<GUIText> texts = new List<GUIText>();

    public static void Build(string level)
    {
        texts.Clear();
        root = new GameObject("scene");
        root.SetActive(false);
        switch (level)
        {
            case "mainMenu":
                var menu = Add<mainMenuScript>("mainMenu");
                menu.mainTexture = Texture("mainTexture");
                menu.loadingEffect = Obj("loadingEffect");
                break;
            case "modes":
                Add<modesMenuScript>("modesMenu").mainTexture = Texture("mainTexture");
                break;
            case "options":
                Add<optionsScript>("options").mainTexture = Texture("mainTexture");
                break;
            case "garage":
                Garage();
                break;
            case "choseTrack":
                ChoseTrack();
                break;
            case "loading":
                Race();
                break;
            default:
                throw new ArgumentException("no scene " + level);
        }
        root.SetActive(true);
        wakeLast?.SetActive(true);
        wakeLast = null;
    }

    static GameObject Obj(string name, GameObject parent = null)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = (parent ?? root).transform;
        return gameObject;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Obj(name, parent).AddComponent<T>();

    static GUITexture Texture(string name, bool active = true)
    {
        var texture = Add<GUITexture>(name);
        texture.texture = new Texture2D();
        texture.transform.position = new Vector3(0.5f, 0.5f, 0);
        texture.gameObject.SetActive(active);
        return texture;
    }

    static GameObject Inactive(GameObject gameObject)
    {
        gameObject.SetActive(false);
        return gameObject;
    }

    static GameObject Trigger(string name, string tag, Vector3 position)
    {
        var trigger = Obj(name);
        trigger.tag = tag;
        trigger.transform.position = position;
        trigger.AddComponent<Collider>();
        return trigger;
    }

    static GUIText Text(string name)
    {
        var text = Add<GUIText>(name);
        texts.Add(text);
        return text;
    }

    static T[] Many<T>(int count, Func<T> make) => Enumerable.Range(0, count).Select(i => make()).ToArray();

    /// <summary>Three cars: the first open, the others priced.</summary>
    static void Garage()
    {
        var garage = Add<changeCarScript>("garage");
        garage.carCount = 3;
        garage.cars = Many<Texture>(3, () => new Texture2D());
        garage.carPrices = new[] { 0, 500, 1500 };
        garage.carLocked = new[] { 0, 1, 1 };
        garage.carTexture = Texture("carTexture");
        garage.mainTexture = Texture("mainTexture");
        garage.buyItTexture = Texture("buyItTexture", false);
        garage.notEnoughTexture = Texture("notEnoughTexture", false);
        garage.lockedText = Text("lockedText");
        garage.lockedText.text = "Locked";
        garage.carPrice = Text("carPrice");
        garage.playerMoneyText = Text("playerMoneyText");
        garage.circle = Obj("circle");
    }

    /// <summary>Twenty track slots with open and closed placeholder textures.</summary>
    static void ChoseTrack()
    {
        var tracks = Add<choseMapScript>("choseTrack");
        tracks.mainTexture = Texture("mainTexture");
        tracks.tracks = Many(20, () => new GUIStyle());
        tracks.trackOpenTexture = Many(20, () => new Texture2D());
        tracks.trackCloseTexture = Many(20, () => new Texture2D());
    }

    /// <summary>
    /// The race, for the saved locationIndex: the main script, a spawn point, two road-section
    /// prefabs, a car prefab for each garage car, the HUD, a camera, a gas station, the start
    /// and finish triggers, a bot car, the dashboard and the music. Prefabs lie under an inactive parent, so they never wake.
    /// </summary>
    static void Race()
    {
        GameObject prefabs = Inactive(new GameObject("prefabs"));
        GameObject sparks = Obj("sparks", prefabs);
        for (int i = 1; i <= 3; i++)
            Car(i, prefabs, sparks);
        // The main script wakes last, once the popups that the car looks up are awake.
        var main = Add<mainSceneScript>("mainSceneScriptPrefab");
        wakeLast = Inactive(main.gameObject);
        main.nextTrack = "track" + PlayerPrefs.GetInt("locationIndex");
        main.timeToWin = 120;
        main.playerResps = new[] { Obj("spawn") };
        main.visibleParts = new GameObject[3];
        main.randomParts = new[] { Section("section1", prefabs), Section("section2", prefabs) };
        main.start = Trigger("start", "Untagged", new Vector3(0, 0, -20));
        main.finish = Trigger("finish", "Untagged", new Vector3(0, 0, 1000));
        Trigger("gasStation", "gasTrigger", new Vector3(0, 0, 200));
        main.camera = Obj("camera");
        main.camera.AddComponent<Camera>();
        main.camera.AddComponent<MotorCamera>();
        main.buttonHandbrake = Texture("buttonHandbrake");
        main.buttonUp = Texture("buttonUp");
        main.buttonDown = Texture("buttonDown");
        main.buttonLeft = Texture("buttonLeft");
        main.buttonRight = Texture("buttonRight");
        main.timerTexture = Texture("timerTexture");
        main.gasFillTexture = Texture("gasFillTexture");
        main.outOfGasTexture = Texture("outOfGasTexture");
        main.pausedMenu = Texture("pausedMenu", false);
        main.youLoose = Texture("youLoose");
        main.closeMoney = Texture("closeMoney");
        main.clearStage = Texture("clearStage");
        main.fuelText = Text("fuelText");
        main.speedText = Text("speedText");
        main.timeText = Text("timeText");
        main.timeToWinText = Text("timeToWinText");
        main.distanceText = Text("distanceText");
        main.roundScore = Text("roundScore");
        main.roundMoneyText = Text("roundMoneyText");
        Bot();
        var dashBoard = Add<dashBoardScript>("dashBoard");
        dashBoard.speedNeedle = Obj("speedNeedle", dashBoard.gameObject);
        dashBoard.rpmNeedle = Obj("rpmNeedle", dashBoard.gameObject);
        dashBoard.rpmFactor = 0.02f;
        var music = Obj("music");
        music.AddComponent<AudioSource>();
        music.AddComponent<musicScript>().musicClips = new[] { 2f, 3f, 4f }.Select(length => new AudioClip { length = length }).ToArray();
    }

    /// <summary>A bot car beside the start, on a loop of four waypoints that are also checkpoints.</summary>
    static void Bot()
    {
        GameObject bot = Obj("botCar");
        bot.tag = "botCar";
        bot.transform.position = new Vector3(-3, 0, -40);
        bot.AddComponent<Rigidbody>();
        bot.AddComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4);
        bot.AddComponent<AudioSource>();
        var ai = bot.AddComponent<carBotScript>();
        ai.COM = Obj("COM", bot).transform;
        ai.COM.position = bot.transform.position + new Vector3(0, -0.5f, 0);
        ai.PoV = Obj("PoV", bot).transform;
        ai.wColAll = Many(4, () => Add<WheelCollider>("wheel", bot));
        ai.wColSteer = ai.wColAll.Take(2).ToArray();
        ai.wColDrive = ai.wColAll.Skip(2).ToArray();
        ai.gearRatio = new[] { 4f, 3f, 2f, 1.5f, 1.2f };
        var corners = new[] { new Vector3(-3, 0, 60), new Vector3(-3, 0, 160), new Vector3(-13, 0, 160), new Vector3(-13, 0, 60) };
        ai.target = corners.Select((corner, i) => Trigger("waypoint" + i, "checkpoint", corner)).ToArray();
        for (int i = 0; i < corners.Length; i++)
        {
            var waypoint = ai.target[i].AddComponent<wayPointScript>();
            waypoint.speed = 100;
            waypoint.nextTargets = new[] { ai.target[(i + 1) % corners.Length] };
        }
    }

    /// <summary>A road section: its trigger tagged track, and the closed object behind it.</summary>
    static GameObject Section(string name, GameObject prefabs)
    {
        GameObject section = Obj(name, prefabs);
        section.tag = "track";
        section.AddComponent<Collider>();
        section.AddComponent<partScript>().closedObject = Obj("closedObject", section);
        return section;
    }

    /// <summary>The prefab "Cars/carNPrefab": body collider tagged Car, four wheels, fire, smoke and nitro.</summary>
    static void Car(int number, GameObject prefabs, GameObject sparks)
    {
        GameObject car = Obj("Cars/car" + number + "Prefab", prefabs);
        car.tag = "Car";
        car.AddComponent<Rigidbody>();
        car.AddComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4);
        var control = car.AddComponent<CarControl>();
        control.carIndex = number - 1;
        control.human = true;
        control.sparks = sparks;
        control.fire = Inactive(Obj("fire", car));
        control.smoke = Inactive(Obj("smoke", car));
        control.nitro = new[] { Inactive(Obj("nitro", car)) };
        var motor = car.AddComponent<MotorControl>();
        WheelCollider[] wheels = Many(4, () => Add<WheelCollider>("wheel", car));
        motor.wColSteer = wheels.Take(2).ToArray();
        motor.wColDrive = wheels.Skip(2).ToArray();
    }
}
