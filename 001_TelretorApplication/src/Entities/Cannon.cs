/*
 * Pooled cannon: creation resets the scale to 1 and stops both particle systems, and MakeShot
 * plays the left and right systems together.
 */
using Telretor.Application.Managers;
using Telretor.Entities;
using Telretor.Managers;
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class Cannon : Entity, IPoolable
    {
        [SerializeField] private ParticleSystem left;
        [SerializeField] private ParticleSystem right;

        public Cannon() { }

        protected override void OnCreate()
        {
            base.OnCreate();
            SetScale(1);
            left.Stop();
            right.Stop();
        }

        public void MakeShot()
        {
            left.Play();
            right.Play();
        }
    }
}
