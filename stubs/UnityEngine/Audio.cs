// Stand-in for Unity's audio: clips with a length, sources that print each play ("[Audio] play <clip name>").
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = lengthSamples / (float)frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Volume and pitch are never used here, whereas in Unity pitch also changes playback speed
        /// and length.
        /// </summary>
        public float volume = 1, pitch = 1;
        double end;

        public bool isPlaying => Engine.time < end;

        public void Play()
        {
            if (!clip) return;
            Console.WriteLine("[Audio] play " + clip.name);
            end = Engine.time + clip.length;
        }

        public void PlayDelayed(float delay) => Engine.After(delay, Play);

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot) Console.WriteLine("[Audio] play " + oneShot.name);
        }
    }
}
