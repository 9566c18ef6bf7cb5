// Stand-in for UnityEngine's AudioSource, AudioClip and UnityEngine.Audio's AudioMixerGroup.
// Nothing is heard: a source keeps its settings and whether it plays; a clip keeps its length.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        private bool playing;
        private bool paused;
        private double startTime;

        [field: SerializeField]
        public AudioClip clip { get; set; }

        [field: SerializeField]
        public float volume { get; set; } = 1f;

        [field: SerializeField]
        public float pitch { get; set; } = 1f;

        [field: SerializeField]
        public bool loop { get; set; }

        [field: SerializeField]
        public bool playOnAwake { get; set; } = true;

        [field: SerializeField]
        public float spatialBlend { get; set; }

        [field: SerializeField]
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

        /// <summary>Playing and not paused, until the clip's length has passed (unless it loops).</summary>
        public bool isPlaying
        {
            get
            {
                if (!playing || paused)
                {
                    return false;
                }
                if (loop || clip == null)
                {
                    return true;
                }
                return (Time.unscaledExact - startTime) * System.Math.Abs(pitch) < clip.length;
            }
        }

        public void Play()
        {
            playing = true;
            paused = false;
            startTime = Time.unscaledExact;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause()
        {
            paused = true;
        }

        public void UnPause()
        {
            paused = false;
        }
    }

    public sealed class AudioClip : Object
    {
        /// <summary>The length in seconds (set by the Resources loader).</summary>
        public float length { get; internal set; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}
