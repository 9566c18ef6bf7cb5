/*
 * Shows the game-over screen when the GameOver event fires. Each showing recreates the three
 * social buttons, keeps one chosen at random after 0.1 s, starts a repeating pulse of the social
 * images, fills in the player's position, and pulses the store button when store items are ready.
 * Most button handlers hide the screen first and act only in the hide callback. The chosen social
 * value is shared between RandomSocial and OnSocialClick, so a click opens the page matching the
 * button left visible.
 */
using UnityEngine;
using System;
using DG.Tweening;
using System.Collections;
using Telretor;
using Telretor.Entities;
using Telretor.Application.Entities;
using Telretor.Application.Managers;
using Telretor.Platform;

namespace Telretor.Application.Screens
{
	public class GameOver : Screen
	{
		public GameOver ()
		{
		}

		[SerializeField] public Node[] socialImage;
		public VideoButton socialVideoButton;
		public Node socialButton1Facebook; // random orders of social buttons 
		public Node socialButton2Tweeter;
		public Node socialButton3Instagram;
		public Node storeButton;

		public Node littleRate;
		public Node littleLeader;

		/// <summary>
		/// Written by RandomSocial and read by OnSocialClick; as an enum field it holds 0, which is
		/// FACEBOOK, until RandomSocial first runs.
		/// </summary>
		Social social; //for save shown icon
		public Text additionalPositionText;
		public Text positionText;
		public Text loseText;
		public Gift gift;
		enum Social : int
		{
			FACEBOOK,
			TWITTER,
			INSTAGRAM,
		}

		public override void Subscribe ()
		{
			Events.GameOver += OnGameOver;
		}

	

		public override void Unsubscribe ()
		{
		}

		protected virtual void OnGameOver (int parameter)
		{
			Show ();
		}
		public void RandomSocial()
		{
			// With int arguments Unity's Random.Range excludes the upper bound, so this yields 0,
			// 1 or 2, one of the three enum values with equal odds.
			social = (Social)UnityEngine.Random.Range (0, 3);
			if (social == Social.FACEBOOK) {
                socialButton2Tweeter.Destroy();//2
				socialButton3Instagram.Destroy ();//3
			} else if (social == Social.TWITTER) {
                socialButton1Facebook.Destroy();//1
				socialButton3Instagram.Destroy ();//3
			} else if (social == Social.INSTAGRAM) {
                socialButton2Tweeter.Destroy();//2
				socialButton1Facebook.Destroy();//1
			}
		}

		protected override void OnStartShowing ()
		{
			// All three are recreated because RandomSocial destroyed two of them on the previous
			// showing; without this only the last chosen button would come back.
			socialButton1Facebook.Create (true);
			socialButton2Tweeter.Create (true);
			socialButton3Instagram.Create (true);
			littleRate.Destroy ();
			littleLeader.Create (true);
			base.OnStartShowing ();

			// RandomSocial waits 0.1 s, so all three buttons are briefly visible before two are
			// removed.
			Sequence (
				Delay (0.1f),
				Finish (() => {
					RandomSocial();
				})
			);
			// Started by name so that OnFinishHiding can stop it with the same string.
			StartCoroutine ("SocialAnimation");
			gift.StartGift ();
			positionText.SetData (BotsManager.playerPosition);
			additionalPositionText.SetData (Telretor.Math.Position(BotsManager.playerPosition));
			positionText.Create (true);
			loseText.SetData ("YOU LOSE");
			// Only when a store item is ready: after a 1 s delay the button twice scales to 1.1
			// over 0.07 s and back to 1 over 0.05 s, raising OnStoreButtonScale after each pulse.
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
			Ad.Hide (Ad.Type.BANNER);
		}

		protected override void OnFinishHiding ()
		{
			base.OnFinishHiding ();
			// Stops the endless pulse loop started in OnStartShowing, so it does not keep running
			// on the hidden screen.
			StopCoroutine ("SocialAnimation");
		}

		public virtual void OnGiftButtonClicked ()
		{
			// With a gift available the screen hides before the gift handler runs. Otherwise the
			// gift node shakes by +30, -40, +20 and -10, which sums to 0, so it ends where it
			// began.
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

		public void OnSettingsClick ()
		{
			Hide (() => {
				StatesManager.ChangeState (StatesManager.State.SETTINGS);
			});
		
		}

		public void OnRestartClick ()
		{
			Hide (() => {
				// Both events fire only after the hide animation completes, reset first.
				Events.OnReset ();
				Events.OnObserveRequested ();
			});
		}

		public void OnStoreClick ()
		{
			Hide (() => {
				StatesManager.ChangeState (StatesManager.State.STORE);
			});
		}

		public virtual void OnMissionClick ()
		{
			Hide (() => {
				StatesManager.ChangeState (StatesManager.State.MISSION);
			});
		
		}

		public void OnLittleRateClick ()
		{
			Media.OpenReview ();
		}

		public void OnSocialClick ()
		{
			// Reads the value RandomSocial chose, so the page opened matches the only social
			// button still shown.
			if (social == Social.FACEBOOK) {
				Media.OpenPublisherFacebook ();
			} else if (social == Social.TWITTER) {
				Media.OpenPublisherTwitter ();
			} else if (social == Social.INSTAGRAM) {
				Media.OpenPublisherInstagram ();
			}
		}

		public void OnRateClick ()
		{
			// On SUCCEED the screen hides, then fires level-succeeded and reset and enters
			// TUTORIAL with 0. On FAILED it signals lacking currency and, after 0.3 s, shakes the
			// video button by +20, -30 and +10 (net 0). Any other result does nothing.
			Ad.Show (Ad.Type.VIDEO, (result) => {
				switch (result) {
				case Ad.Result.SUCCEED:
					Hide (() => {
						Events.OnLevelSucceed ();
						Events.OnReset ();
						StatesManager.ChangeState (StatesManager.State.TUTORIAL, 0);
					});
					break;
				case Ad.Result.FAILED:
					Events.OnCurrencyLacked ();
					socialVideoButton.Sequence (
					socialVideoButton.Delay (0.3f),
					socialVideoButton.MoveBy (0.1f, 20f),
					socialVideoButton.MoveBy (0.07f, -30),
					socialVideoButton.MoveBy (0.05f, 10));
					break;
				}
			});
		}

		IEnumerator SocialAnimation ()
		{
			// Runs until StopCoroutine in OnFinishHiding. Every 1.5 s each social image scales to
			// 1, then 1.35, then settles at 1.2.
			while (true) {
				yield return new WaitForSeconds (1.5f);
				foreach (Node sImage in socialImage) {
					sImage.Sequence (
						sImage.Scale (0.1f, 1f),
						sImage.Scale (0.07f, 1.35f),
						sImage.Scale (0.05f, 1.2f)
					);
				}
			}
		}
	}
}
