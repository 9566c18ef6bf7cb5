/*
 * Runs the end-of-race result screen, which is shown on the Finish event. Each showing recreates
 * every social and reward button, then 0.1 s later keeps one of the three social-network buttons
 * and one of the share, video and rate buttons at random, destroying the rest. The choices are
 * stored in social and rate so the click handlers know what the remaining button does. It also
 * writes the result text and place, styles first place with yellow text and a spinning crown,
 * starts the gift and a repeating pulse of socialImage, and pulses the store button when items are
 * ready. Most buttons hide the screen and then change state in the hide callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Telretor.Platform;
using Telretor.Entities;
using Telretor.Application.Managers;
using Telretor.Application.Entities;
using DG.Tweening;

namespace Telretor.Application.Screens
{
    public class Finish : Screen
    {
        /// <summary>
        /// Pulsed every 2 s by SocialAnimation while the screen is up.
        /// </summary>
        [SerializeField] public Node[] socialImage;

        public Node                socialShareButton;
        public VideoButton         socialVideoButton;
        public Node                socialRateButton;
        public Node                littleRate;
        public Node                littleLeader;

        public Node                storeButton;

        public Node                socialButton1Facebook;
        public Node                socialButton2Tweeter;
        public Node                socialButton3Instagram;

        public Text                loseText;
        public Text                additionalPositionText;
        public Text                positionText;

        public Node crown;

        /// <summary>
        /// Both are written by RandomSocial and RandomRate and read by the click handlers; until
        /// the first pick they hold the first enum member, FACEBOOK and SHARE.
        /// </summary>
        private Social           social;
        private Rate             rate;

        public Gift               gift;

        public override void Subscribe()
        {
            Events.Finish      += OnFinish;
        }

        public override void Unsubscribe()
        {
        }

        protected virtual void OnFinish(int parameter)
            => Show();

        /// <summary>
        /// With GiftManager.gift set, the screen hides before handing over to gift. Otherwise the
        /// gift node shakes sideways with offsets 30-40+20-10, which end where it started.
        /// </summary>
        public virtual void OnGiftButtonClicked()
        {
            if (GiftManager.gift)
                Hide(() => gift.OnGiftButtonClicked());
            else
            {
                Events.OnCurrencyLacked();

                gift.Sequence
                (
                    gift.MoveBy(0.05f,  30f, 0f),
                    gift.MoveBy(0.07f, -40f, 0f),
                    gift.MoveBy(0.03f,  20f, 0f),
                    gift.MoveBy(0.02f, -10f, 0f)
                );
            }
        }    

        public void RandomSocial()
        {
            // Random.Range with int bounds excludes the maximum, so the cast yields 0, 1 or 2,
            // matching the three Social members in declaration order.
            social = (Social)UnityEngine.Random.Range(0, 3);

            if (social == Social.FACEBOOK)
            {
                socialButton2Tweeter.Destroy();
                socialButton3Instagram.Destroy();
            }
            else if (social == Social.TWITTER)
            {
                socialButton1Facebook.Destroy();
                socialButton3Instagram.Destroy();
            }
            else if (social == Social.INSTAGRAM)
            {
                socialButton2Tweeter.Destroy();
                socialButton1Facebook.Destroy();
            }
        }

        public void RandomRate()
        {
            // An even CounterManager.values.games always gives VIDEO; an odd count lets
            // Math.Probably(50) choose between SHARE and RATE. Example: games 4 gives VIDEO, games
            // 5 gives SHARE or RATE.
            if (CounterManager.values.games % 2 == 0)
                rate = Rate.VIDEO;
            else if (Math.Probably(50))
                rate = Rate.SHARE;
            else
                rate = Rate.RATE;

            if (rate == Rate.SHARE)
            {
                socialVideoButton.Destroy();
                socialRateButton .Destroy();
            }
            else if (rate == Rate.VIDEO)
            {
                socialShareButton.Destroy();
                socialRateButton .Destroy();
            }
            else if (rate == Rate.RATE)
            {
                socialShareButton.Destroy();
                socialVideoButton.Destroy();
            }
        }

        protected override void OnStartShowing()
        {
            // Every button is created again first because the previous showing destroyed two of
            // each group; the random picks then destroy them once more.
            socialButton1Facebook.Create();
            socialButton2Tweeter .Create();
            socialButton3Instagram.Create();

            socialShareButton    .Create();
            socialVideoButton    .Create();
            socialRateButton     .Create();
    
            littleRate           .Destroy();
            littleLeader         .Create();

            base.OnStartShowing();

            // The picks run 0.1 s after showing starts, so until then all buttons are visible and
            // social and rate still hold the last choice.
            Sequence(
                Delay(0.1f),
                Finish(() =>
                {
                    RandomSocial();
                    RandomRate();
                })
            );

            loseText.SetData("YOU WON");

            StartCoroutine("SocialAnimation");

            gift.StartGift();

            // With GeneratorManager.schemeIndex 7 the player is placed first before the place is
            // displayed.
            if (GeneratorManager.schemeIndex == 7)
                BotsManager.playerPosition = 1;

            positionText           .Create();
            positionText           .SetData(BotsManager.playerPosition);
            additionalPositionText .SetData(Math.Position(BotsManager.playerPosition));

            // First place moves the number to x 30 and tints all three texts yellow; any other
            // place uses x -54 and white.
            if (BotsManager.playerPosition == 1)
            {
                positionText           .SetPositionX(30f);
                positionText           .SetColor(new Color32(255, 217, 0, 255));
                additionalPositionText .SetColor(new Color32(255, 217, 0, 255));
                loseText               .SetColor(new Color32(255, 217, 0, 255));

                crown.Create();
                // The crown takes the mesh named like the shared mesh of the current marker's
                // crown. Its rotation loops with -1 and LoopType.Incremental, so each turn
                // continues from where the last one ended.
                crown.SetMesh(MarkerManager.Instance.marker.crown.GetComponent<MeshFilter>().sharedMesh.name);

                crown.Sequence(
                    crown.RotateBy(1, 0f, 200f, 0.0f).SetEase(Ease.Linear),
                    crown.Loops(-1, LoopType.Incremental)
                );
            }
            else
            {
                positionText           .SetPositionX(-54f);
                positionText           .SetColor(new Color32(255, 255, 255, 255));
                additionalPositionText .SetColor(new Color32(255, 255, 255, 255));
                loseText               .SetColor(new Color32(255, 255, 255, 255));

                crown.Destroy();
            }

            // When the store has ready items, the store button waits 1 s, then pulses twice to 1.1
            // and back, raising OnStoreButtonScale after each pulse, before the loop repeats.
            if (Store.readyItems.Count > 0)
            {
                storeButton.Sequence(
                    storeButton.Delay(1f),
                    storeButton.Scale  (0.07f, 1.1f),
                    storeButton.Scale  (0.05f, 1f),
                    storeButton.Finish (() => Events.OnStoreButtonScale()),
                    
                    storeButton.Scale  (0.07f, 1.1f),
                    storeButton.Scale  (0.05f, 1f),
                    storeButton.Finish (() => Events.OnStoreButtonScale()),

                    storeButton.Loops()
                );
            }
        }

        protected override void OnFinishShowing()
        {
            base.OnFinishShowing();
        }

        protected override void OnStartHiding()
        {
            base.OnStartHiding();

            Ad.Hide(Ad.Type.VIDEO);
        }

        protected override void OnFinishHiding()
        {
            base.OnFinishHiding();

            // The coroutine is stopped by the same name it was started with; the string form of
            // StopCoroutine only matches coroutines started through the string form.
            StopCoroutine("SocialAnimation");
        }

        public void OnSettingsClick()
        {
            Hide(() => StatesManager.ChangeState(StatesManager.State.SETTINGS, 0));
        }

        public void OnRestartClick()
        {
        }

        public void OnStoreClick()
        {
            Hide(() => StatesManager.ChangeState(StatesManager.State.STORE, 0));
        }

        public virtual void OnMissionClick()
        {
            Hide(() => StatesManager.ChangeState(StatesManager.State.MISSION, 0));
        }

        public void OnLittleRateClick()
        {
            Media.OpenReview();
        }

        public void OnNextLevelClick()
        {
            // Reset is raised before the observe request, and both only after the screen has
            // finished hiding.
            Hide(() =>
            {
                Events.OnReset();
                Events.OnObserveRequested();
            });
        }

        public void OnSocialClick()
        {
            if (social == Social.FACEBOOK)
                Media.OpenPublisherFacebook();
            else if (social == Social.TWITTER)
                Media.OpenPublisherTwitter();
            else if (social == Social.INSTAGRAM)
                Media.OpenPublisherInstagram();
        }

        public void OnRateClick()
        {
            // Success opens the gift state with 20 for a share or 50 for a video; failure signals
            // lack of currency and shakes the pressed button, whose offsets 20-30+10 sum to zero.
            if (rate == Rate.SHARE)
            {
                // The message carries the current CounterManager.values.level and the store link
                // from Platform.Settings.
                Share.Picture($"OMG! I won {CounterManager.values.level} races in #PenRun!\n{Platform.Settings.GetStoreLink()}", result =>
                {
                    if (result == Share.Result.SUCCEED)
                        Hide(() => StatesManager.ChangeState(StatesManager.State.GIFT, 20));
                    else if (result == Share.Result.FAILED)
                    {
                        Events.OnCurrencyLacked();

                        socialShareButton.Sequence(
                            socialShareButton.Delay(0.3f),
                            socialShareButton.MoveBy(0.10f,  20f, 0f, 0f),
                            socialShareButton.MoveBy(0.07f, -30f, 0f, 0f),
                            socialShareButton.MoveBy(0.05f,  10f, 0f, 0f)
                        );

                    }
                });
            }
            else if (rate == Rate.VIDEO)
            {
                // As with sharing, only SUCCEED and FAILED are handled; any other Ad.Result leaves
                // the screen unchanged.
                Ad.Show(Ad.Type.VIDEO, result =>
                {
                    if (result == Ad.Result.SUCCEED)
                        Hide(() => StatesManager.ChangeState(StatesManager.State.GIFT, 50));
                    else if (result == Ad.Result.FAILED)
                    {
                        Events.OnCurrencyLacked();

                        socialVideoButton.Sequence(
                            socialVideoButton.Delay(0.3f),
                            socialVideoButton.MoveBy(0.10f,  20f, 0f, 0f),
                            socialVideoButton.MoveBy(0.07f, -30f, 0f, 0f),
                            socialVideoButton.MoveBy(0.05f,  10f, 0f, 0f)
                        );
                    }
                });
            }
            else if (rate == Rate.RATE)
                Media.OpenReview();
        }

        /// <summary>
        /// Loops until stopped in OnFinishHiding: every 2 s each socialImage node dips to 0.9,
        /// overshoots to 1.05 and settles at 1 over 0.22 s.
        /// </summary>
        IEnumerator SocialAnimation()
        {
            while (true)
            {
                yield return new WaitForSeconds(2f);

                foreach (Node node in socialImage)
                {
                    node.Sequence(
                        node.Scale(0.10f, 0.9f),
                        node.Scale(0.07f, 1.05f),
                        node.Scale(0.05f, 1f)
                    );
                }
            }
        }

        /// <summary>
        /// Names which reward button RandomRate keeps and which action OnRateClick runs.
        /// </summary>
        enum Rate
        {
            SHARE,
            VIDEO,
            RATE
        }

        /// <summary>
        /// Member order matters because RandomSocial casts 0, 1 and 2 straight to these values.
        /// </summary>
        enum Social
        {
            FACEBOOK,
            TWITTER,
            INSTAGRAM 
        }
    }
}
