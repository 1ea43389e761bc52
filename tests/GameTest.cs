using System;
using System.IO;
using System.Linq;
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh in the example's scene, with stdout captured in log.
/// </summary>
public abstract class GameTest : IDisposable {
    protected readonly StringWriter log = new StringWriter();
    readonly TextWriter stdout = Console.Out;

    protected GameTest() {
        Console.SetOut(log);
        Scene.Build();
    }

    public void Dispose() {
        Console.SetOut(stdout);
        Appodeal.noFill = false;
    }

    /// <summary>
    /// Runs host commands and returns what they said.
    /// </summary>
    protected static string Do(params string[] commands) {
        return string.Join("\n", commands.Select(Host.Execute).Where(s => s.Length > 0));
    }

    protected static void Load() {
        Do("wait 1");
    }

    /// <summary>
    /// Loads, starts a run and waits for the first sections to be placed ahead.
    /// </summary>
    protected static void StartRun() {
        Load();
        // The sections' random drops would add pick-ups the test didn't ask for; only magnets fall.
        Game.GetComponent<StaticParams>().list_Bonuses.RemoveAll(bonus => bonus.name != "Magnet");
        Do("click ButtonPlay_players", "wait 0.4");
    }

    protected static string TextOf(string name) {
        return ((Text)Helpers.Find(name, typeof(Text))).text;
    }

    protected static bool Shown(string name) {
        return Helpers.Find(name).activeInHierarchy;
    }

    protected static Controller Game {
        get { return Controller.instance; }
    }

    protected static Transform Player {
        get { return StaticParams.player.transform; }
    }

    protected static int Money {
        get { return PlayerPrefs.GetInt("money"); }
    }

    /// <summary>
    /// Puts a bonus prefab on the road ahead of the player, as Track.DropBonus does.
    /// </summary>
    protected static GameObject Drop(string bonus, float ahead, float x = 0) {
        Vector3 at = new Vector3(x, 1, Player.position.z + ahead);
        return (GameObject)UnityEngine.Object.Instantiate(Resources.Load("RoadElements/" + bonus), at, Quaternion.identity);
    }
}
