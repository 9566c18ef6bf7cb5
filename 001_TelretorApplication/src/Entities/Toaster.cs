/*
 * Runs a toaster trap that launches its toast and pushes both handle bars once. SetSide places it
 * at x = ±5.9 with a matching orientation. Update calls ActivateToaster when the marker comes
 * within 25 units behind it or the T key is pressed, and isActivated keeps the launch to one until
 * OnCreate or OnDestroy clears it.
 */
using UnityEngine;
using Telretor.Entities;
using Telretor.Application.Managers;
using DG.Tweening;

namespace Telretor.Application.Entities
{
    public class Toaster : Trap, IPoolable
    {
        /// <summary>
        /// This class handles the toaster animation for the trap
        /// 
        /// Method : A
        /// 
        /// </summary>

        [SerializeField] private Entities.Toast toast;
        [SerializeField] private Node handleBar;
        [SerializeField] private Node handleBar_2;
        private bool sideLeft;
        /// <summary>
        /// Start offsets that OnCreate restores, putting the toast and handle bars back in place on
        /// each reuse.
        /// </summary>
        private Vector3 toastVect = new Vector3(-0.694f, -1f, -1.39f);
        private Vector3 handleVect = new Vector3(-4.6f, -1f, 0f);
        private Vector3 handleVect_2 = new Vector3(4.6f, -1f, 0f);
        private bool isActivated;
        #region STATES

        protected override void OnCreate()
        {
            base.OnCreate();
            toast.SetPosition(toastVect);
            handleBar.SetPosition(handleVect);
            handleBar_2.SetPosition(handleVect_2);
            SetRotationZ(0);
            isActivated = false;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Stops the child tweens so a launch in progress does not carry into the next use.
            toast.StopTweens();
            handleBar.StopTweens();
            handleBar_2.StopTweens();
            isActivated = false;
        }

        #endregion

        #region TOASTER_LOGIC

        /// <summary>
        /// Method to set the toaster side
        /// </summary>
        /// <param name="left"></param>
        public void SetSide(bool left)
        {
            sideLeft = left;
            if (left)
            {
                SetPositionX(-5.9f); 
                transform.eulerAngles = new Vector3(-90, 0, -90);
            }
            else 
            { 
                SetPositionX(5.9f);
                transform.eulerAngles = new Vector3(-90, 0, 90);
            }
        }

        protected override void Update()
        {
            base.Update();
            if(Input.GetKeyDown(KeyCode.T))
            { ActivateToaster(); }

            if (isActivated)
            { return; }

            float markerZ = MarkerManager.Instance.marker.transform.position.z;
            // Only acts while the toaster is still ahead of the marker in z. For example, a marker
            // at 100 and a toaster at 120 give distance 20, so it launches; at 130 it waits.
            if (transform.position.z > markerZ)
            {
                float distance = transform.position.z - markerZ;
                if (distance < 25)
                {
                    ActivateToaster(); 
                }
            }
        }

        /// <summary>
        /// Method to play toaster
        /// </summary>
        public void ActivateToaster()
        {
            if (isActivated)
            { return; }

            if (sideLeft)
            {
                toast.Sequence(toast.MoveBy(0.15f, 0, UnityEngine.Random.Range(8, 10), -1));
                // Both sides run the same toast move over 0.15, with a y offset of 8 or 9 from the
                // integer Random.Range. Only the direction recorded on the toast differs: RIGHT
                // from the left side and LEFT from the right.
                toast.currentDirection = MovingTrap.Direction.RIGHT;
            }
            else
            {
                toast.Sequence(toast.MoveBy(0.15f, 0, UnityEngine.Random.Range(8, 10), -1));
                toast.currentDirection = MovingTrap.Direction.LEFT;
            }
            handleBar.Sequence(handleBar.MoveBy(0.15f, 0, 2.5, 0));
            handleBar_2.Sequence(handleBar_2.MoveBy(0.15f, 0, 2.5, 0));
            isActivated = true;
        }

        #endregion
    }
}
