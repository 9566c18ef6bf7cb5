/*
 * Pooled trap that takes a random whole-degree Y angle, 0 to 359, on each creation.
 */
using UnityEngine;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    public class CremeGlass : Trap, IPoolable
    {
        protected override void OnCreate()
        {
            base.OnCreate();
            SetRotationY(Random.Range(0, 360));
        }
    }
}
