/*
 * Holds music settings in an asset created from the Telretor/Application/MusicSettings menu:
 * fade-in and fade-out times with their curves, plus audio references for the menu, finish and
 * revive tracks and a list of game tracks.
 */
namespace Telretor.Application.Settings
{
    using Telretor.Audio;

    using UnityEngine;

    [CreateAssetMenu(menuName = "Telretor/Application/MusicSettings")]
    public class MusicSettings : ScriptableObject
    {
        [Header("Settings")]
        public float timeIn;
        public float timeOut;
        public AnimationCurve CurveIn, CurveOut;

        [Header("References")]
        public Reference menu;
        public Reference finish;
        public Reference revive;
        public Reference[] game;
    }
}
