using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the engine's host part: builds the scene of each level the game loads, runs frames and
/// feeds taps given in the 480x320 layout that the scripts draw on (top-left origin).
/// </summary>
public static class Host
{
    /// <summary>A fresh start of the game at the named level, on a 960x640 screen.</summary>
    public static void Start(string level)
    {
        Engine.Reset();
        UnityEngine.Random.seed = 1;
        Screen.width = 960;
        Screen.height = 640;
        Load(level);
    }

    /// <summary>Loads a level as the game does, and builds its scene.</summary>
    public static void Load(string level)
    {
        Application.LoadLevel(level);
        Application.isLoadingLevel = false;
        Scenes.Build(level);
    }

    /// <summary>One frame; a level that the game loaded in it is built at once.</summary>
    public static void Step()
    {
        Engine.Frame();
        if (Application.isLoadingLevel)
            Load(Application.loadedLevelName);
    }

    public static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
            Step();
    }

    /// <summary>A touch that ends at the layout point in this frame.</summary>
    public static void Tap(float x, float y)
    {
        Input.touches = new[] { new Touch { position = new Vector2(x * Screen.width / 480, Screen.height - y * Screen.height / 320), phase = TouchPhase.Ended } };
        Step();
        Input.touches = new Touch[0];
    }

    public static string State() =>
        "level: " + Application.loadedLevelName +
        "\nlabels: " + string.Join(" | ", Engine.labels) +
        "\ntexts: " + string.Join(" | ", Scenes.texts.Where(t => t && t.gameObject.activeInHierarchy && t.text != "").Select(t => t.text)) +
        "\nprefs: " + string.Join(", ", Engine.prefs.OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value)) +
        (Time.timeScale == 0 ? "\ntime stands still" : "") +
        (Engine.hasQuit ? "\nthe game quit" : "");
}

public static class Program
{
    public static void Main(string[] args)
    {
        string level = args.Length > 0 && !args[0].Contains(',') ? args[0] : "mainMenu";
        Host.Start(level);
        Host.Run(3);
        Console.WriteLine(Host.State());
        foreach (string tap in args.Where(a => a.Contains(',')))
        {
            float[] xy = tap.Split(',').Select(n => float.Parse(n, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            Host.Tap(xy[0], xy[1]);
            Console.WriteLine("\ntap " + tap + (Engine.labels.Count > 0 ? "; drawn: " + string.Join(" | ", Engine.labels) : ""));
            Host.Run(3);
            Console.WriteLine(Host.State());
            if (Engine.hasQuit)
                return;
        }
    }
}
