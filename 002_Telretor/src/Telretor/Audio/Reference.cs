/*
 * Serializable bundle of playback options for one AudioClip plus its target mixer group; the Range
 * attributes bound only the Inspector sliders, so code can still assign values outside them.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace Telretor.Audio
{
    [System.Serializable]
    public struct Reference
    {
        public AudioClip clip;

        [Range(0, 1)] 
        public float volume;

        [Range(0, 5)] 
        public float pitch;
        
        [Range(0, 5)] 
        public float delay;

        public bool spatial;

        public bool randomPitch;

        [Range(0, 5)] 
        public float minRandomPitch;

        [Range(0, 5)] 
        public float maxRandomPitch;
        
        /// <summary>
        /// Mixer target.
        /// </summary>
        public AudioMixerGroup output;
    }
}
