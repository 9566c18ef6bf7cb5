/*
 * End-of-level screen shown on the Complete event. A player in first place may, on a configured
 * probability, get bonus and return buttons. Otherwise the screen returns to the mission state on
 * its own after two seconds. A spinning crown and a pulsing bonus button run while it is shown.
 */
using System;
using UnityEngine;

using DG.Tweening;

using Telretor;
using Telretor.Entities;
using Telretor.Managers;
using Telretor.Application.Managers;

using Telretor.Application.Entities;

namespace Telretor.Application.Screens
{
	public class Complete : Screen
	{
		public Button bonusButton;
		public Button returnButton;
		public Node crown;

		public Complete(): base()
		{

		}

		public override void Subscribe()
		{
			Events.Complete += OnComplete;
		}

		public override void Unsubscribe()
		{

		}

		protected override void OnStartShowing()
		{
			base.OnStartShowing();

			// The bonus offer needs both first place and a successful probability roll.
			if(BotsManager.playerPosition == 1 && Math.Probably(SettingsManager.application.bonusProbability))
			{
				bonusButton.Create();
				returnButton.Create();
			}
			else
			{
				bonusButton.Destroy();
				returnButton.Destroy();
				Sequence(Delay(2), Finish(()=> {
					OnReturnClick();
				}));
			}

			// The crown takes the mesh name of the marker's current crown.
			crown.SetMesh(MarkerManager.Instance.marker.crown.GetComponent<MeshFilter>().sharedMesh.name);

			// Incremental endless loops keep adding rotation from the last angle instead of
			// snapping back.
			crown.Sequence(crown.RotateBy(1, 0, 200, 0).SetEase(Ease.Linear), crown.Loops(-1, LoopType.Incremental));
			
			// Resetting the scale first makes each showing start the pulse from full size.
			bonusButton.SetScale(1);

			bonusButton.Sequence(bonusButton.Delay(0.5, () => {
				// Three quick pulses to 1.1, then a 1.5 s rest, repeated.
				bonusButton.Sequence(
					bonusButton.Scale(0.05f, 1.1f), bonusButton.Scale(0.05f, 1.0f), bonusButton.Delay(0.05f),
					bonusButton.Scale(0.05f, 1.1f), bonusButton.Scale(0.05f, 1.0f), bonusButton.Delay(0.05f),
					bonusButton.Scale(0.05f, 1.1f), bonusButton.Scale(0.05f, 1.0f), bonusButton.Delay(1.5f),
					bonusButton.Loops()
				);
			}));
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
			PoolsManager.GetPool<FireWork>().Clear();
		}

		protected virtual void OnComplete(int parameter)
		{
			base.Show();
		}

		public void OnContinueClick()
		{
			// After hiding, starts the bonus level, resets, then enters the tutorial state with
			// parameter 0.
			Hide(()=>
			{
				Events.OnBonusLevelStarted();
				Events.OnReset();
				StatesManager.ChangeState(StatesManager.State.TUTORIAL, 0);
			});
		}

		public void OnReturnClick()
		{
			Hide(()=>
			{
				StatesManager.ChangeState(StatesManager.State.MISSION, 0);
			});
		}
	}
}
