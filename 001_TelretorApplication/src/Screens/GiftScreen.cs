/*
 * Plays the gift reward screen, shown by the Gift event with a random coin amount or by the Reward
 * event with a given amount. StartAnimation credits and saves the coins, animates the amount text
 * and the spinning coin, and plays the gift Spine animation. In normal mode it continues to the
 * show and idle animations. In bonus mode it hides after 4 s and returns to the previous state.
 * The bonus and reward flags are shared by the event handlers, the bonus-ad click and
 * StartAnimation. Hiding finishes by clearing reward.
 */
using UnityEngine;
using System.Collections;
using Telretor;
using Telretor.Entities;
using Telretor.Application.Entities;
using DG.Tweening;
using Esoteric.Spine;
using Esoteric.Spine.Unity;
using Telretor.Platform;
using Telretor.Application.Managers;

namespace Telretor.Application.Screens
{
	public class GiftScreen : Screen
	{
		public GiftScreen ()
		{
		}

		public ParticleSystem particle;
		public GameObject noThanks;
		public BGAnimate bG;
		public Spine gift;
		public Spine show;
		public Spine idle;

		public Node coin;
		public Text text;

		public VideoButton BonusButton;

		bool bonus = false;
		bool reward = false;
		int rewardCount;

		public override void Subscribe ()
		{
			Events.Gift += OnGift;
			Events.Reward += OnRewardShow;
		}

		public override void Unsubscribe ()
		{
		}

		protected virtual void OnGift (int parameter)
		{
			Show ();
		}

		void OnRewardShow (int rewardcount)
		{
			reward = true;
			// Setting bonus sends this showing down the branch that skips show/idle and hides
			// after 4 s.
			bonus = true;
			rewardCount = rewardcount;
			Show ();
		}

		protected override void OnStartShowing ()
		{
			base.OnStartShowing ();
			bG.StartAnimation ();
			StartAnimation ();			
		}

		int coins;

		public void StartAnimation ()
		{
			Sequence (
				Delay (1.1f),
				Finish (() => {
					Events.OnGiftCoinAnimation ();
				}),
				this.Name ("coins-sound-delay")
			);
			idle.Destroy ();
			particle.Play ();
			BonusButton.Create (true);
			// Stopped before starting so that a replay from OnBonusClick does not run two spin
			// loops at once.
			StopCoroutine ("Coin");
			StartCoroutine ("Coin");
			if (!reward) {
				// Random.Range(2, 6) with ints gives 2 to 5, so coins is 40, 60, 80 or 100.
				coins = UnityEngine.Random.Range (2, 6) * 20;
			} else {
				coins = rewardCount;
			}
			text.SetData (coins);
			// Credited and saved as soon as the animation starts, so a bonus replay credits a
			// second amount on top.
			CounterManager.AddCurrency (coins);
			CounterManager.Save ();
			text.SetScale (0);
			text.SetPosition (new Vector3 (-30f, 0f, 0f));
			text.Sequence (
				text.Delay (1f),
				text.MoveBy (1f, 0, 400, -200).SetEase (Ease.InOutQuart),
				text.MoveBy (1f, 0, -400, 0).SetEase (Ease.InOutQuart)
			);
			text.Sequence (
				text.Scale (2, 1),
				text.Scale (1, 2).SetEase (Ease.InOutQuart),
				text.Scale (1, 0).SetEase (Ease.InOutQuart)
			);
			gift.Create (true);
			gift.Reset ();
			gift.StartAnimation ("gift");
			// Removed before it is added, so a bonus replay keeps one handler.
			gift.GetComponent<SkeletonAnimation> ().AnimationState.Event -= OnGiftEvent;
			gift.GetComponent<SkeletonAnimation> ().AnimationState.Event += OnGiftEvent;
			if (!bonus) {
				Sequence (
					Delay (4f),
					Finish (() => {
						gift.Destroy ();
						show.Create (true);
						show.Reset ();
						show.StartAnimation ("show", () => {
							show.Sequence (
								show.Finish (() => {
									show.Destroy ();
								})
							);
							idle.Reset ();
							idle.Create (true);
							idle.StartAnimation ("idle", true);
						});
					})
				);
			} else {
				// Cleared here so that a later StartAnimation takes the normal branch unless bonus
				// is set again.
				bonus = false;
				BonusButton.Destroy ();
				Sequence (Delay (4f), Finish (() => {
					Hide(() => {
						StatesManager.ChangeState (StatesManager.previousState);
					});
				}));
			}
		}

		void OnGiftEvent (TrackEntry trackEntry, Esoteric.Spine.Event e)
		{
			// Forwards each Spine event's string form through Events.OnSpineEvent.
			Events.OnSpineEvent (e.ToString ());
		}

		public void OnBonusClick ()
		{
			Ad.Show (Ad.Type.VIDEO, (result) => {
				switch (result) {
				case Ad.Result.SUCCEED:
					// Set before StartAnimation so that the replay takes the bonus branch and
					// leaves the screen after 4 s.
					bonus = true;
					StartAnimation ();
					noThanks.SetActive (false);
					break;
				case Ad.Result.FAILED:
					BonusButton.Sequence (
						BonusButton.Delay (0.3f),
						BonusButton.MoveBy (0.1f, 20f),
						BonusButton.MoveBy (0.07f, -30),
						BonusButton.MoveBy (0.05f, 10));
					break;
				}
			});
		}

		protected override void OnFinishShowing ()
		{
			base.OnFinishShowing ();
			noThanks.SetActive (true);
		}

		protected override void OnStartHiding ()
		{
			base.OnStartHiding ();
			bG.StopAnimation ();
			StopCoroutine ("Coin");
			StopCoroutine ("Video");
			// Stops the named 1.1 s delay, so OnGiftCoinAnimation cannot fire once hiding has
			// begun.
			this.StopTween ("coins-sound-delay");
		}

		protected override void OnFinishHiding ()
		{
			base.OnFinishHiding ();
			gift.Destroy ();
			show.Destroy ();
			idle.Destroy ();
			// Reset so that the next Gift event draws a random amount instead of reusing
			// rewardCount.
			reward = false;
		}

		public void OnContinueClick ()
		{
			// Here the state changes before Hide is called, unlike the bonus path, which changes
			// state in the hide callback.
			StatesManager.ChangeState (StatesManager.previousState);
			Hide ();
		}

		IEnumerator Coin ()
		{
			while (true) {
				// Turns the coin by 2 on the third axis every frame, so the spin speed follows the
				// frame rate.
				coin.RotateBy (0f, 0, 2f);
				yield return null;
			}
		}
	}
}
