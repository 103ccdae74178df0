/*
 * Dial-pad phone. Keypad strings arrive through SetInActive and build a number of at most ten
 * characters, which is shown with dashes; "PHONE" looks the number up among
 * LevelSettings.AllPackages. A matching call's lines are played by the PlayTextArray coroutine. It
 * rings, alternates between the player's and the caller's audio sources, posts each line into the
 * Messages panel from the object pool, and ends with the StopRing tone.
 * LevelSettings.MessageOnline marks a call in progress, and StopAllCoroutines before starting a
 * call or hanging up keeps only one conversation running. AutoPhone dials a package's number
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using UnityEngine;

public class Phone : MonoBehaviour
{

    string CurrentNumber = string.Empty;
    string CurrentNumberText = string.Empty;
    public Text text;
    public AudioSource Ring, StopRing;
    public AudioSource AudioPhoneTexts;
    public AudioSource MyAudioPhoneTexts;

    public Transform Messages;
    public GameObject Message;

    GameHelper gameHelper;

    private void Start()
    {
        // Requires an object named "GameHelper" in the scene; it supplies the speaker icons.
        gameHelper = GameObject.Find("GameHelper").GetComponent<GameHelper>();
    }

    /// <summary>
    /// Control words are matched first; any other string is treated as a digit and appended while
    /// the number is shorter than ten characters. The display is redrawn after every key.
    /// </summary>
    internal void SetInActive(string parameter)
    {
        switch (parameter)
        {
            case "BACKSPACE":
                if (CurrentNumber.Length > 0)
                    CurrentNumber = CurrentNumber.Substring(0, CurrentNumber.Length - 1);
                break;

            case "CLEAR":
                CurrentNumber = string.Empty;
                break;

            case "PHONE":
                PhoneToNumber();
                break;
            case "UNPHONE":
                // Hanging up also clears the typed number.
                UnphoneToNumber();
                CurrentNumber = string.Empty;
                break;
            default:
                if (CurrentNumber.Length < 10)
                    CurrentNumber += parameter;
                break;
        }
        ToInt();
        ToText();
        text.text = CurrentNumberText;
    }

    private void ToInt()
    {
        if (CurrentNumber == string.Empty)
            return;
    }

    /// <summary>
    /// The thresholds test the raw length, while the insert positions account for dashes already
    /// added, so "1234567890" becomes "1-234-56-78-90".
    /// </summary>
    private void ToText()
    {
        CurrentNumberText = CurrentNumber.ToString();
        if (CurrentNumber.ToString().Length > 1)
            CurrentNumberText = CurrentNumberText.Insert(1, "-");
        if (CurrentNumber.ToString().Length > 4)
            CurrentNumberText = CurrentNumberText.Insert(5, "-");
        if (CurrentNumber.ToString().Length > 6)
            CurrentNumberText = CurrentNumberText.Insert(8, "-");
        if (CurrentNumber.ToString().Length > 8)
            CurrentNumberText = CurrentNumberText.Insert(11, "-");

    }

    private void UnphoneToNumber()
    {
        // Stopping coroutines cuts off any conversation still playing before the hang-up tone
        // starts.
        StopAllCoroutines();
        Ring.Stop();
        LevelSettings.MessageOnline = false;
        StartCoroutine(StopPlayTextArray());
    }

    private void PhoneToNumber()
    {
        CreateNFillText target = GetPackageByNumber();
        float pitch = 0;
        // Starts as an empty array rather than null, so an unknown number still rings and then
        // hangs up with no lines.
        PhoneText[] phoneTextArray = new PhoneText[] { };
        if (target != null)
            if (target.Data != null)
                if (target.Data.Call != null)
                {
                    phoneTextArray = target.Data.Call.PhoneTexts;
                    pitch = target.Data.Call.Pitch;
                }

        // Only a call whose PhoneTexts is null skips playback.
        if (phoneTextArray != null)
        {
            StopAllCoroutines();
            StartCoroutine(PlayTextArray(phoneTextArray, pitch));
        }
    }

    IEnumerator PlayTextArray(PhoneText[] textArray, float Pitch)
    {
        // If another call is marked online, waits half a second before taking over the flag.
        if (LevelSettings.MessageOnline)
            yield return new WaitForSeconds(0.5f);
        LevelSettings.MessageOnline = true;
        Ring.Play();
        // The range excludes 3, so the phone rings once or twice, for 2 or 4 seconds.
        int random = UnityEngine.Random.Range(1, 3);
        for (int i = 0; i < random; i++)
        {
            yield return new WaitForSeconds(2);
        }
        Ring.Stop();
        int N = 0;
        foreach (PhoneText text in textArray)
        {
            // Each line waits until both speakers are silent, so lines never overlap.
            while (MyAudioPhoneTexts.isPlaying || AudioPhoneTexts.isPlaying)
            {
                yield return new WaitForSeconds(0.5f);
            }
            N++;
            if (text.ItsMyText)
            {
                MyAudioPhoneTexts.clip = text.Audio;
                MyAudioPhoneTexts.pitch = 0.95f;
                MyAudioPhoneTexts.Play();
            }
            else
            {
                AudioPhoneTexts.clip = text.Audio;
                // A pitch of 0 means unset and plays at normal speed.
                if (Pitch == 0)
                    AudioPhoneTexts.pitch = 1;
                else
                    AudioPhoneTexts.pitch = Pitch;
                AudioPhoneTexts.Play();
            }

            // The oldest message is returned to the pool before the new one is added, which keeps
            // the panel from growing.
            if (Messages.childCount > 0)
            {
                Transform mes = Messages.GetChild(0);
                if (mes != null)
                    PoolObject.Delete(mes.gameObject, 0);

            }
            GameObject message = PoolObject.GetFreeGameObject(Message);
            message.GetComponentInChildren<Text>().text = (text.ItsMyText ? LanguageScript.GetTextByLanguage("Me") : LanguageScript.GetTextByLanguage("Somebody")) + ": " + text.Text;
            message.GetComponentInChildren<Image>().sprite = GetSpriteWhoSpeacking(text.ItsMyText ? "me" : "client");
            message.transform.SetParent(Messages);
            // Each message returns to the pool by itself after 7 seconds.
            PoolObject.Delete(message, 7);

            // Uses integer division: a 45-character line waits 1+4 = 5 seconds, while a
            // 12-character line gets 2, which is raised to the 3-second minimum. The last line
            // waits 0.
            float time = 1 + text.Text.Length / 10;
            time = Mathf.Max(time, 3);
            if (N == textArray.Length)
                time = 0;

            yield return new WaitForSeconds(time);
        }

        yield return new WaitForSeconds(0.5f);

        StartCoroutine(StopPlayTextArray());

        LevelSettings.MessageOnline = false;


        // The number is cleared so the next dial starts fresh.
        CurrentNumber = string.Empty;
        ToText();
        this.text.text = CurrentNumberText;
        yield return null;
    }

    private Sprite GetSpriteWhoSpeacking(string who)
    {
        return gameHelper.GetSpriteWhoSpeacking(who);
    }

    IEnumerator StopPlayTextArray()
    {

        // Waits for speech to finish, then plays the hang-up tone for 3 seconds.
        while (MyAudioPhoneTexts.isPlaying || AudioPhoneTexts.isPlaying)
        {
            yield return new WaitForSeconds(0.5f);
        }
        int seconds = 3;
        StopRing.Play();
        for (int i = 0; i < seconds; i++)
        {
            yield return new WaitForSeconds(1);
        }
        StopRing.Stop();
        yield return null;
    }

    /// <summary>
    /// Compares against the raw number without dashes and returns the first package whose call
    /// number matches exactly.
    /// </summary>
    private CreateNFillText GetPackageByNumber()
    {
        if (LevelSettings.AllPackages == null)
        {

            return null;
        }
        foreach (CreateNFillText target in LevelSettings.AllPackages)
        {
            if (target.Data != null)
                if (target.Data.Call != null)
                    if (target.Data.Call.Number == CurrentNumber)
                        return target;
        }
        return null;
    }

    internal void AutoPhone(CreateNFillText target)
    {
        // Precondition: target, its Data and its Call are all non-null. The number is shown as if
        // typed and then dialed.
        if (target.Data.Call.Active)
        {
            CurrentNumber = target.Data.Call.Number;
            ToInt();
            ToText();
            text.text = CurrentNumberText;
            PhoneToNumber();
        }
    }

    /// <summary>
    /// Call script per product: separate lists of lines for the yes and no answers, created empty
    /// so they are never null.
    /// </summary>
    public class PhoneTexts
    {
        public OtherSettings.Product Product;
        public List<PhoneText> Yes;
        public List<PhoneText> No;
        public float Pitch;

        public PhoneTexts()
        {
            Yes = new List<PhoneText>();
            No = new List<PhoneText>();
        }
    }
    public class PhoneText
    {
        public bool ItsMyText;
        public string Text;
        public AudioClip Audio;

        /// <summary>
        /// The text key is localized and the clip loaded once, at construction.
        /// </summary>
        public PhoneText(bool _ItsMyText, string _Text, string _NameAudio)
        {
            ItsMyText = _ItsMyText;
            Text = LanguageScript.GetTextByLanguage(_Text);
            Audio = getAudioByName(_NameAudio);

        }

        public PhoneText()
        {
        }

        private AudioClip getAudioByName(string nameAudio)
        {
            // A missing clip is reported through ErrorToClient and left null.
            AudioClip clip = Resources.Load<AudioClip>("Sounds/PhonePlayersSounds/" + nameAudio);
            if (clip == null)
                ErrorToClient.Write("Нет звука на пути: Sounds/PhonePlayersSounds/" + nameAudio);
            return clip;
        }
    }
}
