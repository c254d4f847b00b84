// Stand-in for Unity's ParticleSystem: remembers whether it plays; no particles are made.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [System.NonSerialized] bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
