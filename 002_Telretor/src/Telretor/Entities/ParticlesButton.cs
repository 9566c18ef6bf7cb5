/*
 * A button that makes a raw image look like moving particles. Each frame it rotates the image to
 * particleAngle degrees about z and moves the image's UV rect along y by speed per second.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Telretor.Entities
{
    public class ParticlesButton : Button
    {
        [Header("Particles settings")]
        public RawImage image;
        [Range(-1.0f, 1.0f)]
        public float speed;
        [Range(-180.0f, 180.0f)]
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

            image.transform.localEulerAngles = new Vector3(0, 0, particleAngle);
            // The offset adds up and never wraps: at speed 0.5, the rect's y is 1 after two
            // seconds and 2 after four.
            yUVCoordinate += speed * Time.deltaTime;
            image.uvRect = new Rect(0, yUVCoordinate, 1.0f, 1.0f);
        }
    }
}
