/*
 * Sets up a spinning lollipop trap: on creation it takes a random Y angle and mesh, clears old
 * tweens, then turns 360 degrees about Y every 3 seconds without end.
 */
using UnityEngine;
using Telretor.Entities;
using Telretor.Application.Managers;
using DG.Tweening;
using System;

namespace Telretor.Application.Entities
{
    public class LollipopRotator : Trap, IPoolable
    {
        /// <summary>
        /// This class handles the Lollipop animation for the trap
        /// 
        /// Method : A
        /// 
        /// </summary>

        [SerializeField] private MeshFilter filter;
        [SerializeField] private Mesh[] meshes;


        #region STATES

        protected override void OnCreate()
        {
            base.OnCreate();
            SetRotationY(UnityEngine.Random.Range(0, 360));
            filter.mesh = meshes[UnityEngine.Random.Range(0, meshes.Length)];
            StopTweens();
            // Incremental loops add another 360 each cycle instead of snapping back, and linear
            // ease keeps the speed even.
            Sequence(RotateBy(3f, 0, 360, 0).SetEase(Ease.Linear), Loops(LoopType.Incremental));
        }

        #endregion
    }
}
