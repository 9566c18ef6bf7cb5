/*
 * Base for track pieces that remove themselves once left behind. It listens to GenerationUpdate
 * and, while a marker exists, destroys the element when its z falls more than
 * generationDistanceBackward behind the camera.
 */
using Telretor.Managers;
using UnityEngine;
using Telretor.Application.Managers;
using Telretor.Entities;
using Cysharp.Text;
using DG.Tweening;
using static Telretor.Application.Managers.SettingsManager;

namespace Telretor.Application.Entities
{
    public class Element : Entity
    {
        public Element() { }
        public override void Subscribe()
        {
            base.Subscribe();

            Events.GenerationUpdate += OnGenerationUpdate;
        }


        public override void Unsubscribe()
        {
            base.Unsubscribe();

            Events.GenerationUpdate -= OnGenerationUpdate;
        }

        void OnGenerationUpdate()
        {
            if (MarkerManager.Instance != null && MarkerManager.Instance.marker != null)
            {
                // Example: with the camera at z 100 and a distance of 30, anything below z 70 is
                // destroyed.
                if (transform.position.z < CameraManager.main.transform.position.z - SettingsManager.application.generationDistanceBackward)
                {
                    Destroy();
                }
            }   
        }

    }
}
