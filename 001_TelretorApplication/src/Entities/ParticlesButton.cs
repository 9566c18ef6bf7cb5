/*
 * Button whose RawImage texture scrolls vertically. Each frame it adds speed * deltaTime to the UV
 * y offset, so a speed of 0.5 moves one full texture height every 2 s. The image's z rotation is
 * set to particleAngle every frame, so inspector changes apply at once. Without an image it
 * behaves as a plain Button.
 */
using Telretor.Entities;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Telretor.Application.Entities
{
    public class ParticlesButton : Telretor.Entities.Button
    {
        [Header("Particles settings")]
        public RawImage image;

        [Range(-1.0f, 1.0f)]
        public float speed;

        [Range(-180, 180)]
        public float particleAngle;

        float yUVCoordinate;

        protected override void OnEnable()
        {
            base.OnEnable();
            
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            
        }

        protected override void Update()
        {
            base.Update();

            if (image != null)
            {
                image.transform.localEulerAngles = new Vector3(0, 0, particleAngle);
                yUVCoordinate += speed * Time.deltaTime;
                image.uvRect = new Rect(0, yUVCoordinate, 1, 1);
            }
        }
    }
}
