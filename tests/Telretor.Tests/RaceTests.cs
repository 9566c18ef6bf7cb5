using System;
using System.Linq;
using System.Text.RegularExpressions;

using UnityEngine;
using Xunit;

using Player;
using Telretor.Application.Generators;
using Telretor.Application.Managers;
using Telretor.Managers;

using State = StatesManager.State;

namespace Telretor.Tests
{
	/// <summary>
	/// A race played through the Player's commands, from the menu's start to its end.
	/// </summary>
	public class RaceTests
	{
		/// <summary>
		/// Starts a race from the menu, arranged before start is clicked: the bots get their
		/// speeds when the countdown starts.
		/// </summary>
		private static Session StartRace(Action arrange = null)
		{
			Session game = new Session();
			game.Execute("wait 1");
			arrange?.Invoke();
			game.Execute("click start");

			WaitWhile(game, State.TUTORIAL, 10);

			return game;
		}

		/// <summary>Waits out a state, then clicks a button of the screen that follows.</summary>
		private static void Leave(Session game, State state, string button)
		{
			WaitWhile(game, state, 10);
			game.Execute("wait 1");
			game.Execute("click " + button);
		}

		/// <summary>Takes the revive that a lost pen is offered.</summary>
		private static void Revive(Session game)
		{
			Leave(game, State.LOSE, "continue");
			WaitWhile(game, State.REVIVE, 5);
		}

		/// <summary>
		/// Steers until reached: a loss is revived once, and a run that ends without reaching it
		/// is followed by the next one.
		/// </summary>
		private static Pilot RaceUntil(Session game, Func<bool> reached, params string[] seek)
		{
			Pilot pilot = new Pilot(game);
			pilot.seek = seek.Length > 0 ? seek : pilot.seek;
			for (int run = 0; run < 4; run++)
			{
				pilot.Race(reached);
				if (StatesManager.currentState == State.LOSE && !reached())
				{
					Revive(game);
					pilot.Race(reached);
				}
				if (reached())
				{
					return pilot;
				}
				EndRun(game);
			}
			throw new Xunit.Sdk.XunitException("no run reached it: " + StatesManager.currentState + " " + MarkerManager.Instance.joints.GetPositionZ() + " " + pilot.screen);
		}

		private static bool Finished()
		{
			return !Pilot.Racing() && MarkerManager.Instance.joints.GetPositionZ() >= LevelsManager.GetLevelDistance();
		}

		/// <summary>
		/// Goes from the end of a race, lost or finished, through REVIVE or the bonus level of
		/// COMPLETE (declined) and MISSION to GAMEOVER or FINISH, and starts the next race there.
		/// </summary>
		private static void EndRun(Session game, bool declineWinter = true)
		{
			for (int i = 0; i < 40 && StatesManager.currentState != State.GAMEOVER && StatesManager.currentState != State.FINISH; i++)
			{
				game.Execute("wait 0.5");
				game.Execute(StatesManager.currentState == State.REVIVE || StatesManager.currentState == State.COMPLETE ? "click nothanks" : StatesManager.currentState == State.MISSION ? "click continue" : "show");
			}
			NextRace(game, StatesManager.currentState == State.FINISH ? "next" : "restart", declineWinter);
		}

		/// <summary>
		/// Clicks the button that starts the next race, and turns down the winter level's offer
		/// that comes after a first game.
		/// </summary>
		private static void NextRace(Session game, string button, bool declineWinter = true)
		{
			State screen = StatesManager.currentState;
			game.Execute("wait 1");
			game.Execute("click " + button);
			WaitWhile(game, screen, 5);
			if (StatesManager.currentState == State.OBSERVE && declineWinter)
			{
				game.Execute("wait 1");
				game.Execute("click nothanks");
				WaitWhile(game, State.OBSERVE, 5);
			}
			WaitWhile(game, State.TUTORIAL, 10);
		}

		/// <summary>
		/// A race won against slow bots, with the bonus level offered at bonusProbability: only
		/// first place leads to COMPLETE, and a run that ends in another place is followed by the next.
		/// </summary>
		private static Session WinARace(float bonusProbability)
		{
			Session game = StartRace(SlowBots);
			SettingsManager.application.bonusProbability = bonusProbability;
			RaceUntil(game, () => StatesManager.currentState == State.COMPLETE);
			return game;
		}

		/// <summary>
		/// Bots at about half the pen's speeds, so the pen overtakes them all before the finish: at
		/// the game's lowest bot speeds the last bots can still be ahead there without a boost.
		/// </summary>
		private static void SlowBots()
		{
			SettingsManager.application.botMinSpeed = SettingsManager.application.botMaxSpeed = -SettingsManager.application.markerFinishSpeed / 2;
			SettingsManager.application.botStartMinSpeed = SettingsManager.application.botStartMaxSpeed = -SettingsManager.application.markerStartSpeed / 2;
		}

		private static int Shown(string screen, string text)
		{
			return int.Parse(Regex.Match(screen, "  " + text + ": (\\d+)").Groups[1].Value);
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
			Assert.Equal(1, MissionManager.missions[MissionManager.MISSION_TYPE.PLAY_GAME].currentValue);

			float z = MarkerManager.Instance.joints.GetPositionZ();
			float x = MarkerManager.Instance.joints.GetPositionX();
			game.Execute("drag 300");
			Assert.True(MarkerManager.Instance.joints.GetPositionX() > x + 0.5f);
			Assert.True(MarkerManager.Instance.joints.GetPositionZ() > z + 1f);

			game.Execute("drag -3000");
			Assert.InRange(MarkerManager.Instance.joints.GetPositionX(), -7f, -1f);

			// The floors share the ground mesh, and no copy is made for each.
			Assert.All(PoolsManager.GetPoolActiveElements<Telretor.Application.Entities.EnvironmentFloor>(), floor => Assert.Same(SettingsManager.GetPatternSettings().grounds[0], floor.GetComponent<MeshFilter>().sharedMesh));
		}

		[Fact]
		public void APlaceGainedCountsAsPassingAnOpponentAndAPlaceLostDoesNot()
		{
			if (Fresh.Start(this)) return;

			Session game = StartRace();
			game.Execute("wait 0.1");
			MissionManager.DailyMission mission = MissionManager.dailyMissions[0];
			mission.type = MissionManager.DAILY_MISSION_TYPE.PASS_OPPONENTS;
			mission.value = 0;
			float pen = MarkerManager.Instance.joints.GetPositionZ();

			// Two bots fall behind at once: one place change.
			BotsManager.bots[0].SetPositionZ(pen - 5);
			BotsManager.bots[1].SetPositionZ(pen - 5);
			game.Execute("wait 0.05");
			Assert.Equal(1, mission.value);

			BotsManager.bots[0].SetPositionZ(pen + 20);
			game.Execute("wait 0.05");
			Assert.Equal(24, BotsManager.playerPosition);
			Assert.Equal(1, mission.value);
		}

		[Fact]
		public void EveryFourthPickupOfTheTrackIsABoost()
		{
			if (Fresh.Start(this)) return;

			StartRace();
			float z = MarkerManager.Instance.joints.GetPositionZ() + 100;
			int coins = PoolsManager.GetPoolActiveElements<Telretor.Application.Entities.Coin>().Count();
			int boosts = PoolsManager.GetPoolActiveElements<Telretor.Application.Entities.Boost>().Count();
			for (int i = 0; i < 200; i++)
			{
				TableGenerator.SpawnCoinOrBoost(0, z);
			}

			int coinsAdded = PoolsManager.GetPoolActiveElements<Telretor.Application.Entities.Coin>().Count() - coins;
			int boostsAdded = PoolsManager.GetPoolActiveElements<Telretor.Application.Entities.Boost>().Count() - boosts;
			Assert.True(coinsAdded > 0);
			Assert.InRange(boostsAdded, coinsAdded / 3 - 1, coinsAdded / 3 + 1);
		}

		[Fact]
		public void AnUnsteeredPenLosesAndTheGameOverVideoSkipsTheLevel()
		{
			if (Fresh.Start(this)) return;

			Session game = StartRace();
			WaitWhile(game, State.GAME, 120);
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

			// The video skips the level.
			NextRace(game, "video");
			Assert.Equal(State.GAME, StatesManager.currentState);
			Assert.Equal(2, CounterManager.values.level);
		}

		[Fact]
		public void ACoinPaysOneABotHitPaysThreeAndABoostSpeedsThePenUp()
		{
			if (Fresh.Start(this)) return;

			Session game = StartRace();
			Pilot pilot = new Pilot(game);
			pilot.seek = new string[0];
			float speed = Speed(pilot);
			// A boost of the track or a bot hit on the way speeds the pen up again: after is
			// measured once the last of them is over.
			float last = Time.time;
			Action boost = () => last = Time.time;
			Telretor.Application.Events.BoostCollected += boost;
			Telretor.Application.Events.BotBoost += boost;
			Vector3 pen = MarkerManager.Instance.joints.transform.position;
			TableGenerator.SpawnBoost(pen.x, pen.z + 4);
			Steer(pilot, 0.3f);
			float boosted = Speed(pilot);
			float boostOver = SettingsManager.application.boostAccelerationTime + SettingsManager.application.boostTime;
			float after;
			float start;
			do
			{
				Steer(pilot, last + boostOver - Time.time);
				start = Time.time;
				after = Speed(pilot);
			}
			while (start < last + boostOver);
			Assert.True(boosted > speed + 10 && after < boosted - 10, speed + " " + boosted + " " + after + pilot.screen);

			// The pen can be lost on the way: a revive goes on with the traps ahead cleared.
			if (StatesManager.currentState != State.GAME)
			{
				Revive(game);
				WaitWhile(game, State.TUTORIAL, 10);
			}

			int collected = 0;
			int hits = 0;
			Telretor.Application.Events.CoinCollected += () => collected++;
			Telretor.Application.Events.BotBoost += () => hits++;
			pen = MarkerManager.Instance.joints.transform.position;
			TableGenerator.SpawnCoin(pen.x, pen.z + 3);
			int coins = Shown(game.Execute("show"), "coins");
			int shown = Shown(game.Execute("wait 0.3"), "coins");
			Assert.True(collected > 0);
			Assert.Equal(coins + collected + 3 * hits, shown);

			// A run that ends before a bot is hit can pay a mission on the way to the next one, so
			// each run is counted from its start.
			Telretor.Application.Events.LevelStarted += () => { coins = CounterManager.values.currency; collected = 0; hits = 0; };
			RaceUntil(game, () => hits > 0, "bot");
			Assert.Equal(coins + collected + 3 * hits, CounterManager.values.currency);
		}

		private static void Steer(Pilot pilot, float seconds)
		{
			for (float end = Time.time + seconds; Time.time < end;)
			{
				pilot.Step();
			}
		}

		/// <summary>The pen's speed over the next quarter second.</summary>
		private static float Speed(Pilot pilot)
		{
			float z = MarkerManager.Instance.joints.GetPositionZ();
			float time = Time.time;
			Steer(pilot, 0.25f);
			return (MarkerManager.Instance.joints.GetPositionZ() - z) / (Time.time - time);
		}

		[Fact]
		public void PassingTheBotsBringsThePenToFirstPlaceWithTheCrown()
		{
			if (Fresh.Start(this)) return;

			Session game = StartRace(SlowBots);
			Assert.Contains("place 25\n", game.Execute("wait 0.1"));

			Pilot pilot = RaceUntil(game, () => StatesManager.currentState == State.GAME && BotsManager.playerPosition == 1);
			pilot.Step();
			Assert.Equal(1, Shown(pilot.screen, "position"));
			Assert.Contains("place 1  crown", pilot.screen);
		}

		[Fact]
		public void AFinishRaisesTheSavedLevelAndNextStartsANewTrack()
		{
			if (Fresh.Start(this)) return;

			Session game = StartRace();
			SettingsManager.application.bonusProbability = 0;
			RaceUntil(game, Finished);

			Assert.Equal(BotsManager.playerPosition == 1 ? State.COMPLETE : State.MISSION, StatesManager.currentState);
			Assert.Equal(2, StorageManager.GetInt("values.level", 0));

			Leave(game, State.COMPLETE, "continue");
			WaitWhile(game, State.MISSION, 5);
			bool podium = BotsManager.playerPosition <= 3;
			Assert.Equal(podium ? State.FINISH : State.GAMEOVER, StatesManager.currentState);

			NextRace(game, podium ? "next" : "restart");
			Assert.Equal(State.GAME, StatesManager.currentState);
			Assert.InRange(MarkerManager.Instance.joints.GetPositionZ(), 0, 100);
			Assert.Contains("LEVEL 2", game.Execute("show"));
		}

		[Fact]
		public void FallingOffABridgeLoses()
		{
			if (Fresh.Start(this)) return;

			Session game = StartRace();
			RaceUntil(game, () => StatesManager.currentState == State.LOSE && !Physics.Raycast(MarkerManager.Instance.joints.transform.position + Vector3.up, Vector3.down, out RaycastHit hit, 5f, LayerMask.GetMask("Ground")), "edge");
			WaitWhile(game, State.LOSE, 5);
			Assert.Contains(StatesManager.currentState, new[] { State.REVIVE, State.MISSION });
		}

		[Fact]
		public void FirstPlaceOffersTheBonusLevelWhoseCoinsAreCounted()
		{
			if (Fresh.Start(this)) return;

			Session game = WinARace(100);
			Assert.Equal(State.COMPLETE, StatesManager.currentState);
			Assert.Contains("buttons: bonus, nothanks", game.Execute("wait 1"));

			game.Execute("click bonus");
			WaitWhile(game, State.COMPLETE, 5);
			WaitWhile(game, State.TUTORIAL, 10);
			Assert.True(PatternManager.isBonusLevel);
			int coins = CounterManager.values.currency;
			Pilot pilot = RaceUntil(game, () => !Pilot.Racing() && MarkerManager.Instance.joints.GetPositionZ() >= SettingsManager.application.bonusLevelDistance, "coin");
			int bonus = Shown(pilot.screen, "bonus");
			Assert.True(bonus > 0);
			Assert.Equal(coins + bonus, CounterManager.values.currency);
		}

		[Fact]
		public void TheWinterLevelIsOfferedAfterTheFirstGameThenEveryFiveToSevenAndGoRacesIt()
		{
			if (Fresh.Start(this)) return;

			Session game = StartRace();
			var offers = new System.Collections.Generic.List<int>();
			while (offers.Count < 2)
			{
				WaitWhile(game, State.GAME, 120);
				EndRun(game, false);
				if (StatesManager.currentState == State.OBSERVE)
				{
					offers.Add(CounterManager.values.games);
					Assert.Equal(PatternManager.Location.NEWYEAR, PatternManager.currentLocation);
					// No thanks goes on to a normal level; Go, after its rewarded ad, races the winter one.
					bool go = offers.Count == 2;
					NextRace(game, go ? "go" : "nothanks");
					Assert.Equal(State.GAME, StatesManager.currentState);
					Assert.Equal(go, PatternManager.currentLocation == PatternManager.Location.NEWYEAR);
				}
			}
			Assert.Equal(1, offers[0]);
			Assert.InRange(offers[1] - offers[0], 5, 7);
		}

		[Fact]
		public void ReviveGoesOnFromWhereThePenWasLostWithTheTrapsAheadCleared()
		{
			if (Fresh.Start(this)) return;

			Session game = StartRace();
			WaitWhile(game, State.GAME, 120);
			float z = MarkerManager.Instance.joints.GetPositionZ();
			Revive(game);

			string screen = game.Execute("wait 0.1");
			Assert.Contains(StatesManager.currentState, new[] { State.TUTORIAL, State.GAME });
			Assert.InRange(MarkerManager.Instance.joints.GetPositionZ(), z - 10, z + 10);
			Assert.Contains("  ground ", screen);
			Assert.DoesNotContain("  trap ", screen);
		}

		[Fact]
		public void TheFinishScreensSharePaysTwentyAndRateOpensTheStorePage()
		{
			if (Fresh.Start(this)) return;

			Session game = WinARace(0);
			// An odd game count offers share or rate: a race that needed a revive or another run
			// counted more games.
			if (CounterManager.values.games % 2 == 0)
			{
				CounterManager.values.games++;
			}
			Leave(game, State.COMPLETE, "continue");
			WaitWhile(game, State.MISSION, 5);
			string screen = game.Execute("wait 1");
			Assert.Equal(State.FINISH, StatesManager.currentState);

			Assert.Equal(1, CounterManager.values.games % 2);
			string button = screen.Contains("share,") ? "share" : "rate";
			Assert.Contains(button + ",", screen);

			int coins = CounterManager.values.currency;
			var written = new System.IO.StringWriter();
			System.IO.TextWriter output = Console.Out;
			Console.SetOut(written);
			game.Execute("click " + button);
			game.Execute("wait 3");
			Console.SetOut(output);

			Assert.Contains("com.telretor.application", written.ToString());
			Assert.Equal(button == "share" ? State.GIFT : State.FINISH, StatesManager.currentState);
			Assert.Equal(coins + (button == "share" ? 20 : 0), CounterManager.values.currency);
		}
	}
}
