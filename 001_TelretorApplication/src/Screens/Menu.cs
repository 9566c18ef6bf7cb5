/*
 * Drives the main menu, shown by the Menu event and hidden by Game or Tutorial. On each showing it
 * fills in the level counter after 0.1 s, starts the gift, and pulses the store button while store
 * items are ready. Most buttons hide the menu and change state only in the hide callback. The
 * leaderboard button opens without hiding.
 */
using UnityEngine;
using Telretor;
using Telretor.Entities;
using Telretor.Application.Entities;
using Telretor.Application.Managers;
using Telretor.Platform;

namespace Telretor.Application.Screens
{
	public class Menu : Screen
	{
		public Menu ()
		{
		}

		public Node storeButton;
		public Text levelsText;
		public Text GiftTime;
		public Gift gift;

		public override void Subscribe ()
		{
			Events.Menu += OnMenu;
			Events.Tutorial += OnTutorial;
			Events.Game += OnGame;
		}

	

		public override void Unsubscribe ()
		{
		}

		protected override void OnStartShowing ()
		{
			base.OnStartShowing ();
			Sequence (
				Delay (0.10f),
				Finish (() => {
					// Filled 0.1 s after showing starts, not at once.
					levelsText.SetData (CounterManager.values.level);
				})
			);

			gift.StartGift ();

			// Same pulse as on the game-over screen: after 1 s, two pulses to 1.1 and back to 1,
			// each followed by OnStoreButtonScale.
			if (Store.readyItems.Count > 0) {
				storeButton.Sequence (
					storeButton.Delay (1f),
					storeButton.Scale (0.07f, 1.1f),
					storeButton.Scale (0.05f, 1f),
					storeButton.Finish (() => {
						Events.OnStoreButtonScale ();
					}),
					storeButton.Scale (0.07f, 1.1f),
					storeButton.Scale (0.05f, 1f),
					storeButton.Finish (() => {
						Events.OnStoreButtonScale ();
					}),
					storeButton.Loops ()
				);
			}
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

		protected virtual void OnMenu (int parameter)
		{
			Show ();
		}

		protected virtual void OnGame (int parameter)
		{
			Hide ();
		}

		protected virtual void OnTutorial (int parameter)
		{
			Hide ();
		}

		public virtual void OnGiftButtonClicked ()
		{
			// Same branch as on the game-over screen: hide then open the gift, or signal lacking
			// currency and shake by a net 0.
			if (GiftManager.gift) {
				Hide (() => {
					gift.OnGiftButtonClicked ();
				});
			} else {
				Events.OnCurrencyLacked ();
				gift.Sequence (
					gift.MoveBy (0.05f, 30f),
					gift.MoveBy (0.07f, -40f),
					gift.MoveBy (0.03f, 20f),
					gift.MoveBy (0.02f, -10)
				);
			}
		}

		public virtual void OnSettingsClick ()
		{
			Hide (() => {
				StatesManager.ChangeState (StatesManager.State.SETTINGS);

			});
		}

		public virtual void OnStoreClick ()
		{
			Hide (() => {
				StatesManager.ChangeState (StatesManager.State.STORE);
			});
		}


		public virtual void OnLeaderClick ()
		{

			// The only handler here that leaves the menu shown.
			Services.ShowLeaderboards ();
		}

		public virtual void OnMissionClick ()
		{
			Hide (() => {
				StatesManager.ChangeState (StatesManager.State.MISSION);
			});
		
		}

		public virtual void OnStartClick ()
		{
			Hide (() => {
				// Start leads to the TUTORIAL state, not straight to GAME.
				StatesManager.ChangeState (StatesManager.State.TUTORIAL);
			});


		}
	}
}
