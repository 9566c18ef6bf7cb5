/*
 * Gift button with two looks. A ready gift shows the spine, while otherwise the image and a
 * countdown text show. StartGift picks the look from GiftManager.gift. The GiftReady event
 * switches to the ready look, and every Update event rewrites the countdown. A click only acts
 * while a gift is ready: it opens the gift, returns to the countdown look and changes state to
 * GIFT.
 */
using Telretor.Application.Managers;
using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class Gift : Button
    {
        public GameObject spine;
        public GameObject image;

        public Text text;

        public void StartGift()
        {
            if (GiftManager.gift)
            {
                image.SetActive(false);
                spine.SetActive(true);
                text.gameObject.SetActive(false);
            }
            else
            {
                image.SetActive(true);
                spine.SetActive(false);
                text.gameObject.SetActive(true);
            }
        }

        protected override void Awake()
        {
            base.Awake();

            Events.GiftReady += OnGiftReady;
            Events.Update += OnUpdate;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            Events.GiftReady -= OnGiftReady;
            Events.Update -= OnUpdate;
        }

        void OnGiftReady()
        {
            image.SetActive(false);
            spine.SetActive(true);
            text.gameObject.SetActive(false);
        }

        void OnUpdate()
        {
            // The countdown targets open time plus time to gift. "{0:00}" pads each part to two
            // digits, so 5 minutes 7 seconds shows "05:07".
            text.SetData(string.Format("{0:00}:{1:00}", Times.MinutesLeft(GiftManager.GetOpenTime() + GiftManager.GetTimeToGift()), Times.SecondsLeft(GiftManager.GetOpenTime() + GiftManager.GetTimeToGift())));
        }

        public void OnGiftButtonClicked()
        {
            if (GiftManager.gift)
            {
                GiftManager.OpenGift();
                image.SetActive(true);
                spine.SetActive(false);
                text.gameObject.SetActive(true);
                StatesManager.ChangeState(StatesManager.State.GIFT);
            }
        }
    }
}
