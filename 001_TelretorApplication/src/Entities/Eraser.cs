/*
 * Pooled entity that owns a trail renderer, looked up once and cleared on each creation so a
 * reused instance starts without an old trail. EnableTrail turns the trail on and clears it;
 * ClearTrailPart keeps only the trail points lying less than 15 units behind the entity along Z.
 */
using System.Collections.Generic;
using UnityEngine;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    public class Eraser : Entity, IPoolable
    {
        private TrailRenderer trail;

        protected override void OnCreate()
        {
            base.OnCreate();
            if (trail == null)
            {
                trail = GetComponent<TrailRenderer>();
            }

            trail.Clear();
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public void EnableTrail()
        {
            trail.enabled = true;
            trail.Clear();
        }
        void ClearTrailPart()
        {
            Vector3[] positions = new Vector3[trail.positionCount];
            trail.GetPositions(positions);
            // Points with z at or below this bound are dropped: with the entity at z 100, a point
            // at 85 goes and one at 85.5 stays.
            float minZ = transform.position.z - 15;
            List<Vector3> keptPositions = new List<Vector3>();
            foreach (var item in positions)
            {
                if (item.z > minZ)
                    keptPositions.Add(item);
            }
            trail.SetPositions(keptPositions.ToArray());
        }
    }
}
