/*
 * Base for the application's screens: it centres the screen on x and y at Awake, keeping z, and
 * moves its UIMover children in and out with the show and hide phases. The movers are gathered
 * once at Awake, including inactive ones, so every show and hide drives that same set.
 */
using Telretor.Application.Entities;
using Telretor.Entities;
using Telretor.Screens;
using UnityEngine;

namespace Telretor.Application.Screens
{
    public class Screen : Telretor.Screens.Screen
    {
        UIMover[] UIElements;

        public Screen() : base() { }

        protected override void Awake()
        {
            base.Awake();

            gameObject.transform.position = new Vector3(0, 0, gameObject.transform.position.z);
            UIElements = gameObject.GetComponentsInChildren<UIMover>(true);
        }

        protected override void OnStartShowing()
        {
            base.OnStartShowing();

            foreach (UIMover mover in UIElements)
                mover.ShowButton();
        }

        protected override void OnFinishShowing()
        {
            base.OnFinishShowing();
        }

        protected override void OnStartHiding()
        {
            base.OnStartHiding();

            foreach (UIMover mover in UIElements)
                mover.HideButton();
        }

        protected override void OnFinishHiding()
        {
            base.OnFinishHiding();
        }
    }
}
