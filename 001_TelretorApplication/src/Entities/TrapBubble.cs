/*
 * Sets up a bubble trap on each creation: re-enables its renderer and collider, picks a color
 * unlike the last bubble's, and sometimes starts a pulsing scale loop.
 */
using UnityEngine;
using Telretor.Entities;
using Telretor.Application.Managers;
using DG.Tweening;

namespace Telretor.Application.Entities
{
    public class TrapBubble : Trap, IPoolable
    {
        /// <summary>
        /// This class handles the trap Bubble color and scale variant and animation 
        /// 
        /// Method : A
        /// 
        /// </summary>

        [SerializeField] private Color32[] colors;
        [SerializeField] private MeshRenderer renderer;
        [SerializeField] private SphereCollider sphereCol;
        Color32 currentColor;
        /// <summary>
        /// Static, so every bubble shares it; it keeps the color handed out last so the next bubble
        /// can avoid it.
        /// </summary>
        private static Color lastColor;

        #region STATES

        protected override void OnCreate() 
        {
            base.OnCreate();
            renderer.enabled = true;
            sphereCol.enabled = true;

            currentColor = colors[UnityEngine.Random.Range(0, colors.Length)];
            // Rerolls until the pick differs from lastColor; the length check stops an endless
            // loop when only one color exists.
            while (colors.Length > 1 && lastColor == currentColor)
            { currentColor = colors[UnityEngine.Random.Range(0, colors.Length)]; }
            lastColor = currentColor;
            GetComponent<Vertex>().SetColor(currentColor);
            if (Math.Probably(50))
            {
                Animate(SettingsManager.pattern.bubleMinScale, SettingsManager.pattern.bubleMaxScale);
            }

        }
        #endregion

        #region BUBBLE_LOGIC

        public void Animate(float minScale, float maxScale)
        {
            float minDuration = 0.5f;
            float maxDuration = 2;
            float duration = Math.Random(minDuration, maxDuration);

            SetScaleX(minScale);
            SetScaleY(minScale);
            SetScaleZ(minScale);
            // Starts at minScale on every axis, grows to maxScale and shrinks back, with both
            // halves taking the same duration (for example 1.2 up and 1.2 down), then repeats.
            Sequence(Scale(duration, maxScale), Scale(duration, minScale), Loops());
        }

        public void PopBubble()
        {

        }

        #endregion
    }
}
