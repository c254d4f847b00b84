// Stand-in for Unity's AudioClip and AudioSource: nothing is heard; each play is recorded and printed.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip()
        {
        }

        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool playOnAwake = true;

        // Every clip this source has played, in order.
        [System.NonSerialized] public List<AudioClip> played = new List<AudioClip>();

        [System.NonSerialized] bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        internal override void EngineAwake()
        {
            if (playOnAwake && clip != null)
            {
                Play();
            }
        }

        public void Play()
        {
            // Like Unity, a disabled source, one on an inactive object, or one without a clip plays nothing.
            if (clip == null || !CanPlay())
            {
                return;
            }
            playing = true;
            Record(clip);
        }

        public void Stop()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || !CanPlay())
            {
                return;
            }
            Record(clip);
        }

        bool CanPlay()
        {
            return enabled && gameObject.activeInHierarchy;
        }

        void Record(AudioClip sound)
        {
            played.Add(sound);
            Engine.Out("Sound: " + gameObject.name + " plays " + sound.name);
        }
    }
}
