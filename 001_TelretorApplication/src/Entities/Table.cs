/*
 * Pooled table: creation re-enables its box collider and chooses a winter or normal material and
 * mesh from the current location.
 */
using Telretor.Entities;
using UnityEngine;
using DG.Tweening;
using Telretor.Application.Managers;

namespace Telretor.Application.Entities
{
    public class Table : Entity, IPoolable
    {

        [SerializeField] private Material normalMateral;
        [SerializeField] private Material winterMaterial;
        [SerializeField] private MeshRenderer meshRenderer;
        [SerializeField] private MeshFilter filter;
        [SerializeField] private Mesh normalMesh;
        [SerializeField] private Mesh winterMesh;
        [SerializeField] private BoxCollider boxCollider;

        public Table() { }

        protected override void OnCreate()
        {
            base.OnCreate();
            // The collider is switched back on at every creation; EnableCollider does the same on
            // demand.
            boxCollider.enabled = true;
            // Same rule as the finish line: winter assets only in NEWYEAR outside bonus levels,
            // normal ones otherwise.
            if (PatternManager.currentLocation == PatternManager.Location.NEWYEAR && !PatternManager.isBonusLevel)
            {
                meshRenderer.material = winterMaterial;
                filter.mesh = winterMesh;
            }
            else
            {
                meshRenderer.material = normalMateral;
                filter.mesh = normalMesh;
            }
            
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
          
        }

        public void EnableCollider()
        {
            boxCollider.enabled = true;
        }

    }
}
