/*
 * Runs the main menu and the day scene through the test host and asserts on what the player would
 * see. The covered areas are player slots, the save file, window switching, pause, the day list
 * and replays, the sandbox, the level chooser and the options. Each test first creates player
 * profiles with NewPlayer, then drives menu methods or key presses. Frames or timed runs from Host
 * and Scenes let the game react before the asserts. NewStart clears the shared static state so the
 * next start reads the save file again. That is how the tests check what survives a restart.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// All profiles share this one file. The corrupt-save test overwrites it, and the restart tests
    /// read it back through NewStart.
    /// </summary>
    string SaveFile => Path.Combine(DataPath, "playersInfo.dat");

    /// <summary>
    /// The four slot labels in slot order 1 to 4. An empty slot shows "New player".
    /// </summary>
    string[] SlotNames() => new[] { Menu.firstPlayerName.text, Menu.secondPlayerName.text, Menu.thirdPlayerName.text, Menu.fouthPlayerName.text };

    /// <summary>The game started anew: nothing kept in memory, the save file read again.</summary>
    void NewStart()
    {
        // Player, CurrentPlayer and Translated are cleared first. Without this, Scenes.Start could
        // reuse values left in memory instead of reading DataPath, and restart checks would pass
        // without touching the file.
        GameSettings.Player = null;
        GameSettings.CurrentPlayer = 0;
        LanguageScript.Translated = null;
        Scenes.Start(DataPath);
    }

    // ---- player profiles ----

    [Fact]
    public void PlayersOfSlotsOneAndThreeAreListedSwitchedAndKeptAfterANewStart()
    {
        NewPlayer(1, "Ann");
        NewPlayer(3, "Bob");
        Menu.PlayerMenu();
        // Slots 2 and 4 were never filled, so they keep the default label.
        Assert.Equal(new[] { "Ann", "New player", "Bob", "New player" }, SlotNames());

        // Switching to slot 1 and then back to the menu before choosing slot 3 shows that a second
        // swap replaces the first. CurrentPlayer then holds the 1-based slot number, here 3.
        Menu.PlayerSwap(1);
        Menu.PlayerMenu();
        Menu.PlayerSwap(3);
        Assert.Equal(3, GameSettings.CurrentPlayer);
        Assert.Equal("Bob", GameSettings.Player.name);
        Assert.Equal("Bob", Menu.CurrentPlayerName.text);
        Assert.True(Menu.MainWindow.activeSelf);
        Assert.False(Menu.PlayerWindow.activeSelf);

        // After a restart the player window is the one shown, and both saved names come back from
        // the file in their slots.
        NewStart();
        Assert.True(Menu.PlayerWindow.activeSelf);
        Assert.Equal(new[] { "Ann", "New player", "Bob", "New player" }, SlotNames());
    }

    [Fact]
    public void CorruptSaveFileIsReportedToThePlayerAndRemoved()
    {
        // NewPlayer has to run first so that a save file exists to be overwritten with text that
        // cannot be read.
        NewPlayer(2, "Ann");
        File.WriteAllText(SaveFile, "this is not a save");
        NewStart();

        Assert.True(Menu.ErrorLog.gameObject.activeSelf);
        // The same Russian message appears in the on-screen error log and in the captured Errors.
        // The file is deleted, so all four slots fall back to the default label.
        Assert.Contains("Ошибка чтения сохранений", Menu.ErrorLogText.text);
        Assert.Contains("Ошибка чтения сохранений", Errors);
        Assert.False(File.Exists(SaveFile));
        Assert.Equal(Enumerable.Repeat("New player", 4), SlotNames());
    }

    // ---- menus and pause ----

    void AssertOnlyWindow(GameObject shown)
    {
        // For each of the six menu windows, the window is active exactly when it is the expected
        // one. This catches a window that stays open as well as one that fails to open.
        foreach (GameObject window in new[] { Menu.MainWindow, Menu.LevelWindow, Menu.SandboxWindow, Menu.OptionsWindow, Menu.PlayerWindow, Menu.NewPlayerWindow })
            Assert.Equal(window == shown, window.activeSelf);
    }

    [Fact]
    public void EachMenuButtonShowsItsWindowAndHidesTheOthers()
    {
        NewPlayer(1, "Ann");
        AssertOnlyWindow(Menu.MainWindow);
        Menu.LevelMenu();
        AssertOnlyWindow(Menu.LevelWindow);
        Menu.BackToMainMenu();
        Menu.SandBoxMenu();
        AssertOnlyWindow(Menu.SandboxWindow);
        Menu.BackToMainMenu();
        Menu.OptionsMenu();
        AssertOnlyWindow(Menu.OptionsWindow);
        Menu.BackToMainMenu();
        AssertOnlyWindow(Menu.MainWindow);
        Menu.PlayerMenu();
        AssertOnlyWindow(Menu.PlayerWindow);

        // Exit does not close the test process. It only sets the host's QuitRequested flag.
        Menu.ExitToWindows();
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void EscapePausesTheDayAndResumesItAndExitLoadsTheMenu()
    {
        // Escape toggles pause on each press, and each press needs one frame before the state
        // changes. Pausing sets timeScale to 0, shows the pause window and cursor, and hides the
        // crosshair. The second press undoes all of these.
        UIScripts ui = StartDay(1).UI;
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(GameSettings.GamePause);
        Assert.True(ui.PauseWindow.activeSelf);
        Assert.True(Cursor.visible);
        Assert.False(ui.Crosshair.activeSelf);

        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GameSettings.GamePause);
        Assert.False(ui.PauseWindow.activeSelf);
        Assert.False(Cursor.visible);
        Assert.True(ui.Crosshair.activeSelf);

        // The third Escape pauses, then the Resume button unpauses. The next Escape must pause
        // again, so Resume has to leave the key toggle in the unpaused state.
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        ui.Resume();
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.True(ui.PauseWindow.activeSelf); // the first Escape after Resume pauses
        // Leaving for the menu takes two frames to reach scene 0. timeScale and GamePause must be
        // reset, or the menu and later days would stay frozen.
        ui.ExitToMainMenu();
        Host.Frame();
        Host.Frame();
        Assert.Equal(0, Host.LoadedScene);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GameSettings.GamePause);
        AssertOnlyWindow(Menu.MainWindow);
    }

    // ---- day list and replay ----

    /// <summary>Day 1 played to its end and saved by the end window's Next day; day 2 saved as its end window
    /// would (a day 2 in credit needs a whole day of sorting); then back to the menu. Returns day 1's cash.</summary>
    string PlayTwoDays()
    {
        Scenes.DayScene day = StartDay(1);
        // Setting GameStop ends day 1 at once. A short run then lets the end window fill in
        // CashCount, and its value is kept to compare with the day list later.
        LevelSettings.GameStop = true;
        Scenes.Run(0.1f);
        string cash = day.EndLvl.CashCount.text;
        day.UI.SaveAndNextLvl(day.EndLvl);
        Scenes.Run(0.1f);
        // Lvl is zero-based, so Lvl 1 is day 2, which is saved with a fixed 250 cash. The
        // end-of-day test uses Lvl 0 to 29 the same way for days 1 to 30.
        GameSettings.Player.levelsData.Add(new SaveLoad.LevelsData { Lvl = 1, Cash = 250 });
        SaveLoad.SavePlayerData();
        Scenes.Day.UI.ExitToMainMenu();
        Host.Frames(2);
        return cash;
    }

    /// <summary>The Play button: the day list window, filled.</summary>
    LevelElement[] DayList()
    {
        Menu.LevelMenu();
        // UpdateLevels is called directly, and a frame is run so that the LevelElement children
        // exist before they are collected.
        Scenes.Menu.LevelsUpd.UpdateLevels();
        Host.Frame();
        return Scenes.Menu.LevelsUpd.ElementsParent.GetComponentsInChildren<LevelElement>();
    }

    [Fact]
    public void PlayedDaysAreListedWithTheNextNewDayWhichStartsPrepared()
    {
        string cash = PlayTwoDays();
        // The list is opened, closed and opened again. Equal results show that refilling does not
        // duplicate the entries.
        DayList();
        Menu.BackToMainMenu();
        LevelElement[] list = DayList();

        // Two played days give three entries: days 1 and 2 plus the next new day 3. Consecutive
        // days get consecutive dates and weekday names.
        Assert.Equal(new[] { "1", "2", "3" }, list.Select(e => e.Number.text));
        Assert.Equal(new[] { new DateTime(1985, 9, 2).ToString(), new DateTime(1985, 9, 3).ToString(), new DateTime(1985, 9, 4).ToString() },
            list.Select(e => e.Date.text));
        Assert.Equal(new[] { "Monday", "Tuesday", "Wednesday" }, list.Select(e => e.Day.text));
        // Day 1 shows the cash from its end window, day 2 shows the saved 250 with a "$" suffix,
        // and the new day has no cash text. Only played days are marked open, and only the new one
        // shows the new-level image.
        Assert.Equal(new[] { cash, "250$", "" }, list.Select(e => e.CashCount.text));
        Assert.Equal(new[] { true, true, false }, list.Select(e => e.itsOpenLvl));
        Assert.Equal(new[] { false, false, true }, list.Select(e => e.NewLevelImage.gameObject.activeSelf));

        // Loading a day that was never played starts it in scene 1 without asking first.
        list[2].LoadThisLevel();
        Scenes.Run(0.1f);
        Assert.Equal(1, Host.LoadedScene);
        Assert.Equal(3, LevelSettings.CurrentLvl);
        Assert.Equal(new DateTime(1985, 9, 4), LevelSettings.CurrentDate);
        Assert.False(Scenes.Day.Results.gameObject.activeSelf); // no sandbox result monitor on a day of the story
    }

    [Fact]
    public void ReplayingAPlayedDayAsksFirstAndYesDropsItAndTheLaterDays()
    {
        PlayTwoDays();
        LevelElement[] list = DayList();

        // A played day does not load at once. A question window opens and every button in the
        // level window is disabled, so the player can't start another load meanwhile.
        list[0].LoadThisLevel();
        Host.Frame();
        Assert.Equal(0, Host.LoadedScene);
        Assert.True(Menu.QuestionReplayWindow.activeSelf);
        Assert.All(Menu.LevelWindow.GetComponentsInChildren<UnityEngine.UI.Button>(), b => Assert.False(b.interactable));

        // Answering No closes the question, enables the buttons again and leaves both saved days
        // in place.
        Menu.QuestionReplayNo();
        Host.Frame();
        Assert.False(Menu.QuestionReplayWindow.activeSelf);
        Assert.All(Menu.LevelWindow.GetComponentsInChildren<UnityEngine.UI.Button>(), b => Assert.True(b.interactable));
        Assert.Equal(2, SaveLoad.LoadPlayersArray()[0].levelsData.Count);

        // Answering Yes for day 1 removes day 1 and every later day from the save, so the list is
        // empty, and then loads day 1.
        list[0].LoadThisLevel();
        Menu.QuestionReplayYes();
        Host.Frame();
        Assert.Empty(SaveLoad.LoadPlayersArray()[0].levelsData);
        Assert.Equal(1, Host.LoadedScene);
        Assert.Equal(1, LevelSettings.CurrentLvl);
    }

    [Fact]
    public void AfterTheLastDayTheListMarksItOffersNoNewDayAndReplaysItWithoutAsking()
    {
        NewPlayer(1, "Ann");
        // All days from GetCountLvl are stored as played. The assertions below expect that count
        // to be 30.
        for (int day = 0; day < DifficultySettings.GetCountLvl(); day++)
            GameSettings.Player.levelsData.Add(new SaveLoad.LevelsData { Lvl = day, Cash = 100 });
        SaveLoad.SavePlayerData();
        LevelElement[] list = DayList();

        Assert.Equal(30, list.Length);
        LevelElement last = list[29];
        Assert.Equal("30", last.Number.text);
        // The last entry shows the completed-game marker instead of being open, so no new day 31
        // is offered.
        Assert.True(last.LastLevelComplite.gameObject.activeSelf);
        Assert.False(last.itsOpenLvl);

        // Loading the last day skips the question window entirely: it stays closed even before the
        // frame that loads scene 1.
        last.LoadThisLevel();
        Assert.False(Menu.QuestionReplayWindow.activeSelf);
        Host.Frame();
        Assert.Equal(1, Host.LoadedScene);
        Assert.Equal(30, LevelSettings.CurrentLvl);
    }

    // ---- sandbox ----

    [Fact]
    public void SandboxDifficultyStaysWithinOneToFiveAndStartsASandboxDayWithoutClock()
    {
        NewPlayer(1, "Ann");
        SandBox sandbox = Scenes.Menu.SandBox;
        Menu.SandBoxMenu();
        // Difficulty starts at 1 and can't go below it. The sandbox level number is 1000 plus the
        // difficulty, so 1 gives 1001. Five increases stop at 5, giving 1005, and two decreases
        // give 3, or 1003. Only the indicator for the current difficulty is active.
        sandbox.DecreaseDif();
        Assert.Equal(1001, sandbox.levelElement.ThisLevel);
        Assert.False(sandbox.dif2.activeSelf);
        for (int i = 0; i < 5; i++)
            sandbox.IncreaseDif();
        Assert.Equal(5, sandbox.Dif);
        Assert.Equal(1005, sandbox.levelElement.ThisLevel);
        Assert.True(sandbox.dif5.activeSelf);
        sandbox.DecreaseDif();
        sandbox.DecreaseDif();
        Assert.Equal(1003, sandbox.levelElement.ThisLevel);
        Assert.True(sandbox.dif3.activeSelf);
        Assert.False(sandbox.dif4.activeSelf);

        sandbox.levelElement.LoadThisLevel();
        // A sandbox day uses its own rule set in UsingAtSandBox. It shows a clock stuck at "00:00"
        // and sets GameSecond to 99999.
        Scenes.Run(3f);
        Scenes.DayScene day = Scenes.Day;
        Assert.Equal(1003, LevelSettings.CurrentLvl);
        Assert.NotEmpty(LevelSettings.UsingAtSandBox);
        Assert.Equal("00:00", day.Clock.TimeText.text);
        Assert.Equal(99999f, LevelSettings.GameSecond);

        // One parcel goes into each tube. After a second the result monitor shows the accepted,
        // error and waiting counts. Every thrown parcel has to be counted in one of the three, so
        // their sum is 2.
        CreateNFillText[] parcels = LevelSettings.AllPackages.Where(p => p != null).Take(2).ToArray();
        Scenes.Throw(parcels[0], day.AcceptTube);
        Scenes.Throw(parcels[1], day.RejectTube);
        Scenes.Run(1.1f);
        Assert.True(day.Results.gameObject.activeSelf);
        Assert.Equal(LevelSettings.CountAcceptPackage.ToString(), day.Results.plusText.text);
        Assert.Equal(LevelSettings.CountErrorPackage.ToString(), day.Results.minusText.text);
        Assert.Equal(LevelSettings.Queue.Count.ToString(), day.Results.waitText.text);
        Assert.Equal(2, LevelSettings.CountAcceptPackage + LevelSettings.CountErrorPackage + LevelSettings.Queue.Count);
    }

    // ---- level chooser ----

    [Fact]
    public void LevelChooserStaysWithinItsLevelsAndLoadsTheChosenOne()
    {
        NewPlayer(1, "Ann");
        Levels levels = Scenes.Menu.Levels;
        levels.gameObject.SetActive(true);
        // The chooser stays at level 1 when moved down from 1. Three moves up from 1 stop at level
        // 3, and one move down gives 2.
        levels.DownLevel();
        Host.Frame();
        Assert.Equal("Discription: numbers, dates, countries and delivery types", levels.Discription.text);
        Assert.Equal("Curret level: 1", levels.LevelNumber.text);
        for (int i = 0; i < 3; i++)
            levels.UpLevel();
        Assert.Equal("Discription: weights", levels.Discription.text);
        Assert.Equal("Curret level: 3", levels.LevelNumber.text);
        levels.DownLevel();
        Assert.Equal("Curret level: 2", levels.LevelNumber.text);

        levels.LoadLevel();
        Host.Frame();
        Assert.Equal(1, Host.LoadedScene);
        Assert.Equal(2, LevelSettings.CurrentLvl);
        // Level 2 is loaded with the same date that the day list gives day 2.
        Assert.Equal(new DateTime(1985, 9, 3), LevelSettings.CurrentDate);
    }

    // ---- options and language ----

    [Fact]
    public void OptionsShowRebindSaveApplyAndKeepThePlayersSettings()
    {
        // Bob is created first and Ann last, so Ann is the current player whose options are
        // edited. Bob's saved settings must stay on the defaults.
        NewPlayer(2, "Bob");
        NewPlayer(1, "Ann");
        Menu.OptionsMenu();
        Settings options = Scenes.Menu.Settings;
        Assert.Equal(new[] { "1024 x 768 @ 60Hz", "1280 x 720 @ 60Hz", "1366 x 768 @ 60Hz", "1600 x 900 @ 60Hz", "1920 x 1080 @ 60Hz" },
            options.resolutionDropdown.options.Select(o => o.text));
        Assert.Equal(4, options.resolutionDropdown.value);
        Assert.Equal(new[] { 0.5f, 0.1f, 0.5f }, new[] { options.mainVolumeSlider.value, options.musicVolumeSlider.value, options.mouseSensitivitySlider.value });
        Assert.Equal(new[] { "W", "Mouse0", "Space" }, new[] { options.Forward.text, options.PickUp.text, options.Throw.text });

        // While waiting for a new key, Alpha1 is ignored: the panel stays open and the label keeps
        // "W". UpArrow is accepted, which closes the panel.
        options.SetNewControl("Forward");
        Host.PressKey(KeyCode.Alpha1);
        Host.Frame();
        Assert.True(options.PanelToSetNewControl.activeSelf);
        Assert.Equal("W", options.Forward.text);
        Host.PressKey(KeyCode.UpArrow);
        Host.Frame();
        Assert.False(options.PanelToSetNewControl.activeSelf);
        Assert.Equal("UpArrow", options.Forward.text);
        options.SetNewControl("Throw");
        Host.PressKey(KeyCode.T);
        Host.Frame();
        Assert.Equal("T", options.Throw.text);

        options.resolutionDropdown.value = 1;
        options.textureQualityDropdown.value = 1;
        options.antialiasingDropDown.value = 3;
        options.mainVolumeSlider.value = 0.3f;
        options.musicVolumeSlider.value = 0.2f;
        options.mouseSensitivitySlider.value = 0.8f;
        options.languageDropDown.value = options.languageDropDown.options.FindIndex(o => o.text == "Deutsch");
        // SaveSettings stores the values in the current player's settings. AcceptOptionsChange
        // applies them and returns to the main window.
        options.SaveSettings();
        Menu.AcceptOptionsChange();

        Assert.Equal(KeyCode.UpArrow, GameSettings.Player.settings.Forward);
        Assert.Equal(1280, Screen.currentResolution.width);
        Assert.Equal(1, QualitySettings.masterTextureLimit);
        Assert.Equal(8, QualitySettings.antiAliasing);
        Assert.Equal(0.3f, AudioListener.volume, 3);
        // The music volume is not the slider value of 0.2. The test expects 0.04 on the music
        // source.
        Assert.Equal(0.04f, Scenes.Menu.Music.Music.volume, 3);
        Assert.True(Menu.MainWindow.activeSelf);
        Menu.PlayerMenu();
        Assert.Equal("Neuer Spieler", Menu.thirdPlayerName.text); // the language: a light check (see the translation tests)

        NewStart();
        // After a restart, slot 1's settings are applied to audio before any swap.
        // LoadPlayersArray is zero-based, so index 1 is Bob in slot 2, who still has W.
        Assert.Equal(0.3f, AudioListener.volume, 3); // the first player's settings are applied at the start
        Assert.Equal(KeyCode.W, SaveLoad.LoadPlayersArray()[1].settings.Forward);
        Menu.PlayerSwap(1);
        Menu.OptionsMenu();
        options = Scenes.Menu.Settings;
        Assert.Equal("UpArrow", options.Forward.text);
        Assert.Equal(1, options.resolutionDropdown.value);
        Assert.Equal(3, options.antialiasingDropDown.value);
        Assert.Equal(0.8f, options.mouseSensitivitySlider.value, 3);
        Assert.Equal("Deutsch", options.languageDropDown.options[options.languageDropDown.value].text);

        Scenes.DayScene day = StartDay(1);
        // The movement sensitivity comes from the slider. The pause-window test shows 0.34 saved
        // as 34 and used as 2, so the slider value 0.8 is saved as 80 and gives 80/17.
        Assert.Equal(80f / 17f, day.Move.mouse_sensitivity, 3);
        Hold(LevelSettings.AllPackages.First(p => p != null)); // the hints of a parcel in hand: Throw is T
        Scenes.Run(0.3f);
        // The hint for Throw has to use a sprite named after the rebound key. No error starting
        // with the Russian missing-sprite prefix may have been logged.
        Assert.Contains("T", day.Help.GetComponentsInChildren<UnityEngine.UI.Image>().Select(i => i.sprite?.name));
        Assert.DoesNotContain(Errors, e => e.Contains("Нет спрайта"));
    }

    [Fact]
    public void OptionsSavedDuringADayApplyTheMouseSpeedAtOnceAndGoBackToThePause()
    {
        Scenes.DayScene day = StartDay(1);
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        // The pause window's Options button is simulated by activating the window directly.
        day.UI.OptionsWindow.SetActive(true); // the pause window's Options button
        day.UI.settings.mouseSensitivitySlider.value = 0.34f;
        day.UI.settings.SaveSettings();
        day.UI.AcceptOptionsChange();

        // Saving during a day changes the player's movement sensitivity straight away, without a
        // restart. Accepting closes options and returns to the pause window rather than the main
        // menu.
        Assert.Equal(2f, day.Move.mouse_sensitivity, 3);
        Assert.False(day.UI.OptionsWindow.activeSelf);
        Assert.True(day.UI.PauseWindow.activeSelf);
        Assert.Equal(34f, SaveLoad.LoadPlayersArray()[0].settings.mouseSensitivity, 3);
    }
}
