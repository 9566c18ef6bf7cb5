/*
 * Pooled boost pad. On creation it restores the square to scale 4 and full opacity, re-enables its
 * trigger, colors every boost node idle and starts a repeating pattern that lights the nodes one
 * after another. When a collider carrying a Marker enters, it disables the trigger, stops its
 * tweens, grows and fades out the square and colors every node active.
 */
using DG.Tweening;
using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class Boost : Entity, IPoolable
    {
        public Node[] boosts;
        public Node square;
        public Color startColor;
        public Color idleColor;
        public Color activeColor;

        protected override void OnCreate()
        {
            base.OnCreate();

            square.SetScale(4);
            square.SetFade(1);
            GetComponent<BoxCollider>().enabled = true;
            for (int i = 0; i < boosts.Length; i++)
                boosts[i].GetComponent<Vertex>().SetColor(idleColor);

            Sequence(Delay(.8f, () =>
            {
                for (int i = 0; i < boosts.Length; i++)
                {
                    // Per-iteration copy for the closures; the shared loop variable would read
                    // boosts.Length by the time they run.
                    int i2 = i;
                    // Node i goes idle after 0.2·i s and takes the start color 0.2 s later, so
                    // with three nodes the start colors land 0.2, 0.4 and 0.6 s after the 0.8 s
                    // delay.
                    Sequence(Delay(.2f * i, () => { boosts[i2].GetComponent<Vertex>().SetColor(idleColor); }),
                        Delay(.2f, () => { boosts[i2].GetComponent<Vertex>().SetColor(startColor); }));
                }
            }), Loops());
        }
        void OnTriggerEnter(Collider other)
        {
            if (other.GetComponent<Marker>() != null)
            {
                GetComponent<BoxCollider>().enabled = false;
                StopTweens(false);
                square.Sequence(square.Scale(.4f, 6f, 6f, 6f).SetEase(Ease.OutCubic));
                square.Sequence(square.Fade(.4f, 0).SetEase(Ease.OutCubic));
                for (int i = 0; i < boosts.Length; i++)
                {
                    boosts[i].GetComponent<Vertex>().SetColor(activeColor);
                }
            }
        }
    }
}
