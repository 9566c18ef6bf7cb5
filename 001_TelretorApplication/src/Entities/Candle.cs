/*
 * Pooled trap that picks a random mesh on creation and, when Math.Probably(30) succeeds, shows a
 * flame particle placed at a height matching that mesh.
 */
using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class Candle : Trap, IPoolable
    {
        [SerializeField] Node particles;
        [SerializeField] MeshFilter filter;
        [SerializeField] Mesh[] meshes;
        float topParticleY = 5.2f;
        float botParticleY = 3.45f;

        protected override void OnCreate()
        {
            base.OnCreate();
            var ind = Random.Range(0, meshes.Length);
            filter.mesh = meshes[ind];
            SetCandleFire(ind);
        }

        void SetCandleFire(int index)
        {
            if (Math.Probably(30))
            {
                particles.gameObject.SetActive(true);
                // Mesh 0 puts the flame at the lower height 3.45; every other mesh uses 5.2.
                if (index == 0)
                    particles.SetPositionY(botParticleY);
                else
                    particles.SetPositionY(topParticleY);
            }
            else
            {
                // Switched off explicitly so a reused candle that was lit before comes back unlit.
                particles.gameObject.SetActive(false);

            }
        }
    }
}
