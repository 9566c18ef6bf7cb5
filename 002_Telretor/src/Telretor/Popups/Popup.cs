/*
 * Presentation used for popups. Each lifecycle hook runs the base behaviour first, so content
 * locking and the show or hide callback happen before the popup Events notification. When showing
 * or hiding finishes, it also reports the popup by its runtime type name unless
 * disableAnalyticsEvents is set.
 */
using Telretor.Presentations;

namespace Telretor.Popups
{
    public class Popup : Presentation
    {
        public Popup()
        {
        }

        protected override void OnStartShowing()
        {
            base.OnStartShowing();

            Events.OnPopupStartShowing(this);
        }

        protected override void OnStartHiding()
        {
            base.OnStartHiding();

            Events.OnPopupStartHiding(this);
        }

        protected override void OnFinishShowing()
        {
            base.OnFinishShowing();

            Events.OnPopupFinishShowing(this);

            if (!disableAnalyticsEvents)
            {
                Events.OnPopupShowed(GetType().Name);
            }
        }

        protected override void OnFinishHiding()
        {
            base.OnFinishHiding();

            Events.OnPopupFinishHiding(this);

            if (!disableAnalyticsEvents)
            {
                Events.OnPopupHidden(GetType().Name);
            }
        }
    }
}
