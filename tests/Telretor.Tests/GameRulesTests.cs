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
				var storage = MissionManager.data.dailyMissionsStorage[(int)mission.type];
				Assert.InRange(mission.reward, storage.minReward, storage.maxReward);
				Assert.InRange(mission.reachValue, storage.minReachValue, storage.maxReachValue);
				Assert.True(storage.minReward < 10 || mission.reward % 10 == 0);
			}

			GameEvents.OnMenu(0);
			Assert.Equal(first, MissionManager.dailyMissions);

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

			StatesManager.ChangeState(StatesManager.State.STORE);
			StatesManager.ChangeState(StatesManager.State.STORE);
			Assert.Equal(1, changes);
			Assert.Equal(StatesManager.State.MENU, StatesManager.previousState);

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
	}
}
