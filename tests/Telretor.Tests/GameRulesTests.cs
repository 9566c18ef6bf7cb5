/*
 * Checks the daily missions and their payout, the state changes, a spawn pattern and the
 * guillotine's swing in a game started through Fresh and a Session. A mission is completed by
 * setting its value to its reach value and then taken through the mission screen by click and wait
 * commands. Coins are read back from CounterManager. A stored preference is moved back in time to
 * make the game draw a new day's missions.
 */
using System.Linq;

using UnityEngine;
using Xunit;

using Player;
using Telretor.Application.Managers;

using GameEvents = Telretor.Application.Events;

namespace Telretor.Tests
{
	/// <summary>
	/// The game's plain rules, in the game as the Player starts it: the daily missions and their
	/// payout, and the states.
	/// </summary>
	public class GameRulesTests
	{
		[Fact]
		public void FourDifferentDailyMissionsAreDrawnEachDay()
		{
			if (Fresh.Start(this)) return;

			new Session();
			var first = MissionManager.dailyMissions.ToList();

			Assert.Equal(4, first.Select(mission => mission.type).Distinct().Count());
			foreach (var mission in first)
			{
				// Each mission must lie in the ranges stored for its type, and its reward must be
				// a multiple of 10 whenever the type's minimum reward is 10 or more.
				var storage = MissionManager.data.dailyMissionsStorage[(int)mission.type];
				Assert.InRange(mission.reward, storage.minReward, storage.maxReward);
				Assert.InRange(mission.reachValue, storage.minReachValue, storage.maxReachValue);
				Assert.True(storage.minReward < 10 || mission.reward % 10 == 0);
			}

			// Going to the menu again on the same day keeps the very same missions.
			GameEvents.OnMenu(0);
			Assert.Equal(first, MissionManager.dailyMissions);

			// Moving the stored daily time back by more than Times.Days() makes the next menu
			// visit draw four new mission objects.
			PlayerPrefs.SetInt("dailyReward", Times.Now() - Times.Days() - 1);
			GameEvents.OnMenu(0);
			Assert.NotSame(first[0], MissionManager.dailyMissions[0]);
			Assert.Equal(4, MissionManager.dailyMissions.Count);
		}

		[Fact]
		public void StatesChangeOnceAndNoneGoesBack()
		{
			if (Fresh.Start(this)) return;

			new Session();
			int changes = 0;
			GameEvents.StateChanged += (state, previous, parameter) => changes++;

			// A change to the state already current is not counted. The game starts in MENU, which
			// becomes the previous state.
			StatesManager.ChangeState(StatesManager.State.STORE);
			StatesManager.ChangeState(StatesManager.State.STORE);
			Assert.Equal(1, changes);
			Assert.Equal(StatesManager.State.MENU, StatesManager.previousState);

			// ChangeState with no argument goes back to the previous state, so the two states swap
			// places.
			StatesManager.ChangeState();
			Assert.Equal(StatesManager.State.MENU, StatesManager.currentState);
			Assert.Equal(StatesManager.State.STORE, StatesManager.previousState);
			Assert.Equal(2, changes);
		}

		[Fact]
		public void ACompletedMissionPaysItsRewardOnceEvenWhenTheScreenIsLeftAtOnce()
		{
			if (Fresh.Start(this)) return;

			Session game = new Session();
			game.Execute("wait 1");
			MissionManager.DailyMission mission = MissionManager.dailyMissions[0];
			mission.value = mission.reachValue;
			game.Execute("click mission");
			// Continue is clicked only 0.8 s after the screen opens, yet the full reward must be
			// paid; a second visit must pay nothing more.
			game.Execute("wait 0.8");
			game.Execute("click continue");
			game.Execute("wait 3");
			Assert.Equal(mission.reward, CounterManager.values.currency);

			game.Execute("click mission");
			game.Execute("wait 3");
			game.Execute("click continue");
			game.Execute("wait 3");
			Assert.Equal(mission.reward, CounterManager.values.currency);
		}

		[Fact]
		public void TheMissionScreenFillsItsBarsSilentlyWithTheSoundOffAndCountsTheWholeReward()
		{
			if (Fresh.Start(this)) return;

			Session game = new Session();
			game.Execute("wait 1");
			Audio.Sound.ChangeState(Audio.Sound.State.DISABLED);
			MissionManager.DailyMission mission = MissionManager.dailyMissions[0];
			mission.value = mission.reachValue;
			// Not a multiple of the counter's step of a twentieth.
			mission.reward = 150;
			var errors = new System.IO.StringWriter();
			// Error output is captured while the screen fills its bars and restored before the
			// asserts, so any error written with the sound off fails the first assert.
			System.IO.TextWriter error = System.Console.Error;
			System.Console.SetError(errors);
			game.Execute("click mission");
			string screen = game.Execute("wait 3");
			System.Console.SetError(error);

			Assert.Equal("", errors.ToString());
			Assert.Contains("[Currency]\n  coins: 150\n", screen);
			Assert.Equal(150, CounterManager.values.currency);
		}

		[Fact]
		public void AnAlcoholPatternGoesOnUntilItsLengthIsSpent()
		{
			if (Fresh.Start(this)) return;

			new Session().Execute("wait 1");
			var pattern = new Telretor.Application.Patterns.AlcoholPattern(35, 5, 110, false);
			pattern.Initialize();
			float z = 500;
			float length = 40;

			Assert.True(pattern.SpawnStep(ref z, ref length));
			length = 200;
			Assert.False(pattern.SpawnStep(ref z, ref length));
		}

		[Fact]
		public void AGuillotineSwingsBetweenItsTwoTilts()
		{
			if (Fresh.Start(this)) return;

			Session game = new Session();
			game.Execute("wait 1");
			var guillotine = Managers.PoolsManager.CreateElement<Telretor.Application.Entities.Guillotine>();
			guillotine.SetPosition(0, 23.8, 500);
			Transform blade = guillotine.transform.Find("blade");
			float left = 0;
			float right = 0;
			// Thirty waits of 0.1 s cover 3 s of swinging. Left and right start at 0, the pivot's
			// x, so they keep only the farthest reach on each side.
			for (int step = 0; step < 30; step++)
			{
				game.Execute("wait 0.1");
				left = System.Math.Min(left, blade.position.x);
				right = System.Math.Max(right, blade.position.x);
			}

			// 22 below its pivot, tilted 15 degrees either way.
			Assert.InRange(left, -5.8f, -5.6f);
			// 22 × sin 15° ≈ 22 × 0.259 ≈ 5.69, which lies inside both ranges.
			Assert.InRange(right, 5.6f, 5.8f);
		}
	}
}
