/*
 * Pooled finish line that, on creation, picks a winter or normal mesh and material, then starts a
 * looping tween that calls PatternManager.CheckTrapsNearFinish.
 */
using Telretor.Application.Managers;
using Telretor.Entities;
using Telretor.Managers;
using UnityEngine;

namespace Telretor.Application.Entities
{
	public class FinishLine : Entity, IPoolable
	{
        [SerializeField] private MeshFilter filter;
        [SerializeField] private Mesh normalMesh;
        [SerializeField] private Mesh winterMesh;
        [SerializeField] private MeshRenderer meshRenderer;
        [SerializeField] private Material normalMaterial;
        [SerializeField] private Material winterMaterial;
        
		public FinishLine() {}

        protected override void OnCreate()
        {
            base.OnCreate();

            // Winter assets apply only to the NEWYEAR location outside bonus levels; since both
            // branches assign, the look always follows the current location.
            if(PatternManager.currentLocation == PatternManager.Location.NEWYEAR && !PatternManager.isBonusLevel)
            {
                filter.mesh = winterMesh;
                meshRenderer.material = winterMaterial;
            }
            else
            {
                filter.mesh = normalMesh;
                meshRenderer.material = normalMaterial;
            }

            // Tweens are stopped before the loop starts; the sequence runs the check, waits 0.3
            // and repeats, so the check recurs at that interval.
            StopTweens();
            this.Sequence(
                this.Finish(() => PatternManager.CheckTrapsNearFinish()),
                this.Delay(0.3f),
                this.Loops());
        }
    }
}
