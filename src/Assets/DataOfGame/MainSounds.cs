/*
 * Plays background music chosen at random from Resources/Sounds/Music. Start waits in a coroutine
 * until a player exists and then sets the volume from the saved settings. Update alternates
 * between starting a random clip and polling, about every three seconds, whether it has finished.
 */
using UnityEngine;
using System.Collections;

public class MainSounds : MonoBehaviour {
    public AudioSource Music;
    AudioClip[] musicClips;
    /// <summary>
    /// True once a clip has been started; CheckForStopPlay clears it when playback ends, so the
    /// next Update picks a new clip.
    /// </summary>
    bool itsPlay = false;

    float rest = 0;
	// Use this for initialization
	void Start () {
        StartCoroutine(StartMusic());
    }

    IEnumerator StartMusic()
    {
        // Polls every 0.1 seconds because the volume setting lives on the player object.
        while (GameSettings.Player == null)
        {
            yield return new WaitForSeconds(0.1f);
        }
        SetLevelMusic();
    }

    // Update is called once per frame
    void Update ()
    {
        if (itsPlay)
        {
            CheckForStopPlay();
        }
        else
        {
            StartNewPlay();
        }
    }

    public void SetLevelMusic()
    {
        float music = GameSettings.Player.settings.musicVolume;
        // Scales the stored setting; for example, 250 becomes a volume of 0.5.
        music = 0.002f * music;
        this.Music.volume = music;
    }

    private void CheckForStopPlay()
    {
        if (rest > 0)
        {
            rest -= Time.deltaTime;
            return;
        }
        rest = 3;
        if (!Music.isPlaying)
        {
            itsPlay = false;
        }
    }

    private void StartNewPlay()
    {
        // Set even when no clips exist, so an empty folder is searched again after the next
        // three-second check instead of on every frame.
        itsPlay = true;
        if (musicClips == null || musicClips.Length == 0)
        {
            musicClips = Resources.LoadAll<AudioClip>("Sounds/Music/");
        }
        if (musicClips.Length == 0)
        {
            return;
        }

        // The integer overload excludes the upper bound, so every index is valid; the same clip
        // can play twice in a row.
        var clipIndex = Random.Range(0, musicClips.Length);
        Music.clip = musicClips[clipIndex];
        Music.Play();
    }
}
