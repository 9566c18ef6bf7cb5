/*
 * Runs an eight-second countdown. Each frame adds to a timer that empties two fill bars and shows
 * the whole seconds left. A coroutine pulses the number's scale once a second. Loading-screen
 * events set a shared stop flag that freezes both the countdown and the pulses.
 */
using DG.Tweening;
using Telretor.Entities;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
namespace Telretor.Application.Entities {
	public class ReviveTimer : Node {
		public Image leftTimerLine;
		public Image rightTimerLine;
		public Telretor.Entities.Text timer;

		private readonly float waitingTime = 8f;
		private float waitingTimer;
		private bool stop;

		public ReviveTimer() { }

		public override void Subscribe() {
			base.Subscribe();
			Events.LoadingShowed += OnLoadingShowed;
			Events.LoadingHidden += OnLoadingHidden;
		}

		public override void Unsubscribe() {
			base.Unsubscribe();
			Events.LoadingShowed -= OnLoadingShowed;
			Events.LoadingHidden -= OnLoadingHidden;
		}

		public void OnLoadingShowed(Action action) {
			stop = true;
		}

		public void OnLoadingHidden(Action action) {
			stop = false;
		}

		public void StartTimer() {
			waitingTimer = 0;
			timer.Sequence(timer.Scale(0.1f, 1.2f), timer.Scale(0.21f, 0f));
			leftTimerLine.fillAmount = 0;
			rightTimerLine.fillAmount = 0f;
			// The coroutine is started by its name, so the method must stay named Timer.
			StartCoroutine("Timer");
		}

		void UpdateTimerValue() {
			if(stop) return;
			waitingTimer += Time.deltaTime;
			leftTimerLine.fillAmount = 1f - (waitingTimer / waitingTime);
			rightTimerLine.fillAmount = 1f - (waitingTimer / waitingTime);
			// Example: after 2.3 s, ceil(8 - 2.3) = ceil(5.7) = 6; past 8 s the value goes
			// negative and the clamp shows 1.
			timer.SetText(Mathf.Clamp(Mathf.CeilToInt(waitingTime - waitingTimer), 1, 100).ToString());
		}

		IEnumerator Timer() {
			for(int i = 0; i < 7; i++) {
				if(stop) {
					// Undoing the increment means a stopped second does not count, so all seven
					// pulses still play once loading ends.
					i--;
				}else {
					timer.Sequence(timer.Scale(0.1f, 1.2f), timer.Scale(0.21f, 1f));
				}
				yield return new WaitForSeconds(1f);
			}
		}

		protected override void Update() {
			base.Update();
			UpdateTimerValue();
		}
	}
}
