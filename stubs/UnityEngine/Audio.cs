// Stand-in for Unity's audio (AudioClip, AudioSource, AudioListener): named blank clips and playing state, no sound.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        // A named blank placeholder clip.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        [SerializeField] bool playing;
        // Names of the clips given to PlayOneShot, oldest first (what a test can check).
        public List<string> oneShots = new List<string>();

        // The last clip given to PlayClipAtPoint.
        public static AudioClip lastClipAtPoint;

        public bool isPlaying { get { return playing && clip != null && enabled && gameObject.activeInHierarchy; } }

        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            oneShots.Add(clip.name);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
        {
            lastClipAtPoint = clip;
        }

        public override string Describe()
        {
            if (clip == null) return null;
            return "audio " + clip.name + (isPlaying ? (AudioListener.pause ? " paused" : " playing") : "");
        }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause;
        public static float volume = 1;
    }
}
