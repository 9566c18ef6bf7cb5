using Xunit;

using Player;
using Telretor.Application.Managers;

using State = StatesManager.State;

namespace Telretor.Tests
{
	/// <summary>
	/// A race played through the Player's commands, from the menu's start to its end.
	/// </summary>
	public class RaceTests
	{
		private static Session StartRace()
		{
			Session game = new Session();
			game.Execute("wait 1");
			game.Execute("click start");

			WaitWhile(game, State.TUTORIAL, 10);

			return game;
		}

		private static void WaitWhile(Session game, State state, float seconds)
		{
			for (float time = 0; time < seconds && (StatesManager.currentState == state || StatesManager.currentState == State.MENU); time += 0.1f)
			{
				game.Execute("wait 0.1");
			}
		}

		[Fact]
		public void TheRaceIsCountedAndTheDragSteersThePen()
		{
			if (Fresh.Start(this)) return;

			Session game = StartRace();
			Assert.Equal(State.GAME, StatesManager.currentState);
			Assert.Equal(1, CounterManager.values.games);

			float z = MarkerManager.Instance.joints.GetPositionZ();
			float x = MarkerManager.Instance.joints.GetPositionX();
			game.Execute("drag 300");
			Assert.True(MarkerManager.Instance.joints.GetPositionX() > x + 0.5f);
			Assert.True(MarkerManager.Instance.joints.GetPositionZ() > z + 1f);

			game.Execute("drag -3000");
			Assert.InRange(MarkerManager.Instance.joints.GetPositionX(), -7f, -1f);
		}

		[Fact]
		public void TheRaceEndsInAFinishOrALossThatOffersARevive()
		{
			if (Fresh.Start(this)) return;

			Session game = StartRace();
			WaitWhile(game, State.GAME, 300);

			if (StatesManager.currentState == State.LOSE || StatesManager.currentState == State.REVIVE)
			{
				WaitWhile(game, State.LOSE, 5);
				Assert.Equal(State.REVIVE, StatesManager.currentState);
				Assert.Equal(0, CounterManager.values.revive);

				game.Execute("wait 1");
				game.Execute("click nothanks");
				WaitWhile(game, State.REVIVE, 5);
				Assert.Equal(State.MISSION, StatesManager.currentState);

				game.Execute("wait 1");
				game.Execute("click continue");
				WaitWhile(game, State.MISSION, 5);
				Assert.Equal(State.GAMEOVER, StatesManager.currentState);
				Assert.Equal(1, CounterManager.values.level);
			}
			else
			{
				Assert.Contains(StatesManager.currentState, new[] { State.COMPLETE, State.MISSION });
			}
		}
	}
}
