/*
 * Presentation used for full screens. Each lifecycle hook runs the base behaviour first, so
 * content locking and the show or hide callback happen before the screen Events notification. When
 * showing or hiding finishes, it also reports the screen by its runtime type name unless
 * disableAnalyticsEvents is set.
 */
using Telretor.Presentations;

namespace Telretor.Screens
{
    public class Screen : Presentation
    {
        public Screen()
        {
        }

        protected override void OnStartShowing()
        {
            base.OnStartShowing();

            Events.OnScreenStartShowing(this);
        }

        protected override void OnStartHiding()
        {
            base.OnStartHiding();

            Events.OnScreenStartHiding(this);
        }

        protected override void OnFinishShowing()
        {
            base.OnFinishShowing();

            Events.OnScreenFinishShowing(this);

            if (!disableAnalyticsEvents)
            {
                Events.OnScreenShowed(GetType().Name);
            }
        }

        protected override void OnFinishHiding()
        {
            base.OnFinishHiding();

            Events.OnScreenFinishHiding(this);

            if (!disableAnalyticsEvents)
            {
                Events.OnScreenHidden(GetType().Name);
            }
        }
    }
}
