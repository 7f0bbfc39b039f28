// Stand-in for the Unity engine: AudioSource and AudioClip. Nothing is heard; a source records what it was asked to play.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Host side: a silent clip of no length (AudioClip.Create gives one a length).</summary>
        public AudioClip() { }

        /// <summary>Seconds the clip lasts.</summary>
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float spatialBlend;

        /// <summary>Host side: every clip this source started, by Play or PlayOneShot, in order.</summary>
        [NonSerialized] public List<AudioClip> played = new List<AudioClip>();

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            if (clip != null) played.Add(clip);
        }

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null) played.Add(clip);
        }

        /// <summary>Plays the clip from a new object at the position that removes itself when the clip has ended.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            if (clip == null) return;
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.spatialBlend = 1f;
            source.Play();
            Destroy(go, clip.length);
        }
    }
}
