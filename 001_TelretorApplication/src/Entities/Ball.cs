/*
 * Pooled trap that, on each creation, spins about Y at one turn per second with linear easing,
 * repeated by Loops.
 */
using DG.Tweening;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    public class Ball : Trap, IPoolable
    {
        protected override void OnCreate()
        {
            base.OnCreate();
            Sequence(RotateBy(1, 0, 360, 0).SetEase(Ease.Linear), Loops());
        }
    }
}
