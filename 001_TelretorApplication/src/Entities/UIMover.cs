/*
 * Tweener that slides, fades or scales a UI element in and out. Awake records the element's
 * current anchored position as the on-screen target and, for the chosen direction, derives an
 * off-screen start, an overshoot point and a settle point, or stores the starting fade or scale.
 * ShowButton starts from off-screen, zero fade or zero scale and tweens back to those values;
 * HideButton plays the reverse.
 */
using DG.Tweening;
using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class UIMover : Tweener
    {
        /// <summary>
        /// Side the element enters from and leaves to; NONE fades and SCALE scales instead of
        /// moving.
        /// </summary>
        public DIRECTION direction;
        /// <summary>
        /// Seconds waited before every show tween and before scale and slide hides; a NONE hide
        /// starts at once.
        /// </summary>
        public float delay;
        /// <summary>
        /// Overshoot distance: a slide passes the target by this much, swings back past it by half
        /// (integer division, 61 gives 30) and then settles.
        /// </summary>
        public int extraMoveCount = 60;
        /// <summary>
        /// When false, ShowButton re-runs Awake so that positions are measured at show time, not
        /// once at startup; an element that HideButton hid keeps what was measured before.
        /// </summary>
        public bool auto = true;
        bool hidden;
        float startFade;
        float startScale;
        Vector3 inScreenPosition;
        Vector3 outScreenPosition;
        Vector3 extraMove;
        Vector3 extraMove2;

        protected virtual void Awake()
        {
            inScreenPosition = (Vector3)gameObject.GetComponent<RectTransform>().anchoredPosition;
            switch (direction)
            {
                case DIRECTION.NONE:
                    startFade = GetFade();
                    break;
                case DIRECTION.DOWN:
                    // Off-screen point: half the screen height plus the scaled element height
                    // below the target; a 1920-pixel-tall screen and a 200-high element at scale 1
                    // give 1160 below.
                    outScreenPosition = new Vector3(inScreenPosition.x, inScreenPosition.y - Screen.height / 2 - GetComponent<RectTransform>().sizeDelta.y * transform.localScale.y, inScreenPosition.z);
                    // Entering from below, the element overshoots upward by extraMoveCount and
                    // then dips half that below the target; 60 gives +60 then -30.
                    extraMove = new Vector3(inScreenPosition.x, inScreenPosition.y + extraMoveCount, inScreenPosition.z);
                    extraMove2 = new Vector3(inScreenPosition.x, inScreenPosition.y - extraMoveCount / 2, inScreenPosition.z);
                    break;
                case DIRECTION.LEFT:
                    outScreenPosition = new Vector3(inScreenPosition.x - Screen.width / 2 - GetComponent<RectTransform>().sizeDelta.x * transform.localScale.x, inScreenPosition.y, inScreenPosition.z);
                    extraMove = new Vector3(inScreenPosition.x + extraMoveCount, inScreenPosition.y, inScreenPosition.z);
                    extraMove2 = new Vector3(inScreenPosition.x - extraMoveCount / 2, inScreenPosition.y, inScreenPosition.z);
                    break;
                case DIRECTION.RIGHT:
                    outScreenPosition = new Vector3(inScreenPosition.x + Screen.width / 2 + GetComponent<RectTransform>().sizeDelta.x * transform.localScale.x, inScreenPosition.y, inScreenPosition.z);
                    extraMove = new Vector3(inScreenPosition.x - extraMoveCount, inScreenPosition.y, inScreenPosition.z);
                    extraMove2 = new Vector3(inScreenPosition.x + extraMoveCount / 2, inScreenPosition.y, inScreenPosition.z);
                    break;
                case DIRECTION.UP:
                    outScreenPosition = new Vector3(inScreenPosition.x, inScreenPosition.y + Screen.height / 2 + GetComponent<RectTransform>().sizeDelta.y * transform.localScale.y, inScreenPosition.z);
                    extraMove = new Vector3(inScreenPosition.x, inScreenPosition.y - extraMoveCount, inScreenPosition.z);
                    extraMove2 = new Vector3(inScreenPosition.x, inScreenPosition.y + extraMoveCount / 2, inScreenPosition.z);
                    break;
                case DIRECTION.SCALE:
                    startScale = GetScale();
                    break;
            }
        }
        /// <summary>
        /// Puts the element in its hidden state and tweens it in after delay: a 0.2 s fade from 0,
        /// a 0.2 s OutBack scale from 0, or a 0.5 s slide from off-screen through the overshoot and
        /// settle points to the target.
        /// </summary>
        public void ShowButton()
        {
            // Re-measures positions, which overwrites the cached in-screen target with wherever
            // the element is now; a hidden element would give its hidden state.
            if (!auto && !hidden)
                Awake();
            // Cleared only after the check above, so that check sees whether HideButton hid the
            // element.
            hidden = false;

            if (direction == DIRECTION.NONE)
            {
                SetFade(0);
                Sequence(Delay(delay), Fade(.2f, startFade));
            }
            else if (direction == DIRECTION.SCALE)
            {
                SetScale(0);
                Sequence(Delay(delay), Scale(.2f, startScale).SetEase(Ease.OutBack));
            }
            else
            {
                gameObject.GetComponent<RectTransform>().anchoredPosition = outScreenPosition;
                Sequence(Delay(delay), Move(.25f, extraMove.x, extraMove.y, extraMove.z).SetEase(Ease.InOutCubic), Move(.15f, extraMove2.x, extraMove2.y, extraMove2.z).SetEase(Ease.InOutCubic), Move(.1f, inScreenPosition.x, inScreenPosition.y, inScreenPosition.z)).SetEase(Ease.InOutCubic);
            }
        }
        /// <summary>
        /// Tweens the element out: a 0.3 s fade to 0, a 0.1 s scale to 0 after delay, or a snap to
        /// the target, a 0.05 s move to the overshoot point and a 0.25 s slide off-screen.
        /// </summary>
        public void HideButton()
        {
            hidden = true;
            if (direction == DIRECTION.NONE)
                Sequence(Fade(.3f, 0));

            else if (direction == DIRECTION.SCALE)
                Sequence(Delay(delay), Scale(.1f, 0).SetEase(Ease.InSine));
            else
            {
                gameObject.GetComponent<RectTransform>().anchoredPosition = inScreenPosition;

                // The overshoot point lies away from the exit side, so the element makes a short
                // wind-up before leaving.
                Sequence(Delay(delay), Move(.05f, extraMove.x, extraMove.y, extraMove.z), Move(.25f, outScreenPosition.x, outScreenPosition.y, outScreenPosition.z));
            }
        }
        public enum DIRECTION
        {
            NONE,
            LEFT,
            RIGHT,
            UP,
            DOWN,
            SCALE
        }
    }
}
