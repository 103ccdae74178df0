/*
 * Edits and applies the player's options. OnEnable copies GameSettings.Player.settings into the
 * menu controls, and SaveSettings copies the controls back and calls SetSettings. SetSettings
 * pushes resolution, quality, volume and mouse speed to the engine and to the music and player
 * objects. Rebinding takes two steps: SetNewControl opens a panel and remembers the action, then
 * Update waits for the first acceptable key press and stores it through SetKey. Chosen keys stay
 * in private fields until SaveSettings writes them into the shared Data, and the nested KeyImage
 * pairs each bound key with a label and a sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{
    /// <summary>
    /// Serializable settings record kept on the player. Volumes and sensitivities are stored on a 0
    /// to 100 scale, and antialiasing as a sample count.
    /// </summary>
    [Serializable]
    public class Data
    {
        public bool fullscreen;
        public int textureQuality;
        public int shadowQuality;
        public int antialiasing;

        public int resolutionWidth;
        public int resolutionHeight;
        public int resolutionHZ;

        public float mainVolume;
        public float musicVolume;
        public float mouseSensitivity;
        public float rotateSensitivity;

        public KeyCode PickUp;
        public KeyCode PressToRotate;
        public KeyCode TurnRight;
        public KeyCode TurnLeft;
        public KeyCode Throw;
        public KeyCode NextPage;
        public KeyCode PreviousPage;
        public KeyCode Unstick;
        public KeyCode Forward;
        public KeyCode Back;
        public KeyCode Right;
        public KeyCode Left;

        /// <summary>
        /// Display mode, resolution and texture limit are taken from the current screen and quality
        /// settings. The rest are fixed: 50 for main volume and both sensitivities, and 10 for
        /// music.
        /// </summary>
        public Data()
        {
            fullscreen = Screen.fullScreen;
            Resolution[] resolutions = Screen.resolutions;
            resolutionWidth = Screen.currentResolution.width;
            resolutionHeight = Screen.currentResolution.height;
            resolutionHZ = Screen.currentResolution.refreshRate;
            antialiasing = 0;
            textureQuality = QualitySettings.masterTextureLimit;
            // The ShadowQuality value is stored as its int so it can feed the shadow dropdown
            // index directly.
            shadowQuality = (int)ShadowQuality.All;
            mainVolume = 50f;
            musicVolume = 10f;
            mouseSensitivity = 50f;
            rotateSensitivity = 50f;
            PickUp = KeyCode.Mouse0;
            PressToRotate = KeyCode.Mouse1;
            TurnRight = KeyCode.E;
            TurnLeft = KeyCode.Q;
            Throw = KeyCode.Space;
            // NextPage and PreviousPage default to the same E and Q keys as TurnRight and
            // TurnLeft, and Unstick to the same Mouse1 as PressToRotate.
            NextPage = KeyCode.E;
            PreviousPage = KeyCode.Q;
            Unstick = KeyCode.Mouse1;
            Forward = KeyCode.W;
            Back = KeyCode.S;
            Right = KeyCode.D;
            Left = KeyCode.A;
        }
    }

    public Toggle fullscreenToggle;
    public Dropdown resolutionDropdown;
    public Dropdown textureQualityDropdown;
    public Dropdown shadowQualityDropdown;
    public Dropdown antialiasingDropDown;
    public Dropdown languageDropDown;
    public Slider mainVolumeSlider;
    public Slider musicVolumeSlider;
    public Slider mouseSensitivitySlider;
    public Slider rotateSensitivitySlider;

    public Text PickUp;
    public Text PressToRotate;
    public Text TurnRight;
    public Text TurnLeft;
    public Text Throw;
    public Text NextPage;
    public Text PreviousPage;
    public Text Unstick;
    public Text Forward;
    public Text Back;
    public Text Right;
    public Text Left;

    public GameObject PanelToSetNewControl;

    /// <summary>
    /// Working copy of the bindings while the menu is open. It is filled from Data in OnEnable,
    /// changed by SetKey, and written back only by SaveSettings.
    /// </summary>
    private KeyCode PickUpKeyCode;
    private KeyCode PressToRotateKeyCode;
    private KeyCode TurnRightKeyCode;
    private KeyCode TurnLeftKeyCode;
    private KeyCode ThrowKeyCode;
    private KeyCode NextPageKeyCode;
    private KeyCode PreviousPageKeyCode;
    private KeyCode UnstickKeyCode;
    private KeyCode ForwardKeyCode;
    private KeyCode BackKeyCode;
    private KeyCode RightKeyCode;
    private KeyCode LeftKeyCode;

    /// <summary>
    /// True while the rebinding panel waits for a key, and currentType holds the action name that
    /// the key will go to.
    /// </summary>
    private bool ModeToSetControl = false;
    private string currentType;

    #region Resolution

    /// <summary>
    /// Full list from Screen.resolutions. The dropdown shows only entries whose width or height is
    /// at least 1024, so a dropdown index counts only those kept entries.
    /// </summary>
    public Resolution[] resolutions;

    #endregion

    /// <summary>
    /// The action name must match a case label in SetKey, such as "Forward". Any other name still
    /// ends the wait when a key is pressed but binds nothing.
    /// </summary>
    public void SetNewControl(string type)
    {
        currentType = type;
        ModeToSetControl = true;
        PanelToSetNewControl.SetActive(true);
    }

    public void Update()
    {
        if (ModeToSetControl)
        {

            // Every KeyCode is checked in enum order each frame, and the first one held down is
            // acted on.
            foreach (KeyCode vKey in Enum.GetValues(typeof(KeyCode)))
            {
                if (Input.GetKey(vKey))
                {
                    // A rejected key returns early without closing the panel, so the wait goes on
                    // next frame.
                    if (NotNormalKey(vKey)) // Удаляем некоторые неправильные клавиши
                        return;
                    PanelToSetNewControl.SetActive(false);
                    ModeToSetControl = false;

                    // Escape closes the panel and ends the wait but leaves the old binding as it
                    // was.
                    if (vKey == KeyCode.Escape)
                        return;

                    SetKey(vKey);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Returns true for keys that may not be bound: digit keys, F1 to F15, keypad keys, several
    /// symbol and navigation keys, Mouse3 to Mouse6, None and some system keys. Any other key gives
    /// false, including letters, arrows, Space, Escape and Mouse0 to Mouse2.
    /// </summary>
    private bool NotNormalKey(KeyCode vKey)
    {
        bool rv = false;
        switch (vKey)
        {
            case KeyCode.LeftCommand:
                rv = true;
                break;
            case KeyCode.Alpha0:
                rv = true;
                break;
            case KeyCode.Alpha1:
                rv = true;
                break;
            case KeyCode.Alpha2:
                rv = true;
                break;
            case KeyCode.Alpha3:
                rv = true;
                break;
            case KeyCode.Alpha4:
                rv = true;
                break;
            case KeyCode.Alpha5:
                rv = true;
                break;
            case KeyCode.Alpha6:
                rv = true;
                break;
            case KeyCode.Alpha7:
                rv = true;
                break;
            case KeyCode.Alpha8:
                rv = true;
                break;
            case KeyCode.Alpha9:
                rv = true;
                break;
            case KeyCode.AltGr:
                rv = true;
                break;
            case KeyCode.Ampersand:
                rv = true;
                break;
            case KeyCode.Asterisk:
                rv = true;
                break;
            case KeyCode.At:
                rv = true;
                break;
            case KeyCode.Backspace:
                rv = true;
                break;
            case KeyCode.Break:
                rv = true;
                break;
            case KeyCode.Caret:
                rv = true;
                break;
            case KeyCode.Clear:
                rv = true;
                break;
            case KeyCode.Delete:
                rv = true;
                break;
            case KeyCode.Dollar:
                rv = true;
                break;
            case KeyCode.DoubleQuote:
                rv = true;
                break;
            case KeyCode.End:
                rv = true;
                break;
            case KeyCode.Equals:
                rv = true;
                break;
            case KeyCode.Exclaim:
                rv = true;
                break;
            case KeyCode.F1:
                rv = true;
                break;
            case KeyCode.F10:
                rv = true;
                break;
            case KeyCode.F11:
                rv = true;
                break;
            case KeyCode.F12:
                rv = true;
                break;
            case KeyCode.F13:
                rv = true;
                break;
            case KeyCode.F14:
                rv = true;
                break;
            case KeyCode.F15:
                rv = true;
                break;
            case KeyCode.F2:
                rv = true;
                break;
            case KeyCode.F3:
                rv = true;
                break;
            case KeyCode.F4:
                rv = true;
                break;
            case KeyCode.F5:
                rv = true;
                break;
            case KeyCode.F6:
                rv = true;
                break;
            case KeyCode.F7:
                rv = true;
                break;
            case KeyCode.F8:
                rv = true;
                break;
            case KeyCode.F9:
                rv = true;
                break;
            case KeyCode.Greater:
                rv = true;
                break;
            case KeyCode.Hash:
                rv = true;
                break;
            case KeyCode.Help:
                rv = true;
                break;
            case KeyCode.Home:
                rv = true;
                break;
            case KeyCode.Keypad0:
                rv = true;
                break;
            case KeyCode.Keypad1:
                rv = true;
                break;
            case KeyCode.Keypad2:
                rv = true;
                break;
            case KeyCode.Keypad3:
                rv = true;
                break;
            case KeyCode.Keypad4:
                rv = true;
                break;
            case KeyCode.Keypad5:
                rv = true;
                break;
            case KeyCode.Keypad6:
                rv = true;
                break;
            case KeyCode.Keypad7:
                rv = true;
                break;
            case KeyCode.Keypad8:
                rv = true;
                break;
            case KeyCode.Keypad9:
                rv = true;
                break;
            case KeyCode.KeypadDivide:
                rv = true;
                break;
            case KeyCode.KeypadEnter:
                rv = true;
                break;
            case KeyCode.KeypadEquals:
                rv = true;
                break;
            case KeyCode.KeypadMinus:
                rv = true;
                break;
            case KeyCode.KeypadMultiply:
                rv = true;
                break;
            case KeyCode.KeypadPeriod:
                rv = true;
                break;
            case KeyCode.KeypadPlus:
                rv = true;
                break;
            case KeyCode.LeftParen:
                rv = true;
                break;
            case KeyCode.Less:
                rv = true;
                break;
            case KeyCode.Menu:
                rv = true;
                break;
            case KeyCode.Minus:
                rv = true;
                break;
            case KeyCode.Mouse4:
                rv = true;
                break;
            case KeyCode.Mouse5:
                rv = true;
                break;
            case KeyCode.Mouse6:
                rv = true;
                break;
            case KeyCode.Mouse3:
                rv = true;
                break;
            case KeyCode.None:
                rv = true;
                break;
            case KeyCode.Pause:
                rv = true;
                break;
            case KeyCode.Print:
                rv = true;
                break;
            case KeyCode.Question:
                rv = true;
                break;
            case KeyCode.Return:
                rv = true;
                break;
            case KeyCode.RightCommand:
                rv = true;
                break;
            case KeyCode.RightWindows:
                rv = true;
                break;
            case KeyCode.ScrollLock:
                rv = true;
                break;
            case KeyCode.SysReq:
                rv = true;
                break;
            case KeyCode.Underscore:
                rv = true;
                break;
            case KeyCode.Insert:
                rv = true;
                break;
            case KeyCode.PageDown:
                rv = true;
                break;
            case KeyCode.PageUp:
                rv = true;
                break;
            case KeyCode.Numlock:
                rv = true;
                break;
        }
        return rv;
    }

    /// <summary>
    /// The key is stored both in the working field and as text on the matching label, so the menu
    /// shows the new binding before it is saved.
    /// </summary>
    private void SetKey(KeyCode Key)
    {
        switch (currentType)
        {
            case "Forward":
                ForwardKeyCode = Key;
                Forward.text = Key.ToString();
                break;
            case "Back":
                BackKeyCode = Key;
                Back.text = Key.ToString();
                break;
            case "Left":
                LeftKeyCode = Key;
                Left.text = Key.ToString();
                break;
            case "Right":
                RightKeyCode = Key;
                Right.text = Key.ToString();
                break;
            case "PickUp":
                PickUpKeyCode = Key;
                PickUp.text = Key.ToString();
                break;
            case "PressToRotate":
                PressToRotateKeyCode = Key;
                PressToRotate.text = Key.ToString();
                break;
            case "TurnLeft":
                TurnLeftKeyCode = Key;
                TurnLeft.text = Key.ToString();
                break;
            case "TurnRight":
                TurnRightKeyCode = Key;
                TurnRight.text = Key.ToString();
                break;
            case "Throw":
                ThrowKeyCode = Key;
                Throw.text = Key.ToString();
                break;
            case "NextPage":
                NextPageKeyCode = Key;
                NextPage.text = Key.ToString();
                break;
            case "PreviousPage":
                PreviousPageKeyCode = Key;
                PreviousPage.text = Key.ToString();
                break;
            case "Unstick":
                UnstickKeyCode = Key;
                Unstick.text = Key.ToString();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Refills the controls from the player's saved Data each time the menu is shown.
    /// </summary>
    private void OnEnable()
    {
        Data data = GameSettings.Player.settings;


        SetCurrentLanguage(GameSettings.Player.language);


        resolutions = Screen.resolutions;
        // Options are added only while the dropdown is still empty, so showing the menu again does
        // not duplicate them.
        if (resolutionDropdown.options.Count == 0)
        {
            foreach (Resolution res in resolutions)
            {
                // A resolution is skipped only when both sides are below 1024, so 1280x720 is kept
                // and 800x600 is dropped.
                if(res.height < 1024 && res.width < 1024)
                {
                    continue;
                }
                resolutionDropdown.options.Add(new Dropdown.OptionData(res.ToString()));
            }
        }
        Resolution currentRes = Screen.currentResolution;
        int i = 0;
        // Selects the kept resolution matching the saved width, height and refresh rate. i counts
        // only kept entries so it lines up with the options, and with no match the dropdown keeps
        // its current value.
        foreach (Resolution res in resolutions)
        {
            if (res.height < 1024 && res.width < 1024)
            {
                continue;
            }
            if (res.height == data.resolutionHeight && res.refreshRate == data.resolutionHZ && res.width == data.resolutionWidth)
            {
                resolutionDropdown.value = i;
                break;
            }
            i++;
        }
        fullscreenToggle.isOn = data.fullscreen;
        // The dropdown index is log2 of the sample count, with 0 meaning off. For example, 4
        // samples gives index 2, and SaveSettings turns index 2 back into 2^2 = 4.
        antialiasingDropDown.value = data.antialiasing == 0 ? 0 : (int)Mathf.Log(data.antialiasing, 2);
        textureQualityDropdown.value = data.textureQuality;
        shadowQualityDropdown.value = data.shadowQuality;
        // Stored values run from 0 to 100 and the sliders from 0 to 1, so a stored 50 shows as
        // 0.5.
        mainVolumeSlider.value = data.mainVolume / 100;
        musicVolumeSlider.value = data.musicVolume / 100;
        mouseSensitivitySlider.value = data.mouseSensitivity / 100;
        rotateSensitivitySlider.value = data.rotateSensitivity / 100;

        PickUp.text = data.PickUp.ToString();
        PressToRotate.text = data.PressToRotate.ToString();
        TurnRight.text = data.TurnRight.ToString();
        TurnLeft.text = data.TurnLeft.ToString();
        Throw.text = data.Throw.ToString();
        NextPage.text = data.NextPage.ToString();
        PreviousPage.text = data.PreviousPage.ToString();
        Unstick.text = data.Unstick.ToString();
        Forward.text = data.Forward.ToString();
        Back.text = data.Back.ToString();
        Right.text = data.Right.ToString();
        Left.text = data.Left.ToString();

        PickUpKeyCode = data.PickUp;
        PressToRotateKeyCode = data.PressToRotate;
        TurnRightKeyCode = data.TurnRight;
        TurnLeftKeyCode = data.TurnLeft;
        ThrowKeyCode = data.Throw;
        NextPageKeyCode = data.NextPage;
        PreviousPageKeyCode = data.PreviousPage;
        UnstickKeyCode = data.Unstick;
        ForwardKeyCode = data.Forward;
        BackKeyCode = data.Back;
        RightKeyCode = data.Right;
        LeftKeyCode = data.Left;
    }

    /// <summary>
    /// Picks the option whose text equals the language's display name. With no match the value is
    /// left unchanged, and with duplicates the last match wins.
    /// </summary>
    private void SetCurrentLanguage(GameSettings.LanguageEnum language)
    {
        int i = 0;
        string text = LanguageScript.GetNameLanguageByEnum(language);
        foreach (Dropdown.OptionData data in languageDropDown.options)
        {
            if (data.text == text)
            {
                languageDropDown.value = i;
            }
            i++;
        }
    }

    /// <summary>
    /// Writes straight into the shared GameSettings.Player.settings object, then applies it through
    /// SetSettings.
    /// </summary>
    public void SaveSettings()
    {
        Data data = GameSettings.Player.settings;

        data.fullscreen = fullscreenToggle.isOn;


        // The dropdown index is turned back into a Resolution by skipping the same small entries
        // that OnEnable skipped.
        Resolution res = getResolutionByNumber(resolutionDropdown.value);
        data.resolutionHeight = res.height;
        data.resolutionWidth = res.width;
        data.resolutionHZ = res.refreshRate;

        if (antialiasingDropDown.value == 0)
        {
            data.antialiasing = 0;
        }
        else{
            data.antialiasing = (int)Mathf.Pow(2, antialiasingDropDown.value);
        }

        data.textureQuality = textureQualityDropdown.value;
        data.shadowQuality = shadowQualityDropdown.value;
        // A slider at 0.5 is saved as 50, the inverse of the division in OnEnable.
        data.mainVolume = mainVolumeSlider.value * 100;
        data.musicVolume = musicVolumeSlider.value * 100;
        data.mouseSensitivity = mouseSensitivitySlider.value * 100;
        data.rotateSensitivity = rotateSensitivitySlider.value * 100;

        data.PickUp = PickUpKeyCode;
        data.PressToRotate = PressToRotateKeyCode;
        data.TurnRight =  TurnRightKeyCode;
        data.TurnLeft = TurnLeftKeyCode;
        data.Throw = ThrowKeyCode;
        data.NextPage = NextPageKeyCode;
        data.PreviousPage = PreviousPageKeyCode;
        data.Unstick = UnstickKeyCode;
        data.Forward = ForwardKeyCode;
        data.Back = BackKeyCode;
        data.Right = RightKeyCode;
        data.Left = LeftKeyCode;

        SetSettings();
    }

    /// <summary>
    /// Walks the kept resolutions, meaning those not below 1024 on both sides, and returns the one
    /// at the given position. An index past the end returns a default Resolution with zero fields.
    /// </summary>
    private Resolution getResolutionByNumber(int value)
    {
        Resolution res = new Resolution();
        int i = 0;
        foreach (Resolution current in resolutions)
        {
            if (current.height < 1024 && current.width < 1024)
            {
                continue;
            }
            if (i == value)
            {
                res = current;
                break;
            }
            i++;
        }
        return res;
    }

    /// <summary>
    /// Applies the stored settings to the engine. When no player is set yet, the save slots are
    /// read instead.
    /// </summary>
    internal void SetSettings()
    {
        Data data = null;
        if (GameSettings.Player == null)
        {
            // Tries save slots 1 to 4 in turn and uses the first whose settings are present. If
            // none has settings, nothing is applied.
            SaveLoad.Player player = null;
            player = SaveLoad.LoadPLayerData(1);
            if (player.settings == null)
            {
                player = SaveLoad.LoadPLayerData(2);
            }
            if (player.settings == null)
            {
                player = SaveLoad.LoadPLayerData(3);
            }
            if (player.settings == null)
            {
                player = SaveLoad.LoadPLayerData(4);
            }
            if (player.settings == null)
            {
                return;
            }
            data = player.settings;
        }
        else
        {
            data = GameSettings.Player.settings;
        }

        Screen.SetResolution(data.resolutionWidth, data.resolutionHeight, data.fullscreen, data.resolutionHZ);

        // Antialiasing takes the stored sample count directly, so 0 turns it off.
        QualitySettings.antiAliasing = data.antialiasing;
        QualitySettings.masterTextureLimit = data.textureQuality;
        QualitySettings.shadows = (ShadowQuality)data.shadowQuality;

        // AudioListener volume runs from 0 to 1, so the stored 0 to 100 value is divided by 100.
        AudioListener.volume = data.mainVolume/100;

        // Music and mouse speed are passed to objects found by name, and each step does nothing
        // when its object is absent.
        SetMusicVolume();
        SetMouseSpeed();
    }

    private void SetMusicVolume()
    {
        GameObject MainMusic = GameObject.Find("MainMusic");
        if(MainMusic != null)
        {
            MainMusic.GetComponent<MainSounds>().SetLevelMusic();
        }
    }

    private void SetMouseSpeed()
    {
        GameObject Player = GameObject.Find("Player");
        if (Player == null)
        {
            return;
        }
        // Either component may be missing on the Player object, and each is updated only when
        // present.
        PlayerMoveAndRotate PMAR = Player.GetComponent<PlayerMoveAndRotate>();
        if (PMAR != null)
        {
            PMAR.SetMouseSpeed();
        }
        PlayerPickUp PPU = Player.GetComponent<PlayerPickUp>();
        if (PPU != null)
        {
            PPU.SetMouseSpeed();
        }
    }

    /// <summary>
    /// Actions that KeyImage entries describe. ChangeDistance has no field in Data and is always
    /// shown as ScrollLock.
    /// </summary>
    public enum TypeButton
    {
        PickUp,
        PressToRotate,
        TurnRight,
        TurnLeft,
        Throw,
        NextPage,
        PreviusPage,
        Unstick,
        ChangeDistance,
        Forward,
        Back,
        Right,
        Left,
    }

    /// <summary>
    /// Pairs one bound key with its localised description and a key sprite loaded from Resources
    /// under the key's name.
    /// </summary>
    [Serializable]
    public class KeyImage
    {
        public string keyText;
        public string text;
        public KeyCode key;
        public string nameSprite;
        public Sprite sprite;
        public TypeButton type;

        public KeyImage(KeyCode _key, TypeButton _type, string _text)
        {
            type = _type;
            key = _key;
            text = LanguageScript.GetTextByLanguage(_text);
            keyText = _key.ToString();
            nameSprite = keyText;
            sprite = GetSpriteByName(nameSprite);
        }

        private Sprite GetSpriteByName(string name)
        {
            // The sprite file name is the KeyCode name, so KeyCode.Space looks for
            // "Materials/Textures/Keys/Space". A missing sprite is reported through ErrorToClient
            // and left null.
            Sprite sprite = Resources.Load<Sprite>("Materials/Textures/Keys/" + name);
            if (sprite == null)
            {
                ErrorToClient.Write("Нет спрайта на клавишу Materials/Textures/Keys/" + name);
                return null;
            }
            return sprite;
        }

        /// <summary>
        /// Builds nine entries in a fixed order from the current player's bindings, with the
        /// ChangeDistance entry fixed to ScrollLock.
        /// </summary>
        internal static List<KeyImage> GetAllKeysWithImage()
        {
            List<KeyImage> keyImages = new List<KeyImage>();
            keyImages.Add(new KeyImage(GameSettings.Player.settings.PickUp, TypeButton.PickUp, "to pick up"));
            keyImages.Add(new KeyImage(GameSettings.Player.settings.PressToRotate, TypeButton.PressToRotate, "to rotate"));
            keyImages.Add(new KeyImage(GameSettings.Player.settings.TurnRight, TypeButton.TurnRight, "to turn right"));
            keyImages.Add(new KeyImage(GameSettings.Player.settings.TurnLeft, TypeButton.TurnLeft, "to turn left"));
            keyImages.Add(new KeyImage(GameSettings.Player.settings.Throw, TypeButton.Throw, "to throw out"));
            keyImages.Add(new KeyImage(GameSettings.Player.settings.PreviousPage, TypeButton.PreviusPage, "previous page"));
            keyImages.Add(new KeyImage(GameSettings.Player.settings.NextPage, TypeButton.NextPage, "next page"));
            keyImages.Add(new KeyImage(GameSettings.Player.settings.Unstick, TypeButton.Unstick, "unstick"));
            keyImages.Add(new KeyImage(KeyCode.ScrollLock, TypeButton.ChangeDistance, "change distance"));
            return keyImages;
        }

        /// <summary>
        /// Linear search of LevelSettings.KeyImages that returns the first entry of the given type,
        /// or null when none matches.
        /// </summary>
        internal static KeyImage GetByTypeButton(TypeButton type)
        {
            foreach (KeyImage key in LevelSettings.KeyImages)
            {
                if (key.type == type)
                {
                    return key;
                }
            }
            return null;
        }
    }
}
