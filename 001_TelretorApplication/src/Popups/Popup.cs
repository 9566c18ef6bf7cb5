/*
 * Application-level popup whose show and hide hooks each only call the base popup's version, so it
 * behaves like Telretor.Popups.Popup.
 */
using UnityEngine;

using Telretor;

namespace Telretor.Application.Popups
{
	public class Popup : Telretor.Popups.Popup
	{
		public Popup(): base()
		{
		}

		protected override void OnStartShowing()
		{
			base.OnStartShowing();
		}

		protected override void OnFinishShowing()
		{
			base.OnFinishShowing();
		}

		protected override void OnStartHiding()
		{
			base.OnStartHiding();
		}

		protected override void OnFinishHiding()
		{
			base.OnFinishHiding();
		}
	}
}
