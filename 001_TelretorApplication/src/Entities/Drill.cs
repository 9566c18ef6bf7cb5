/*
 * Pooled trap that loops a reverse turn about Y every 0.3 s while yoyoing 5 units down and back,
 * each leg lasting 2, 3 or 4 seconds.
 */
using DG.Tweening;
using UnityEngine;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    public class Drill : Trap, IPoolable
    {
        protected override void OnCreate()
        {
            base.OnCreate();
            StopTweens(false);
            Sequence(RotateBy(.3f, 0, -360, 0), Loops());
            Sequence(MoveBy(Random.Range(2, 5), 0, -5, 0), Loops(LoopType.Yoyo));
        }
    }
}
