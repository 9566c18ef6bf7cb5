/*
 * Turns game, store and UI events into one-shot sounds. Each handler picks a clip reference from
 * the sound settings and passes it through the Play overloads. Those overloads fill in pitch and
 * volume and draw a pooled Sound entity only while audio is enabled. Some handlers first check the
 * state machine's current or previous state. The only shared state is the boost tween: a boost
 * starts it, pause and game events pause and resume it, and a loss kills it.
 */
using System;
using UnityEngine;

using DG.Tweening;

using Telretor;
using Telretor.Managers;
using Telretor.Application.Managers;
using Telretor.Audio;
using Telretor.Audio.Entities;

using Telretor.Application.Entities;

namespace Telretor.Application.Managers
{
	public static class SoundManager
	{
		/// <summary>
		/// Tween that drives the spaced-out particle sounds of the latest boost; it is null until
		/// the first boost.
		/// </summary>
		static Tween boostSound;

		static public void Initialize()
		{
			Subscribe();
		}

		static void Subscribe()
		{
			Events.Lose += OnLose;
			Events.Finish += OnFinish;
			Events.Complete += OnComplete;
			Toggle.SwitchedOn += OnSwitchedOn;
			Toggle.SwitchedOff += OnSwitchedOff;
			Telretor.Events.ButtonClicked += OnButtonClicked;
			//OTHER
			Events.CoinCollected += OnCoinCollected;
			Events.ReviveDefaultTimer += OnReviveDefaultTimer;
			Events.ReviveFinalTimer += OnReviveFinalTimer;
			Events.ReviveBubbles += OnReviveBubbles;
			Events.GiftCoinAnimation += OnGiftCoinAnimation;
			Telretor.Events.SpineEvent += OnSpineEvent;
			Events.BoostCollected += OnBoostCollected;
			Events.BotBoost += OnBotBoost;
			Events.Pause += OnPause;
			Events.Game += OnGame;
			Events.StoreItemBuy += OnItemBuy;
			Events.StoreRandomBuy += OnRandomBuy;
			Events.StoreRandomSwitch += OnRandomSwitch;
			Events.StoreSectionSwitch += OnStoreSectionSwitched;
			Events.StoreLockSelected += OnStoreLockSelected;
			Events.StoreUnlockSelected += OnStoreUnlockSelected;
			Events.StoreCurrentSelected += OnStoreCurrentSelected;
			Events.CurrencyLacked += OnCurrencyLacked;
			Events.StartTimer += OnStartTimer;
			Events.CannonShot += OnCannonShot;
			Events.MissionComplete += OnMissionComplete;
			Events.ProgressBarStep += OnProgressBarStep;
			Events.CoinToCounter += OnCoinToCounter;
		}

		static void OnMissionComplete()
		{
			Play(SettingsManager.sound.missionComplete);
		}

		static void OnProgressBarStep(float length)
		{
			// Pitch is the clip length divided by the step length, e.g. a 0.6 s clip over a 0.3 s
			// step gets pitch 2.
			var node = Play(SettingsManager.sound.progressBarStep, SettingsManager.sound.progressBarStep.clip.length / length);
			// Play returns null while sound is disabled, so the delay is queued only on a node
			// that exists.
			if (node != null)
				node.Sequence(node.Delay(length,() =>{}));
		}

		static void OnCoinToCounter()
		{
			Play(SettingsManager.sound.coinToCounter);
		}

		static void OnPause()
		{
			boostSound.Pause();
		}

		static void OnGame(int parameter)
		{
			boostSound.Play();
		}

		static void OnStartTimer(int time)
		{
			// The countdown value indexes the clip array; a value without an entry or a clip plays
			// nothing, e.g. time 5 with three entries is skipped.
			if(SettingsManager.sound.startTimer.Length > time && SettingsManager.sound.startTimer[time].clip != null)
			{
				Play(SettingsManager.sound.startTimer[time]);
			}
		}

		static void OnCannonShot(float volumeChange)
		{
			var reference = SettingsManager.sound.startTimer[0];
			// Reuses the first countdown clip at its fixed pitch with the volume lowered, e.g.
			// volume 1 and change 0.3 give 0.7.
			Play(reference, reference.pitch, reference.volume - volumeChange, reference.delay);
		}

		static void OnComplete(int time)
		{
			Play(SettingsManager.sound.levelComplete);
			// The confetti sound follows the completion sound half a second later.
			DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() => {
				Play(SettingsManager.sound.confetiFire);
			});
		}

		static void OnFinish(int parameter)
		{
			// Only a finish reached directly from gameplay plays the completion sound.
			if(StatesManager.previousState == StatesManager.State.GAME)
				Play(SettingsManager.sound.levelComplete);
		}

		static void OnBoostCollected()
		{
			Play(SettingsManager.sound.boost);

			// Captured separately for each boost; the tween callback plays a particle sound only
			// after the previous gap has run out.
			var delayFinished = true;

			// The tween of an earlier boost stops, so only the newest one is paused and killed.
			boostSound.Kill();

			// The tweened value rises from 0 to 0.3 over 55% of the boost time and is used as the
			// gap after each particle sound, so sounds start dense and thin out; halfway through,
			// the gap is 0.15 s.
			boostSound = DOTween.To(delay => {
				if(delayFinished)
				{
					Play(Array_Random.Random(SettingsManager.sound.boostParticles));
					delayFinished = false;
					DOTween.Sequence().AppendInterval(delay).AppendCallback(() => { delayFinished = true; });
				}
			}, 0f, 0.3f, SettingsManager.application.boostTime * 0.55f);
		}

		static void OnBotBoost()
		{
			Play(SettingsManager.sound.botCrash);
		}

		static void OnSpineEvent(string name)
		{
			// Only the "Zipper" spine event has a sound, delayed 0.15 s; other names are ignored.
			switch(name)
			{
				case "Zipper":
					DOTween.Sequence().AppendInterval(0.15f).AppendCallback(() =>
						{
							Play(SettingsManager.sound.giftZip);
						});
					break;
			}
		}

		static void OnGiftCoinAnimation()
		{
			Play(SettingsManager.sound.giftCoin);
		}

		static void OnGiftZip()
		{
			Play(SettingsManager.sound.giftZip);
		}

		static void OnReviveDefaultTimer()
		{
			Play(SettingsManager.sound.reviveDefaultTimer);
		}

		static void OnReviveFinalTimer()
		{
			Play(SettingsManager.sound.reviveFinalTimer);
		}

		static void OnReviveBubbles()
		{
			Play(SettingsManager.sound.reviveBubbles);
		}

		static void OnStoreUnlockSelected()
		{
			// Plays only while the store is the current state.
			if(StatesManager.currentState == StatesManager.State.STORE)
				Play(SettingsManager.sound.storeUnlockItemSelect);
		}

		static void OnStoreLockSelected()
		{
			Play(SettingsManager.sound.storeLockItemSelect);
		}

		static void OnStoreCurrentSelected()
		{
			Play(SettingsManager.sound.storeCurrentItemSelect);
		}

		static void OnStoreSectionSwitched()
		{
			Play(SettingsManager.sound.storeSectionChange);
		}

		static void OnItemBuy()
		{
			if(StatesManager.currentState == StatesManager.State.STORE)
				Play(SettingsManager.sound.itemBuy);
		}

		static void OnRandomBuy()
		{
			Play(SettingsManager.sound.randomBuy);
		}

		static void OnRandomSwitch()
		{
			Play(SettingsManager.sound.randomSwitch);
		}

		static void OnLose(int parameter)
		{
			// Stops pending boost particle sounds before the death sound plays.
			boostSound.Kill();
			Play(SettingsManager.sound.obstacleDeath);
		}

		static void OnCoinCollected()
		{
			Play(SettingsManager.sound.coinCollect);
		}

		static void OnSwitchedOn()
		{
			Play(SettingsManager.sound.switchOn);
		}

		static void OnSwitchedOff()
		{
			Play(SettingsManager.sound.switchOff);
		}

		static void OnButtonClicked()
		{
			Play(SettingsManager.sound.defaultButtonClick);
		}

		static void OnCurrencyLacked()
		{
			Play(SettingsManager.sound.currencyLacked);
		}

		static Node Play(Reference reference, double pitch, double volume, double delay)
		{
			// Any state other than ENABLED yields null, and callers must accept a null node.
			switch(Telretor.Audio.Sound.state)
			{
				case Telretor.Audio.Sound.State.ENABLED:
					return PoolsManager.CreateElement<Telretor.Audio.Entities.Sound>().Play(reference, pitch, volume, false);
				case Telretor.Audio.Sound.State.DISABLED:
					return null;
			}
			return null;
		}

		static Node Play(Reference reference, double pitch)
		{
			return Play(reference, pitch, reference.volume, reference.delay);
		}

		static Node Play(Reference reference)
		{
			// With randomPitch set, the pitch is drawn between the reference's minimum and
			// maximum; otherwise its fixed pitch is used.
			return Play(reference, reference.randomPitch ? Math.Random(reference.minRandomPitch, reference.maxRandomPitch) : reference.pitch, reference.volume, reference.delay);
		}
	}
}
