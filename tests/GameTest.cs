using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh game for each test (the game keeps static state), its save
/// file in a folder of its own, and what the game logs.
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// A new folder for each test, so a save file written by one test is never read by another.
    /// </summary>
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "postoffice-" + Guid.NewGuid().ToString("N"));
    protected readonly List<string> Errors = new List<string>();

    protected GameTest()
    {
        // The game opens relative paths, and those resolve against the current directory; this
        // points them at the test output folder, whatever folder the runner started in.
        Directory.SetCurrentDirectory(AppContext.BaseDirectory);
        Directory.CreateDirectory(DataPath);
        // The game keeps these as statics, so a player, a day or a pause left behind by the last
        // test would carry into this one without this reset.
        GameSettings.Player = null;
        GameSettings.CurrentPlayer = 0;
        GameSettings.GamePause = false;
        LevelSettings.CurrentLvl = 0;
        LevelSettings.GameStop = false;
        LevelSettings.GameStart = false;
        LevelSettings.UsingAtSandBox = new List<OtherSettings.TypeUsing>();
        LevelSettings.UnlockInstruments = new List<ToogleEnd.Type>();
        LevelSettings.CurrentHelpWindow = null;
        LanguageScript.Translated = null;
        PackageGroup.CurentPackage = 0;
        // A fixed seed gives the same random sequence each run, so the parcels a day spawns repeat
        // from run to run.
        UnityEngine.Random.InitState(7);
        // Subscribed before the scenes start, so messages logged while they load are caught too.
        Application.logMessageReceived += Logged;
        Scenes.Start(DataPath);
    }

    void Logged(string message, string stack, LogType type)
    {
        // Only warnings, errors, asserts and exceptions are kept; plain log lines are ignored.
        if (type != LogType.Log)
            Errors.Add(message);
    }

    public void Dispose()
    {
        // The event is static: left subscribed, this handler would add the next tests' messages to
        // this test's list.
        Application.logMessageReceived -= Logged;
        Host.Reset();
        Directory.Delete(DataPath, true);
    }

    protected UIScripts Menu => Scenes.Menu.UI;

    /// <summary>Creates a player in the players window, as the player does.</summary>
    protected void NewPlayer(int slot, string name)
    {
        Menu.PlayerMenu();
        Menu.PlayerSwap(slot);
        Menu.PlayerName.text = name;
        Menu.SaveNewPlayer();
        Host.Frame();
    }

    /// <summary>A player who has played the days before that one, the last ending with that cash and those upgrades.</summary>
    protected void Played(int day, int cash, params ToogleEnd.Type[] updates)
    {
        NewPlayer(1, "Tester");
        // One entry for each earlier day: day 3 adds Lvl 0 and Lvl 1.
        for (int lvl = 0; lvl < day - 1; lvl++)
            GameSettings.Player.levelsData.Add(new SaveLoad.LevelsData { Lvl = lvl, Cash = cash });
        // Day 1 has no earlier day to carry the upgrades, so they are not recorded.
        if (day > 1)
            GameSettings.Player.levelsData.Last().updates.AddRange(updates);
    }

    /// <summary>Aims the camera at it and holds the player's PickUp key.</summary>
    protected static void Hold(Component thing)
    {
        Scenes.Day.Camera.LookAt(thing.transform);
        Host.SetKey(GameSettings.Player.settings.PickUp, true);
        Scenes.Run(0.1f);
    }

    /// <summary>With a player, starts that day as the day list does and runs its first frames.</summary>
    protected Scenes.DayScene StartDay(int day)
    {
        // A player without a name counts as no player.
        if (GameSettings.Player == null || GameSettings.Player.name == string.Empty)
            NewPlayer(1, "Tester");
        LoadManager.LoadAndPrepareLevel(1, day);
        // Half a second of frames, so the day has spawned and set up before the test acts.
        Scenes.Run(0.5f);
        return Scenes.Day;
    }
}
