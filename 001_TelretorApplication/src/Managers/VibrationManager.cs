/*
 * Maps game and store events to haptic feedback. Most events give a single LIGHT or HEAVY pulse. A
 * boost instead schedules a series of light pulses under the shared Pause key "vibrations.boost".
 * Through that key, reset, lose, finish and complete stop the series, while pause and resume
 * suspend and continue it. Turning vibration on plays a short burst of mixed strengths.
 */
using System;
using UnityEngine;

using DG.Tweening;

using Telretor;
using Telretor.Managers;
using Telretor.Application.Managers;

using Telretor.Application.Entities;

namespace Telretor.Application.Managers
{
	public static class VibrationManager
	{
		static public void Initialize()
		{
			Subscribe();
		}

		static void Subscribe()
		{
			Telretor.Events.VibrationEnabled += OnVibrationEnabled;
			Telretor.Events.VibrationDisabled += OnVibrationDisabled;
			Events.ReviveDefaultTimer += OnReviveDefaultTimer;
			Events.ReviveFinalTimer += OnReviveFinalTimer;
			Events.CoinCollected += OnCoinCollected;
			Events.BoostCollected += OnBoostCollected;
			Events.BotBoost += OnBotBoost;
			Events.Reset += OnReset;
			Events.Lose += OnLose;
			Events.Finish += OnFinish;
			Events.Complete += OnComplete;
			Events.Pause += OnPause;
			Events.Resume += OnResume;
			Events.StoreButtonScale += OnStoreButtonScale;
			Events.StoreRandomSwitch += OnStoreRandomSwitch;
			Events.StoreItemClick += OnStoreItemClick;
			Events.StoreSectionSwitch += OnStoreSectionSwitched;
		}

		static void OnVibrationEnabled()
		{
			// Passes 5 and 0.1 to Pause.Repeat; each callback picks LIGHT, MEDIUM or HEAVY from
			// Math.Random(1,3), and any other result vibrates nothing.
			Pause.Repeat(5, 0.1, string.Empty, () => {
				switch(Math.Random(1,3))
				{
					case 1:
						Vibration.Vibrate(Vibration.Style.LIGHT);
						break;
					case 2:
						Vibration.Vibrate(Vibration.Style.MEDIUM);
						break;
					case 3:
						Vibration.Vibrate(Vibration.Style.HEAVY);
						break;
				}
			});
		}

		static void OnVibrationDisabled()
		{
		}

		static void OnStoreButtonScale()
		{
			Vibration.Vibrate(Vibration.Style.LIGHT);
		}

		static void OnReviveDefaultTimer()
		{
			Vibration.Vibrate(Vibration.Style.LIGHT);
		}

		static void OnReviveFinalTimer()
		{
			Vibration.Vibrate(Vibration.Style.HEAVY);
		}

		static void OnCoinCollected()
		{
			Vibration.Vibrate(Vibration.Style.LIGHT);
		}

		static void OnBoostCollected()
		{
			StartBoostVibrations();
		}

		static void OnBotBoost()
		{
			Vibration.Vibrate(Vibration.Style.HEAVY);
		}

		static void OnReset()
		{
			StopBoostVibrations();
		}

		static void OnLose(int parameter)
		{
			StopBoostVibrations();
		}

		static void OnFinish(int parameter)
		{
			StopBoostVibrations();
		}

		static void OnComplete(int parameter)
		{
			StopBoostVibrations();
		}

		static void OnPause()
		{
			PauseBoostVibrations();
		}

		static void OnResume()
		{
			ResumeBoostVibrations();
		}

		static void StartBoostVibrations()
		{
			// The pulses span 55% of the boost time, the same span the boost sound tween uses.
			var time = SettingsManager.application.boostTime * 0.55f;
			var iterator = 0.1d;

			// Each delay is 20% longer than the last, and the check comes before the growth, so
			// the final pulse can land past the limit. E.g. boost time 1 gives a limit of 0.55 and
			// ten pulses at 0.12, 0.144 … 0.516 and 0.619 s.
			while(iterator < time)
			{
				iterator *= 1.2;
				Pause.Delay(iterator, "vibrations.boost", () => {
					Vibration.Vibrate(Vibration.Style.LIGHT);
				});
			}
		}

		static void StopBoostVibrations()
		{
			Pause.Stop("vibrations.boost");
		}

		static void PauseBoostVibrations()
		{
			Pause.P("vibrations.boost");
		}

		static void ResumeBoostVibrations()
		{
			Pause.Resume("vibrations.boost");
		}

		static void OnStoreItemClick(StoreItem item, bool sound = true)
		{
			// Clicks raised with sound false give no vibration.
			if(sound) Vibration.Vibrate(Vibration.Style.LIGHT);
		}

		static void OnStoreSectionSwitched()
		{
			Vibration.Vibrate(Vibration.Style.LIGHT);
		}

		static void OnStoreRandomSwitch()
		{
			Vibration.Vibrate(Vibration.Style.LIGHT);
		}
	}
}
