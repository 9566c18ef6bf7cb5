/*
 * Drives the game through Player's Session with text commands such as wait, click, pause and
 * resume, and checks both the screen text each command returns and the static StatesManager state.
 * One test runs two helpers through Fresh.Run, giving both the same folder, and StartAgain expects
 * the coins and level that PlayTheFirstLevel saved. The other test walks the pause screen through
 * settings, restart and menu.
 */
using Xunit;

using Player;
using Telretor.Application.Managers;

namespace Telretor.Tests
{
	/// <summary>
	/// The game started as the Player starts it, and played with its commands.
	/// </summary>
	public class StartTests
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so each Fact gets its own folder.
		/// </summary>
		private readonly string folder = Fresh.NewFolder();

		private void PlayTheFirstLevel()
		{
			Session game = new Session();

			string menu = game.Execute("wait 1");
			Assert.Contains("[Menu]", menu);
			Assert.Contains("LEVEL 1", menu);
			Assert.Contains("state: MENU  coins: 0  level: 1", menu);

			game.Execute("click start");
			string countdown = game.Execute("wait 0.5");
			Assert.Contains("[Tutorial]", countdown);
			Assert.Equal(StatesManager.State.TUTORIAL, StatesManager.currentState);

			// The countdown length isn't fixed here, so this steps in 0.1 increments until the
			// state leaves TUTORIAL.
			while (StatesManager.currentState == StatesManager.State.TUTORIAL)
			{
				game.Execute("wait 0.1");
			}
			string race = game.Execute("wait 0.4");
			Assert.Contains("[Game]", race);
			Assert.Equal(StatesManager.State.GAME, StatesManager.currentState);

			string paused = game.Execute("pause");
			Assert.Contains("[Pause]", paused);
			Assert.Equal(StatesManager.State.PAUSE, StatesManager.currentState);

			game.Execute("resume");
			game.Execute("wait 1");
			game.Execute("click continue");
			// Allows at most 300 steps of 0.02, which is 6 seconds of game time, for continuing to
			// return to GAME.
			for (int frame = 0; frame < 300 && StatesManager.currentState != StatesManager.State.GAME; frame++)
			{
				game.Execute("wait 0.02");
			}
			Assert.Equal(StatesManager.State.GAME, StatesManager.currentState);
			// A previous state of TUTORIAL shows that continuing went through a countdown again.
			Assert.Equal(StatesManager.State.TUTORIAL, StatesManager.previousState);

			// These saved values, 25 coins and level 3, are what StartAgain reads back from a new
			// Session.
			CounterManager.AddCurrency(25);
			CounterManager.values.level = 3;
			CounterManager.Save();
		}

		private void StartAgain()
		{
			Assert.Contains("state: MENU  coins: 25  level: 3", new Session().Execute("wait 1"));
		}

		[Fact]
		public void ThePauseScreenOpensTheSettingsRestartsTheRaceOrGoesToTheMenu()
		{
			if (Fresh.Start(this)) return;

			Session game = new Session();
			game.Execute("wait 1");
			game.Execute("click start");
			game.Execute("wait 2.5");
			game.Execute("pause");
			// The Z position at the pause, after 2.5 seconds of play, is the reference for the
			// restart check below.
			float reached = MarkerManager.Instance.joints.GetPositionZ();
			game.Execute("resume");
			game.Execute("wait 1");
			game.Execute("click settings");
			Assert.Contains("soundstate: ON", game.Execute("wait 1"));
			Assert.Contains("soundstate: OFF", game.Execute("click sound"));
			game.Execute("click back");
			game.Execute("wait 1");
			Assert.Equal(StatesManager.State.PAUSE, StatesManager.currentState);
			game.Execute("click restart");
			game.Execute("wait 2");
			Assert.Equal(StatesManager.State.GAME, StatesManager.currentState);
			// A smaller Z than before shows the restart sent the runner back.
			Assert.True(MarkerManager.Instance.joints.GetPositionZ() < reached);

			game.Execute("pause");
			game.Execute("resume");
			game.Execute("wait 1");
			game.Execute("click menu");
			Assert.Contains("[Menu]", game.Execute("wait 2"));
			Assert.Equal(StatesManager.State.MENU, StatesManager.currentState);
		}

		[Fact]
		public void TheGameStartsAtItsMenuAndRacesAfterTheCountdown()
		{
			Fresh.Run(this, nameof(PlayTheFirstLevel), folder);
			Fresh.Run(this, nameof(StartAgain), folder);
		}
	}
}
