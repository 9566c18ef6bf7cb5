/*
 * Fades a background and scales a decoration in and out in response to loading events. Showing
 * passes the caller's action straight to Show. Hiding starts the hide animation and runs the
 * action on its own 0.3 s timer.
 */
using UnityEngine;
using Telretor;
using Telretor.Entities;

namespace Telretor.Application.Screens
{
	public class Loading : Screen
	{
		public Loading ()
		{
		}

		#region Events

		[Header ("Loading references")]
		public Node background;
		public Node decoration;

		public override void Subscribe ()
		{
			Telretor.Events.LoadingShowed += OnShowLoading;
			Telretor.Events.LoadingHidden += OnHideLoading;
		}

		public override void Unsubscribe ()
		{
		}

		protected virtual void OnShowLoading (System.Action action)
		{
			Show (action);
		}

		protected virtual void OnHideLoading (System.Action action)
		{
			Hide ();
			// The action runs 0.3 s after hiding starts. The decoration shrinks from 0.30 to 0.40
			// s and the background fades from 0.40 to 0.50 s, so the action fires while the loader
			// is still fully visible.
			Sequence (
				Delay (0.3f),
				Finish (() => {
					action ();
				})
			);
		}
		#endregion

		#region Override

		protected override void OnStartShowing ()
		{
			base.OnStartShowing ();

			// The background fades from 0 to 1 over 0.2 s. The decoration grows from 0 to 0.8 over
			// 0.10 s after a 0.10 s delay, so both finish at 0.2 s.
			background.SetFade (0f);
			background.Sequence (
				background.Fade (0.2f, 1f)
			);

			decoration.SetScale (0f);
			decoration.Sequence (
				decoration.Delay (0.10f),

				decoration.Scale (0.10f, 0.8f)
			);
		}

		protected override void OnFinishShowing ()
		{
			base.OnFinishShowing ();
		}

		protected override void OnStartHiding ()
		{
			base.OnStartHiding ();

			decoration.Sequence (
				decoration.Delay (0.30f),
				decoration.Scale (0.10f, 0f)
			);
			background.Sequence (
				background.Delay (0.40f),
				background.Fade (0.10f, 0f)
			);
		}

		protected override void OnFinishHiding ()
		{
			base.OnFinishHiding ();
		}

		#endregion
	}
}
