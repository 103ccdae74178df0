/*
 * Runs the menu screens and the in-level overlay by turning window GameObjects on and off from
 * button handlers. Escape toggles a pause that sets Time.timeScale to 0 and shows the cursor,
 * while LevelSettings.GameStop brings up the end-of-level window instead. FixedUpdate refreshes
 * helps every 0.1 s, and Update drains LevelSettings.Notifications into pooled popups every 3 s.
 * LoadPlayers reads the player slots into idPlayers, and PlayerSwap uses them, passing an empty
 * slot's number to SaveNewPlayer through newPlayer. QuestionReplayActive stores a level in
 * currentlvlElement for QuestionReplayYes or QuestionReplayNo to act on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIScripts : MonoBehaviour
{
    public GameObject MainWindow, LevelWindow, OptionsWindow,
        PlayerWindow, PauseWindow, NewPlayerWindow, NotificationWindow,
        QuestionReplayWindow, EndLvlWindow, EndGameWindow, SandboxWindow, Crosshair;
    public Settings settings;
    public HelpWindow HelpWindow;
    public Text ErrorLog, ErrorLogText;
    public Text PlayerName;
    public Dropdown LanguageChange;
    public string[] idPlayers;
    /// <summary>
    /// A 1-based slot number set by PlayerSwap when the chosen slot is empty, and read later by
    /// SaveNewPlayer.
    /// </summary>
    int newPlayer;
    /// <summary>
    /// Countdown in scaled seconds; while it is above zero, notifications wait.
    /// </summary>
    float secondToNotifications;
    public GameObject NotificationGO;
    public Text CurrentPlayerName;
    public Text firstPlayerName, secondPlayerName, thirdPlayerName, fouthPlayerName;

    /// <summary>
    /// Flipped by each accepted Escape press; Resume clears it so the next Escape opens the menu
    /// again.
    /// </summary>
    bool menuWasOpen;
    LevelElement currentlvlElement;

    /// <summary>
    /// Countdown that limits HelpWindow.SetHelps to about one call per 0.1 s.
    /// </summary>
    float timeToDrawHelps;
    public AudioSource click;
    public bool dontHideCursor;
    // Use this for initialization
    public void Start()
    {
        // Allocated before LoadPlayers writes indexes 0 to 3; PlayerSwap reads index player - 1,
        // so player must be 1 to 4.
        idPlayers = new string[4];
        if (PlayerWindow != null && PlayerWindow.activeSelf)
        {
            LoadPlayers();
        }
        // Once a player is chosen and the scene has a level window, the main menu opens instead of
        // the player screen.
        if (GameSettings.CurrentPlayer != 0 && LevelWindow != null)
        {
            BackToMainMenu();
        }
        LanguageScript.SetTextByLanguage();
        SetLanguageChange();
        SetSettings();
        SetEndLvlWindowToggles();
    }
    void SetSettings()
    {
        if (settings != null)
        {
            settings.SetSettings();
        }
    }
    void SetEndLvlWindowToggles()
    {
        if (EndLvlWindow == null)
        {
            return;
        }
        EndLvl endlvl = EndLvlWindow.GetComponent<EndLvl>();
        if (endlvl == null)
        {
            return;
        }
        endlvl.Fill();
    }
    private void FixedUpdate()
    {
        // While the game is stopped, each fixed step freezes time, shows the end window and
        // cursor, and asks EndLvl to recount. With timeScale at 0, Unity makes no further
        // FixedUpdate calls until time resumes.
        if (LevelSettings.GameStop)
        {
            Time.timeScale = 0f;
            if (EndLvlWindow != null)
            {
                EndLvlWindow.SetActive(true);
            }
            GameHelper.SetCursor(true);
            GameSettings.GamePause = true;
            // EndLvlWindow may be unassigned, so the EndLvl lookup is guarded.
            EndLvl endlvl = EndLvlWindow != null ? EndLvlWindow.GetComponent<EndLvl>() : null;
            if (endlvl != null)
            {
                endlvl.ReCount();
            }
        }
        DrawHelps();
    }
    void OnApplicationFocus(bool focus)
    {
        if (dontHideCursor)
        {
            return;
        }
        // Only regaining focus changes the cursor: it is shown if the level has stopped and hidden
        // otherwise; losing focus does nothing.
        if (focus)
        {
            if (LevelSettings.GameStop)
            {
                GameHelper.SetCursor(true);
            }
            else
            {
                GameHelper.SetCursor(false);
            }
        }
    }
    public void BackToPause()
    {
        PauseWindow.SetActive(true);
        OptionsWindow.SetActive(false);
    }
    void DrawHelps()
    {
        // In FixedUpdate, Time.deltaTime is the fixed step, so with 0.02 the 0.1 countdown runs
        // down over about five steps before SetHelps runs.
        if (timeToDrawHelps > 0)
        {
            timeToDrawHelps -= Time.deltaTime;
            return;
        }

        timeToDrawHelps = .1f;
        if (HelpWindow != null)
        {
            HelpWindow.SetHelps();
        }
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OpenMenu();
        }
        AddNotifications();
    }
    void AddNotifications()
    {
        // Time.deltaTime is scaled, so while timeScale is 0 this countdown does not move and no
        // popups appear.
        if (secondToNotifications > 0)
        {
            secondToNotifications -= Time.deltaTime;
            return;
        }
        secondToNotifications = 3;
        if (LevelSettings.Notifications == null || LevelSettings.Notifications.Count == 0)
        {
            return;
        }

        // Removal waits until after the loop so the collection is not changed while it is being
        // enumerated.
        List<string> NeedToRemove = new List<string>();
        foreach (string notification in LevelSettings.Notifications)
        {
            NeedToRemove.Add(notification);
            // Each popup comes from PoolObject, gets the message text and is parented under
            // NotificationWindow. The layout is rebuilt at once so the popup is placed in the same
            // frame, and then it is passed to PoolObject.Delete with 11f.
            GameObject not = PoolObject.GetFreeGameObject(NotificationGO);
            not.GetComponentInChildren<Text>().text = notification;
            not.transform.SetParent(NotificationWindow.transform);
            // GetComponentInChildren also checks the object itself, so this finds
            // NotificationWindow's own RectTransform.
            LayoutRebuilder.ForceRebuildLayoutImmediate(NotificationWindow.GetComponentInChildren<RectTransform>());
            PoolObject.Delete(not,11f);
        }

        foreach (string NotToRemove in NeedToRemove)
        {
            LevelSettings.Notifications.Remove(NotToRemove);
        }
    }
    void OpenMenu()
    {
        // The click sound plays even when the press is ignored because the level has stopped,
        // which leaves the end window in place.
        Click();
        if (LevelSettings.GameStop)
        {
            return;
        }
        menuWasOpen = !menuWasOpen;

        if (menuWasOpen)
        {
            Time.timeScale = 0f;
            PauseWindow.SetActive(true);

            GameHelper.SetCursor(true);
            GameSettings.GamePause = true;
            Crosshair.SetActive(false);
        }
        else
        {
            Resume();
        }
    }
    public void AcceptOptionsChange()
    {
        Click();
        // The language is chosen by the text of the selected dropdown option, then saved with the
        // player data.
        LanguageScript.SetTextByLanguageOptions(LanguageChange.options[LanguageChange.value].text);
        SaveLoad.SavePlayerData();
        BackToMainMenu();
    }
    void LoadPlayers()
    {
        string NewPlayerText = LanguageScript.GetTextByLanguage("New player");
        firstPlayerName.text = NewPlayerText;
        secondPlayerName.text = NewPlayerText;
        thirdPlayerName.text = NewPlayerText;
        fouthPlayerName.text = NewPlayerText;
        // At least four entries are expected; an empty code marks an empty slot, which keeps the
        // "New player" label.
        SaveLoad.Player[] players = SaveLoad.LoadPlayersArray();
        idPlayers[0] = players[0].code;
        idPlayers[1] = players[1].code;
        idPlayers[2] = players[2].code;
        idPlayers[3] = players[3].code;
        if (players[0].code != string.Empty)
        {
            firstPlayerName.text = players[0].name;
        }
        if (players[1].code != string.Empty)
        {
            secondPlayerName.text = players[1].name;
        }
        if (players[2].code != string.Empty)
        {
            thirdPlayerName.text = players[2].name;
        }
        if (players[3].code != string.Empty)
        {
            fouthPlayerName.text = players[3].name;
        }
    }
    void SetLanguageChange()
    {
        if (LanguageChange == null)
        {
            return;
        }
        LanguageChange.ClearOptions();
        List<Dropdown.OptionData> allLanguage = LanguageScript.GetAllLanguage();
        LanguageChange.AddOptions(allLanguage);
    }
    public void Resume()
    {
        Click();
        menuWasOpen = false;
        Time.timeScale = 1f;
        PauseWindow.SetActive(false);
        // The options window is closed too, so resuming from options opened inside the pause menu
        // leaves no window behind.
        OptionsWindow.SetActive(false);

        GameHelper.SetCursor(false);
        GameSettings.GamePause = false;
        Crosshair.SetActive(true);
    }
    public void ExitToMainMenu()
    {
        Click();
        Time.timeScale = 1f;
        // GameObject.Find returns null when no active object has that name, and SetActive on null
        // throws; each try lets the remaining lookups still run.
        try
        {
            GameObject.Find("Pause").SetActive(false);
        }
        catch { }
        try
        {
            GameObject.Find("Game over").SetActive(false);
        }
        catch { }
        try
        {
            GameObject.Find("Win").SetActive(false);
        }
        catch { }
        try
        {
            GameObject.Find("Win").SetActive(false);
        }
        catch { }
        LoadManager.LoadMenu();
    }
    public void ExitToWindows()
    {
        Click();
        Application.Quit();
    }
    public void BackToMainMenu()
    {
        Click();
        if (MainWindow != null)
            MainWindow.SetActive(true);
        if (LevelWindow != null)
            LevelWindow.SetActive(false);
        if (PlayerWindow != null)
            PlayerWindow.SetActive(false);
        if (NewPlayerWindow != null)
            NewPlayerWindow.SetActive(false);
        if (OptionsWindow != null)
            OptionsWindow.SetActive(false);
        if (PauseWindow != null)
            PauseWindow.SetActive(true);
        if(SandboxWindow!=null)
            SandboxWindow.SetActive(false);
    }
    public void LevelMenu()
    {
        Click();
        // Unlike BackToMainMenu, the menu methods below access some windows unguarded, so those
        // windows must be assigned in scenes that call them.
        MainWindow.SetActive(false);
        LevelWindow.SetActive(true);
        PlayerWindow.SetActive(false);
        OptionsWindow.SetActive(false);
    }
    public void SandBoxMenu()
    {
        Click();
        SandboxWindow.SetActive(true);
        MainWindow.SetActive(false);
        LevelWindow.SetActive(false);
        PlayerWindow.SetActive(false);
        OptionsWindow.SetActive(false);
    }
    public void OptionsMenu()
    {
        Click();
        OptionsWindow.SetActive(true);
        if (MainWindow != null)
        {
            MainWindow.SetActive(false);
        }
        LevelWindow.SetActive(false);
        PlayerWindow.SetActive(false);
        if (SandboxWindow != null)
        {
            SandboxWindow.SetActive(false);
        }
    }
    public void PlayerMenu()
    {
        Click();
        MainWindow.SetActive(false);
        LevelWindow.SetActive(false);
        PlayerWindow.SetActive(true);
        NewPlayerWindow.SetActive(false);
        OptionsWindow.SetActive(false);
        if (SandboxWindow != null)
        {
            SandboxWindow.SetActive(false);
        }
        LoadPlayers();
    }
    public void QuestionReplayActive(LevelElement lvlElement)
    {
        Click();
        // Only an already opened level asks about a replay; for any other level this does nothing.
        // While the question is shown, every level button is disabled.
        if (lvlElement.itsOpenLvl)
        {
            QuestionReplayWindow.SetActive(true);
            Button[] LevelsButtons = LevelWindow.GetComponentsInChildren<Button>();
            foreach (Button button in LevelsButtons)
            {
                button.interactable = false;
            }
            currentlvlElement = lvlElement;
        }
    }
    public void QuestionReplayYes()
    {
        Click();
        // QuestionReplayNo is reused to hide the dialog and re-enable the level buttons; the level
        // is kept in a local for the steps after it.
        LevelElement replayLevelElement = currentlvlElement;
        QuestionReplayNo();
        List<SaveLoad.LevelsData> NeedToRemove = new List<SaveLoad.LevelsData>();
        foreach (SaveLoad.LevelsData lvl in GameSettings.Player.levelsData)
        {
            // Drops progress from the level before this one onward: for ThisLevel 3, records with
            // Lvl 2 and above are removed.
            if (replayLevelElement.ThisLevel - 1 <= lvl.Lvl)
            {
                NeedToRemove.Add(lvl);
            }
        }
        foreach (SaveLoad.LevelsData lvl in NeedToRemove)
        {
            GameSettings.Player.levelsData.Remove(lvl);
        }
        // The trimmed progress is saved before the level loads.
        SaveLoad.SavePlayerData();
        replayLevelElement.LoadThisLevelAnyway();
    }
    public void QuestionReplayNo()
    {
        Click();
        QuestionReplayWindow.SetActive(false);
        Button[] LevelsButtons = LevelWindow.GetComponentsInChildren<Button>();
        foreach (Button button in LevelsButtons)
        {
            button.interactable = true;
        }
    }
    public void Retry()
    {
        Click();
        // Reloads the current level number; SaveAndNextLvl passes CurrentLvl + 1 instead.
        LoadManager.LoadAndPrepareLevel(1, LevelSettings.CurrentLvl);
    }
    public void SaveAndNextLvl(EndLvl endlvl)
    {
        Click();
        endlvl.AddLvlDataToSave();
        SaveLoad.SavePlayerData();
        LoadManager.LoadAndPrepareLevel(1, LevelSettings.CurrentLvl + 1);
    }
    public void SaveAndMainMenu(EndLvl endlvl)
    {
        Click();
        // The end window froze time, so timeScale is restored. Progress is saved only when EndLvl
        // reports that the next level is available.
        Time.timeScale = 1f;
        if (endlvl.NextLevelAvailable)
        {
            endlvl.AddLvlDataToSave();
            SaveLoad.SavePlayerData();
            ExitToMainMenu();
        }
        else
        {
            ExitToMainMenu();
        }
    }
    public void PlayerSwap(int player)
    {
        Click();
        // Slot numbers are 1-based, so slot 1 checks idPlayers[0]. An empty code opens name entry;
        // otherwise the main menu is shown and the player is loaded.
        if (idPlayers[player - 1] == string.Empty)
        {
            newPlayer = player;
            NewPlayerWindow.SetActive(true);
            PlayerWindow.SetActive(false);
        }
        else
        {

            MainWindow.SetActive(true);
            LevelWindow.SetActive(false);
            PlayerWindow.SetActive(false);
            NewPlayerWindow.SetActive(false);
            OptionsWindow.SetActive(false);
            if (SandboxWindow != null)
            {
                SandboxWindow.SetActive(false);
            }
            SaveLoad.Player loadedPlayer = SaveLoad.LoadPLayerData(player);
            CurrentPlayerName.text = loadedPlayer.name;

            // The translation cache is cleared before the texts are reapplied in the loaded
            // player's language, then that player's settings are applied.
            LanguageScript.Translated.Clear();
            LanguageScript.SetTextByLanguage();
            settings.SetSettings();
        }
    }
    public void SaveNewPlayer()
    {
        // LoadPlayers refreshes idPlayers after the save, so the PlayerSwap call below finds the
        // slot filled and takes the loading branch.
        SaveLoad.SavePlayer(newPlayer, PlayerName.text);
        PlayerName.text = "";
        LoadPlayers();
        PlayerSwap(newPlayer);
    }
    public void Click()
    {
        // The click sound is optional; without an AudioSource, the menu actions run silently.
        if (click != null)
        {
            click.Play();
        }
    }
}
