/*
 * Confetti overlay shown on the Confetti and Complete events that hides itself six seconds later.
 * It also hides early when the tutorial, gift, settings, store or observe events fire, or when the
 * loading screen appears.
 */
using System;
using UnityEngine;
using Telretor;
using DG.Tweening;

namespace Telretor.Application.Screens
{
	public class ConfettiScreen : Screen
	{
		public ConfettiScreen(): base()
		{

		}

		public override void Subscribe()
		{
			Events.Confetti += OnConfetti;
			Events.Complete += OnConfetti;
			Events.Tutorial += OnTutorial;
			Events.Gift += OnGift;
			Events.Settings += OnSettings;
			Events.Store += OnStore;
			Events.Observe += OnObserve;

			Telretor.Events.LoadingShowed += OnLoadingShowed;
		}

		public override void Unsubscribe()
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

		protected virtual void OnConfetti(int parameter)
		{
			Show();
			// Each showing queues its own six-second hide.
			Sequence(Delay(6, ()=>{ Hide(); }));
		}

		void OnTutorial(int parameter)
		{
			Hide();
		}

		/// <summary>
		/// The loading callback is ignored; only the hide matters here.
		/// </summary>
		void OnLoadingShowed(Action action)
		{
			Hide();
		}

		void OnGift(int parameter)
		{
			Hide();
		}

		void OnSettings(int parameter)
		{
			Hide();
		}

		void OnStore(int parameter)
		{
			Hide();
		}

		void OnObserve(int parameter)
		{
			Hide();
		}
	}
}
