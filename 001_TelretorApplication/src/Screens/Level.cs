/*
 * Shows the level-number text while a level is active and hides it on most other state events. It
 * shows on GameOver and Finish, and on Game and Pause outside bonus levels. It hides on Reset,
 * Menu, Mission, Observe, Store, Tutorial, Settings, Gift, Reward and Complete.
 */
using UnityEngine;
using Telretor;
using Telretor.Entities;
using Telretor.Application.Managers;
using Telretor.Application;
using Telretor.Platform;

namespace Telretor.Application.Screens
{
	public class Level : Screen
	{
		public Level ()
		{
		}

		[Header ("Level references")]
		public Text text;

		public override void Subscribe ()
		{
			Events.Reset += OnReset;

			Events.Menu += OnMenu;
			Events.Game += OnGame;
			Events.Pause += OnPause;
			Events.Store += OnStore;
			Events.Tutorial += OnTutorial;
			Events.Settings += OnSettings;
			Events.GameOver += OnGameOver;
			Events.Finish += OnFinish;
			Events.Complete += OnComplete;
			Events.Gift += OnGift;
			Events.Reward += OnReward;
			Events.Observe += OnObserve;
			Events.Mission += OnMission;
		}

		public override void Unsubscribe ()
		{
		}

		#region Overriding

		protected override void OnStartShowing ()
		{
			base.OnStartShowing ();
		}

		protected override void OnFinishShowing ()
		{
			base.OnFinishShowing ();
		}

		protected override void OnStartHiding ()
		{
			base.OnStartHiding ();
		}

		protected override void OnFinishHiding ()
		{
			base.OnFinishHiding ();
		}

		#endregion


		#region Events

		protected virtual void OnReset ()
		{
			Hide ();
			if (!PatternManager.isBonusLevel) {
			}
		}

		protected virtual void OnMenu (int parameter)
		{
			Hide ();
		}

		protected virtual void OnMission (int parameter)
		{
			Hide ();
		}

		protected virtual void OnObserve (int parameter)
		{
			Hide ();
		}

		protected virtual void OnGame (int parameter)
		{
			// In a bonus level the screen is left as it was, neither shown nor updated.
			if (!PatternManager.isBonusLevel) {
				// The level number is set before Show, so it is current when the screen appears.
				text.SetData (CounterManager.values.level);
				Show ();
			}
		}

		protected virtual void OnStore (int parameter)
		{
			Hide ();
		}

		protected virtual void OnTutorial (int parameter)
		{
			Hide ();
		}

		protected virtual void OnSettings (int parameter)
		{
			Hide ();
		}

		protected virtual void OnGift (int parameter)
		{
			Hide ();
		}

		protected virtual void OnReward (int parameter)
		{
			Hide ();
		}

		void OnComplete (int parameter)
		{
			Hide ();
		}

		void OnGameOver (int parameter)
		{
			Show ();
		}

		void OnFinish (int parameter)
		{
			Show ();
		}

		void OnPause ()
		{
			// Pause does not show the screen during a bonus level, matching OnGame.
			if (!PatternManager.isBonusLevel) {
				Show ();
			}
		}
		#endregion
	}
}
