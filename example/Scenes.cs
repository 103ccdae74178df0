// The host part: does what Unity's scenes do for the game. It builds the objects that
// scene 0 (the menu) and scene 1 (a day) hold, with the names, tags, colliders and
// references that the game's scripts look for. Everything the player sees is computed
// by the game's own scripts; this file only sets the scene up.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// After a load, exactly one of Menu and Day is set, chosen by the loaded scene's build index.
    /// </summary>
    public static MenuScene Menu;
    public static DayScene Day;

    /// <summary>Starts the game as Unity does: scene 0 is loaded, its objects built and started.</summary>
    public static void Start(string dataPath)
    {
        Host.Reset();
        Host.DataPath = dataPath;
        // Removing the handler first keeps Loaded subscribed only once, even when Start runs
        // again; removing a handler that is not subscribed does nothing.
        SceneManager.sceneLoaded -= Loaded;
        SceneManager.sceneLoaded += Loaded;
        SceneManager.LoadScene(0);
        Host.Frame();
        Host.Frame();
    }

    static void Loaded(Scene scene, LoadSceneMode mode)
    {
        // Both are cleared first, so no reference from the previous scene survives. Build index 0
        // makes the menu, and any other index makes a day.
        Menu = null;
        Day = null;
        if (scene.buildIndex == 0)
            Menu = BuildMenu();
        else
            Day = BuildDay();
    }

    // ---- small builders ----

    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        // With active false the object starts inactive, as for hidden windows and effects.
        go.SetActive(active);
        return go;
    }

    static GameObject UI(string name, Transform parent, bool active = true)
    {
        // The RectTransform is given when the object is created, so Unity does not add a plain
        // Transform first.
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static Text Txt(string name, Transform parent, bool active = true)
    {
        return UI(name, parent, active).AddComponent<Text>();
    }

    static Button Btn(string caption, Transform parent)
    {
        // The button object is named caption plus " Button" and holds a child Text named caption;
        // BuildMenu finds that child through GetComponentInChildren.
        Button button = UI(caption + " Button", parent).AddComponent<Button>();
        Txt(caption, button.transform);
        return button;
    }

    static AudioSource Sound(string name, Transform parent, float clipSeconds = 0)
    {
        AudioSource source = Obj(name, parent).AddComponent<AudioSource>();
        // Only a positive duration gets a clip; the default of 0 leaves the source with no clip.
        if (clipSeconds > 0)
            source.clip = Clip(name, clipSeconds);
        return source;
    }

    static AudioClip Clip(string name, float seconds)
    {
        // A mono, non-streamed clip at 44100 Hz, with the sample count truncated: 0.3 s gives
        // 13230 samples and 2 s gives 88200.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        // Layer 2 is Unity's built-in Ignore Raycast layer, so triggers made here, such as tubes,
        // the spawner and sticker dots, are left out of raycasts that use the default masks. The
        // change applies to the whole object.
        if (trigger)
            go.layer = 2;
        return box;
    }

    static Rigidbody Body(GameObject go, float mass = 1f)
    {
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.mass = mass;
        return body;
    }

    static Sprite Spr(string name)
    {
        Texture2D texture = new Texture2D(1, 1);
        texture.name = name;
        // A 1 × 1 texture with its pivot at the lower left. The texture's name carries the
        // sprite's key, for example a delivery type's name.
        return Sprite.Create(texture, new Rect(0, 0, 1, 1), Vector2.zero);
    }

    static Dropdown Drop(string name, Transform parent, params string[] options)
    {
        Dropdown drop = UI(name, parent).AddComponent<Dropdown>();
        Txt("Label", drop.transform);
        foreach (string option in options)
            drop.options.Add(new Dropdown.OptionData(option));
        return drop;
    }

    static Slider Slide(string name, Transform parent)
    {
        Slider slider = UI(name, parent).AddComponent<Slider>();
        slider.minValue = 0;
        slider.maxValue = 1;
        return slider;
    }

    // ---- scene 0: the menu ----

    public class MenuScene
    {
        public UIScripts UI;
        public Settings Settings;
        public LevelsUpd LevelsUpd;
        public SandBox SandBox;
        public Levels Levels;
        public MainSounds Music;
        public RandomDeletePackageAtMenu Packages;
    }

    static MenuScene BuildMenu()
    {
        MenuScene menu = new MenuScene();
        UIScripts ui = Canvas();
        Transform c = ui.transform;
        menu.UI = ui;

        // At start, the player window is the only window shown; the main window and all others
        // start hidden.
        ui.MainWindow = UI("MainWindow", c, false);
        foreach (string caption in new[] { "Play", "Sandbox", "Options", "Players", "Exit" })
            Btn(caption, ui.MainWindow.transform);
        ui.CurrentPlayerName = Txt("CurrentPlayer Label", ui.MainWindow.transform);

        ui.PlayerWindow = UI("PlayerWindow", c);
        Txt("Choose a player", ui.PlayerWindow.transform);
        // The Text found is the caption child made by Btn, so each field points at the label of
        // its player button.
        ui.firstPlayerName = Btn("Player1 Label", ui.PlayerWindow.transform).GetComponentInChildren<Text>();
        ui.secondPlayerName = Btn("Player2 Label", ui.PlayerWindow.transform).GetComponentInChildren<Text>();
        ui.thirdPlayerName = Btn("Player3 Label", ui.PlayerWindow.transform).GetComponentInChildren<Text>();
        ui.fouthPlayerName = Btn("Player4 Label", ui.PlayerWindow.transform).GetComponentInChildren<Text>();

        ui.NewPlayerWindow = UI("NewPlayerWindow", c, false);
        Txt("Enter your name", ui.NewPlayerWindow.transform);
        ui.PlayerName = Txt("PlayerName Label", ui.NewPlayerWindow.transform);
        Btn("Save", ui.NewPlayerWindow.transform);

        ui.LevelWindow = UI("LevelWindow", c, false);
        Btn("Back", ui.LevelWindow.transform);
        menu.LevelsUpd = UI("LevelsUpd", ui.LevelWindow.transform).AddComponent<LevelsUpd>();
        menu.LevelsUpd.ElementsParent = UI("LevelList", menu.LevelsUpd.transform).transform;
        menu.LevelsUpd.Element = LevelElementPrefab();

        ui.QuestionReplayWindow = UI("QuestionReplayWindow", c, false);
        Txt("Replay this day? The days after it will be lost", ui.QuestionReplayWindow.transform);
        Btn("Yes", ui.QuestionReplayWindow.transform);
        Btn("No", ui.QuestionReplayWindow.transform);

        ui.SandboxWindow = UI("SandboxWindow", c, false);
        menu.SandBox = ui.SandboxWindow.AddComponent<SandBox>();
        menu.SandBox.Dif = 1;
        menu.SandBox.levelElement = UI("SandboxLevel", ui.SandboxWindow.transform).AddComponent<LevelElement>();
        menu.SandBox.levelElement.ThisLevel = 1001;
        // The four extra difficulty objects start hidden under the sandbox window.
        menu.SandBox.dif2 = UI("Difficulty2", ui.SandboxWindow.transform, false);
        menu.SandBox.dif3 = UI("Difficulty3", ui.SandboxWindow.transform, false);
        menu.SandBox.dif4 = UI("Difficulty4", ui.SandboxWindow.transform, false);
        menu.SandBox.dif5 = UI("Difficulty5", ui.SandboxWindow.transform, false);

        ui.PauseWindow = UI("PauseWindow", c, false);
        // OptionsWindow reads ui.OptionsWindow, so that must be set first, as here and in
        // BuildDayCanvas.
        ui.OptionsWindow = UI("OptionsWindow", c, false);
        menu.Settings = OptionsWindow(ui);

        menu.Levels = UI("LevelChooser", c, false).AddComponent<Levels>();
        menu.Levels.Discription = Txt("Discription Label", menu.Levels.transform);
        menu.Levels.LevelNumber = Txt("LevelNumberUI", menu.Levels.transform);
        // Three levels, numbered 0 to 2, each with its description.
        menu.Levels.arrayLevels = new[] {
            new Levels.Level(0, "numbers, dates, countries and delivery types"),
            new Levels.Level(1, "more parcels"),
            new Levels.Level(2, "weights")
        };

        menu.Packages = Obj("MenuPackages").AddComponent<RandomDeletePackageAtMenu>();
        menu.Packages.go = new GameObject[12];
        // Twelve empty placeholders, children of MenuPackages, named Package (0) to Package (11).
        for (int i = 0; i < menu.Packages.go.Length; i++)
            menu.Packages.go[i] = Obj("Package (" + i + ")", menu.Packages.transform);

        menu.Music = Obj("MainMusic").AddComponent<MainSounds>();
        // The music source sits on the MainMusic object itself.
        menu.Music.Music = menu.Music.gameObject.AddComponent<AudioSource>();
        Obj("Steam").AddComponent<Achiement>();
        return menu;
    }

    /// <summary>"CanvasObjects" with UIScripts, its click sound, error log and notifications; the same in both scenes.</summary>
    static UIScripts Canvas()
    {
        // With no parent, the canvas is a root object in each scene.
        GameObject canvas = UI("CanvasObjects", null);
        UIScripts ui = canvas.AddComponent<UIScripts>();
        ui.click = Sound("Click", canvas.transform);
        // The error log starts hidden, and its text is a child of it.
        ui.ErrorLog = Txt("ErrorLog", canvas.transform, false);
        ui.ErrorLogText = Txt("ErrorLogText", ui.ErrorLog.transform);
        ui.NotificationWindow = UI("NotificationWindow", canvas.transform);
        ui.NotificationGO = Host.MakePrefab("Notification");
        ui.NotificationGO.AddComponent<RectTransform>();
        Txt("MessageText", ui.NotificationGO.transform);
        return ui;
    }

    static GameObject LevelElementPrefab()
    {
        GameObject prefab = Host.MakePrefab("LevelElement");
        prefab.AddComponent<RectTransform>();
        prefab.AddComponent<Button>();
        LevelElement element = prefab.AddComponent<LevelElement>();
        element.Number = Txt("LevelNumberUI", prefab.transform);
        element.Date = Txt("LevelDateUI", prefab.transform);
        element.Day = Txt("LevelDayUI", prefab.transform);
        element.Cash = Txt("Cash", prefab.transform);
        element.CashCount = Txt("LevelCashCount", prefab.transform);
        element.NewLevelImage = UI("NewLevelImage", prefab.transform).AddComponent<Image>();
        // LastLevelComplite starts hidden in the prefab, while NewLevelImage starts shown.
        element.LastLevelComplite = UI("LastLevelComplite", prefab.transform, false).AddComponent<Image>();
        return prefab;
    }

    /// <summary>The options window with Settings; the same in both scenes.</summary>
    static Settings OptionsWindow(UIScripts ui)
    {
        Transform w = ui.OptionsWindow.transform;
        Settings settings = ui.OptionsWindow.AddComponent<Settings>();
        // Both ui.settings and ui.LanguageChange are set below, so UIScripts holds the same
        // Settings and language dropdown that this window uses.
        ui.settings = settings;
        Txt("Options", w);
        settings.fullscreenToggle = UI("Fullscreen", w).AddComponent<Toggle>();
        settings.resolutionDropdown = Drop("Resolution", w);
        settings.textureQualityDropdown = Drop("TextureQuality", w, "Full", "Half", "Quarter", "Eighth");
        settings.shadowQualityDropdown = Drop("ShadowQuality", w, "Off", "Hard", "All");
        settings.antialiasingDropDown = Drop("Antialiasing", w, "Off", "2x", "4x", "8x");
        settings.languageDropDown = Drop("Language", w);
        ui.LanguageChange = settings.languageDropDown;
        settings.mainVolumeSlider = Slide("MainVolume", w);
        settings.musicVolumeSlider = Slide("MusicVolume", w);
        settings.mouseSensitivitySlider = Slide("MouseSensitivity", w);
        settings.rotateSensitivitySlider = Slide("RotateSensitivity", w);
        settings.PickUp = Txt("PickUp Label", w);
        settings.PressToRotate = Txt("PressToRotate Label", w);
        settings.TurnRight = Txt("TurnRight Label", w);
        settings.TurnLeft = Txt("TurnLeft Label", w);
        settings.Throw = Txt("Throw Label", w);
        settings.NextPage = Txt("NextPage Label", w);
        settings.PreviousPage = Txt("PreviousPage Label", w);
        settings.Unstick = Txt("Unstick Label", w);
        settings.Forward = Txt("Forward Label", w);
        settings.Back = Txt("Back Label", w);
        settings.Right = Txt("Right Label", w);
        settings.Left = Txt("Left Label", w);
        // The panel for entering a new key binding starts hidden.
        settings.PanelToSetNewControl = UI("SetNewControlPanel", w, false);
        Txt("Press a key", settings.PanelToSetNewControl.transform);
        Btn("Save", w);
        return settings;
    }
}
