/*
 * Pooled decoration that, on creation, gives each light a random color and a random Y tilt, then
 * runs two loops per light: a recolor after a delay drawn once per light from 0.5 to 1.5 s, and a
 * swing about X.
 */
using DG.Tweening;
using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class WinterLights : Element, IPoolable
    {
        public Node[] lights;
        public Color[] colors;

        protected override void OnCreate()
        {
            base.OnCreate();

            for (int i = 0; i < lights.Length; i++)
            {
                lights[i].GetComponent<Vertex>().SetColor(colors.Random());
                lights[i].SetRotationY(Math.Random(-30, 30));
                int i2 = i;
                // i2 keeps each delayed callback on its own light rather than the shared loop
                // variable.
                lights[i2].Sequence(
                    lights[i2].Delay(Math.Random(.5f, 1.5f), () =>
                    {
                        lights[i2].GetComponent<Vertex>().SetColor(colors.Random());
                    }),
                    lights[i2].Loops()
                    );

                // Even lights start at -30 degrees about X and odd ones at +30, so neighbours
                // swing in opposite phase.
                int k = i;
                k %= 2;
                int direction = 0;
                if (k == 0)
                {
                    lights[i2].SetRotationX(-30);
                    direction = 1;
                }
                else
                {
                    lights[i2].SetRotationX(30);
                    direction = -1;
                }
                // Each cycle is two 0.4 s sine-eased rotations, to 30 times direction and then to
                // its negative, repeated by Loops(-1, Yoyo).
                lights[i2].Sequence(
                    lights[i2].Rotate(.4f, 30 * direction, 0, 0).SetEase(DG.Tweening.Ease.InOutSine),
                    lights[i2].Rotate(.4f, -30 * direction, 0, 0).SetEase(DG.Tweening.Ease.InOutSine),
                    lights[i2].Loops(-1, DG.Tweening.LoopType.Yoyo)
                    );
            }
        }
    }
}
