// Stand-in for Unity's audio: AudioSource plays for the clip's length in scaled time (a blank clip lasts 0 s),
// AudioClip, AudioListener. No sound is made.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip() { }
        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public float length => frequency > 0 ? (float)samples / frequency : 0;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
    }

    public class AudioSource : Behaviour
    {
        [NonSerialized] bool playing;
        [NonSerialized] double endTime;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool isPlaying
        {
            get
            {
                if (playing && (!isActiveAndEnabled || Object.IsNull(clip) || (!loop && Time.Reached(endTime)))) playing = false;
                return playing;
            }
        }
        public void Play()
        {
            if (!isActiveAndEnabled || Object.IsNull(clip)) { playing = false; return; }
            playing = true;
            // The end time ignores pitch, so a clip always lasts its plain length; in Unity a
            // pitch of 2 makes it end in half the time.
            endTime = Time.now + clip.length;
        }
        public void Stop() => playing = false;
        public void Pause() => playing = false;
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
        public static bool pause { get; set; }
    }
}
