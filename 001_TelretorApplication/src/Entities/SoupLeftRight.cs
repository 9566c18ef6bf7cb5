/*
 * Runs a sliding soup obstacle: OnCreate clears old tweens, picks a random mesh and color, refits
 * the BoxCollider and turns it to a random Y angle. A later SetPoint call slides it back and forth
 * between targetX and -targetX, flipping currentDirection at each end.
 */
using UnityEngine;
using Telretor.Entities;
using Telretor.Application.Managers;
using DG.Tweening;

namespace Telretor.Application.Entities
{
    public class SoupLeftRight : MovingTrap, IPoolable
    {
        /// <summary>
        /// This class handles the Soup slide animation for the obstacle
        /// 
        /// Method : A
        /// 
        /// </summary>

        private float leftX, rightX;
        [SerializeField] private MeshFilter filter;
        [SerializeField] private Mesh[] meshes;
        [SerializeField] private Color[] colors;


        #region STATES

        protected override void OnCreate()
        {
            base.OnCreate();
            StopTweens();
            filter.mesh = meshes[UnityEngine.Random.Range(0, meshes.Length)];
            BoxCollider bc = GetComponent<BoxCollider>();
            if (bc != null)
            { Destroy(bc); }
            // Added after the mesh swap so the fresh BoxCollider sizes itself to the new mesh
            // rather than the previous one.
            gameObject.AddComponent<BoxCollider>();
            SetRotationY(Math.Random(0f, 360f));
            GetComponent<Vertex>().SetColor(colors[UnityEngine.Random.Range(0, colors.Length)]);
        }

        #endregion

        #region SOUP_CTRL
        /// <summary>
        /// Use this method to slide soup
        /// </summary>
        public void SetPoint(float targetX)
        {
            // RANDOM DURATION 
            var duration = Math.Random(SettingsManager.pattern.minCarTime, SettingsManager.pattern.maxCarTime);

            // Positive targetX starts RIGHT; zero or negative starts LEFT.
            if (targetX > 0)
            { currentDirection = Direction.RIGHT; }
            else
            { currentDirection = Direction.LEFT; }

            // Both legs use one random duration from minCarTime..maxCarTime and the Y and Z read
            // at call time. For example, targetX -3 starts LEFT, flips to RIGHT at -3 and to LEFT
            // again at 3.
            Sequence(Move(duration, targetX, GetPositionY(), GetPositionZ()).SetEase(Ease.InSine),
            Finish(() => ChangeDirection()),
            Move(duration, -targetX, GetPositionY(), GetPositionZ()).SetEase(Ease.InSine),
            Finish(() => ChangeDirection()),
             Loops(LoopType.Restart));
        }

        /// <summary>
        /// Set direction to components
        /// </summary>
        private void ChangeDirection()
        {
            if(currentDirection == Direction.RIGHT)
            { currentDirection = Direction.LEFT; }
            else
            { currentDirection = Direction.RIGHT; }
        }
        #endregion
    }

}
