/*
 * Turns horizontal pointer drags into the x position of MarkerManager.Instance.joints. A press
 * stores the drag start, and each move sets the joints' x from the drag distance. Update lets
 * `shift` creep after the joints whenever they drift more than 1 unit past it in the last drag's
 * direction. Reset and Tutorial events end any drag and re-anchor `shift`. The subscriptions made
 * in Awake are removed in OnDestroy.
 */
using UnityEngine;
using DG.Tweening;
using Telretor.Entities;
using UnityEngine.Events;
using System;
using Telretor.Application.Managers;
using Telretor.Application.Screens;

namespace Telretor.Application.Entities
{
    public class Control : Entity
    {
        [Range(3,20)]
        public float speed = 10;

        float Y_POS = 0.0f;

        protected float start;
        protected float finish;

        float startPoint;
        float endPoint;

        bool isMoving;
        bool firstStep = true;

        public float shift;
        public float mouseX;
        public float ballStartPos;

        public float border;

        protected override void Awake()
        {
            base.Awake();

            // Stored in a static field, so the last Control to wake is the one ControlManager
            // holds.
            ControlManager.control = this;

            Events.Reset += OnReset;
            Events.Tutorial += OnTutorial;
        }

        protected override void OnCreate()
        {
            base.OnCreate();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            Events.Reset -= OnReset;
            Events.Tutorial -= OnTutorial;
        }

        public virtual void OnPointerDown()
        {
            switch (StatesManager.currentState)
            {
                case StatesManager.State.GAME:
                case StatesManager.State.TUTORIAL:
                    {
                        startPoint = Input.mousePosition.x;
                        // Stored relative to shift, so any change to shift during the drag carries
                        // into the target computed in OnPointerMove.
                        ballStartPos = MarkerManager.Instance.joints.transform.position.x - shift;
                        isMoving = true;

                        break;
                    }
            }

            // This runs in every state, not only GAME and TUTORIAL; firstStep is cleared 0.4 s
            // after the press.
            Sequence(Delay(0.4f), Finish(() => firstStep = false));
        }

        public virtual void OnPointerUp()
        {
            // In TUTORIAL the drag is not ended here, so isMoving stays true after release.
            if (StatesManager.currentState == StatesManager.State.GAME)
            {
                isMoving = false;
            }
        }

        public virtual void OnPointerMove()
        {
            // Width over height times 8; for example, 1920x1080 gives about 14.2 units either side
            // of shift.
            border = (float)UnityEngine.Screen.width / UnityEngine.Screen.height * 8;

            if (StatesManager.currentState == StatesManager.State.GAME && isMoving)
            {
                endPoint = Input.mousePosition.x;

                // The drag is measured in half-screen widths times 5. For example, a 480 px drag
                // on a 1920 px screen gives 480 / 960 * 5 = 2.5 units.
                mouseX = (endPoint - startPoint) / (UnityEngine.Screen.width / 2);
                mouseX *= 5;

                // The target x is clamped to shift ± border, moved only halfway from the current
                // x, then held within -7..7. For example, joints at 0, shift 0 and a drag of 2.5
                // give 1.25 this move. The y is then forced to Y_POS.
                Vector3 newPosition = new Vector3(Mathf.Clamp(Mathf.Lerp(MarkerManager.Instance.joints.transform.position.x, Mathf.Clamp(ballStartPos + mouseX + shift, shift - border, shift + border), 0.5f), -7, 7), MarkerManager.Instance.joints.transform.position.y, MarkerManager.Instance.joints.transform.position.z);
                newPosition.y = Y_POS;
                if(MarkerManager.Instance.state == MarkerManager.State.MOVING)
                    MarkerManager.Instance.joints.transform.position = newPosition;
            }
        }

        public float GetShift()
        {
            return shift;
        }

        protected virtual void OnReset()
        {
            isMoving = false;
            firstStep = true;
            if (MarkerManager.Instance.marker != null)
            {
                // Coming back from PAUSE keeps the current shift; otherwise shift re-centres on
                // the joints' x.
                if(StatesManager.previousState != StatesManager.State.PAUSE)
                    shift = MarkerManager.Instance.joints.transform.position.x;
            }
            else
                shift = 0;
        }

        protected virtual void OnTutorial(int parameter)
        {
            OnReset();
        }

        public override void SetParent(Node parent, bool worldPositionStays = false)
        {
            base.SetParent(parent, worldPositionStays);

            // Every reparent puts this control back as its parent's first child.
            this.transform.SetSiblingIndex(0);
        }

        protected override void Update()
        {
            base.Update();

            // The inspector value of speed is overwritten every frame from the settings.
            speed = SettingsManager.application.markerSpeed * 0.9f;

            if (StatesManager.currentState == StatesManager.State.TUTORIAL || StatesManager.currentState == StatesManager.State.GAME)
            {
                if (MarkerManager.Instance.marker != null)
                {
                    // endPoint and startPoint keep the last drag's values after release, so shift
                    // follows only in that drag's direction. For example, with markerSpeed 10
                    // (speed 9), joints at 3, shift 0 and dt 0.016: shift grows by 2 * 0.016 * 9 *
                    // 0.55 ≈ 0.16.
                    if (MarkerManager.Instance.joints.transform.position.x > shift + 1 && endPoint - startPoint > 0)
                    {
                        shift += (MarkerManager.Instance.joints.transform.position.x - (shift + 1)) * Time.deltaTime * speed * 0.55f;
                    }
                    else if (MarkerManager.Instance.joints.transform.position.x < shift - 1 && endPoint - startPoint < 0)
                    {
                        shift += (MarkerManager.Instance.joints.transform.position.x - (shift - 1)) * Time.deltaTime * speed * 0.55f;
                    }
                }
            }
        }
    }
}
