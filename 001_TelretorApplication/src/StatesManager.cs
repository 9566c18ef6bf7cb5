/*
 * Global state machine holding the current and previous state. ChangeState records a transition
 * and raises the general StateChanged event, then the event for the new state, which screens and
 * managers listen to.
 */
using UnityEngine;

using DG.Tweening;

using Telretor;
using Telretor.Managers;

using Telretor.Application.Managers;
using Telretor.Application.Entities;

public class StatesManager
{	
	public enum State
	{
		NONE = 0,
		TUTORIAL = 1,
		MENU = 2,
		PAUSE = 3,
		GAME = 4,
		FINISH = 5,
		REVIVE = 6,
		SETTINGS = 7,
		STORE = 8,
		GAMEOVER = 9,
		COMPLETE = 10,
		GIFT = 11,
		LOSE = 12,
		OBSERVE = 13,
		MISSION = 14
	}

	/// <summary>
	/// Read by handlers such as the finish sound check, and used as the target when ChangeState
	/// gets NONE.
	/// </summary>
	public static State previousState = State.NONE;
	public static State currentState = State.NONE;
	
	public static void Initialize()
	{
		Subscribe();
	}
	
	static void Subscribe()
	{
	}
	
	static void Unsubscribe()
	{
	}

	public static void ChangeState(State state = State.NONE, int parameter = 0)
	{
		// NONE means going back: in PAUSE after GAME, ChangeState() returns to GAME and makes
		// PAUSE the previous state.
		if(state == State.NONE) state = previousState;
	
		// Changing to the current state does nothing, not even the general event.
		if(currentState != state)
		{
			previousState = currentState;
			currentState = state;
			
			Telretor.Application.Events.OnStateChanged(currentState, previousState, parameter);
			
			// MENU, GAME, FINISH and GAMEOVER raise only the general event.
			switch(currentState)
			{
				case State.MENU:
					break;
				case State.GAME:
					break;
				case State.FINISH:
					break;
				case State.GAMEOVER:
					break;
				case State.SETTINGS:
					Telretor.Application.Events.OnSettings(parameter);
					break;
				case State.REVIVE:
					Telretor.Application.Events.OnRevive(parameter);
					break;
				case State.LOSE:
					Telretor.Application.Events.OnLose(parameter);
					break;
				case State.STORE:
					Telretor.Application.Events.OnStore(parameter);
					break;
				case State.PAUSE:
					Telretor.Application.Events.OnPause();
					break;
				case State.TUTORIAL:
					Telretor.Application.Events.OnTutorial(parameter);
					break;
				case State.COMPLETE:
					Telretor.Application.Events.OnComplete(parameter);
				break;
				case State.OBSERVE:
					Telretor.Application.Events.OnObserve(parameter);
				break;
				case State.MISSION:
					Telretor.Application.Events.OnMission(parameter);
				break;
				case State.GIFT:
					// Parameter 0 opens a gift; any other value raises the reward event.
					if(parameter == 0) Telretor.Application.Events.OnGift(parameter);
					else Telretor.Application.Events.OnReward(parameter);
					break;
			}
		}
	}
}
