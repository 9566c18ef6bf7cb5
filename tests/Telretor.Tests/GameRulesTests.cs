using System.Linq;

using UnityEngine;
using Xunit;

using Player;
using Telretor.Application.Managers;

using GameEvents = Telretor.Application.Events;

namespace Telretor.Tests
{
	/// <summary>
	/// The game's plain rules, in the game as the Player starts it: counters, items, the daily
	/// missions and the states.
	/// </summary>
	public class GameRulesTests
	{
		private readonly string folder = Fresh.NewFolder();

		public void WinALevelAndEarnCoins()
		{
			new Session();
			Assert.Equal(1, CounterManager.values.level);

			int reported = -1;
			GameEvents.CurrencyChanged += balance => reported = balance;
			CounterManager.AddCurrency(30);
			Assert.Equal(0, reported);
			GameEvents.OnLevelSucceed();

			Assert.Equal(30, CounterManager.values.currency);
			Assert.Equal(2, CounterManager.values.level);
		}

		public void StartAgain()
		{
			new Session();

			Assert.Equal(30, CounterManager.values.currency);
			Assert.Equal(2, CounterManager.values.level);
		}

		[Fact]
		public void CountersAreSavedWhenALevelIsWon()
		{
			Fresh.Run(this, nameof(WinALevelAndEarnCoins), folder);
			Fresh.Run(this, nameof(StartAgain), folder);
		}

		public void UnlockItems()
		{
			new Session();
			ItemManager.DBItem locked = ItemManager.structure.markers.regular.First(item => item.state == ItemManager.ItemState.LOCKED);
			ItemManager.DBItem video = ItemManager.structure.markers.video[0];

			ItemManager.Save(locked, ItemManager.ItemState.AVAILABLE);
			ItemManager.Save(video, ItemManager.ItemState.LOCKED, true);
			PlayerPrefs.SetInt("unlocked", locked.index);
			PlayerPrefs.SetInt("video", video.index);
			PlayerPrefs.SetInt("videoCost", video.cost);
		}

		public void FindThemUnlocked()
		{
			new Session();
			ItemManager.DBItem unlocked = ItemManager.allItems.Single(item => item.index == PlayerPrefs.GetInt("unlocked"));
			ItemManager.DBItem video = ItemManager.allItems.Single(item => item.index == PlayerPrefs.GetInt("video"));

			Assert.Equal(ItemManager.ItemState.AVAILABLE, unlocked.state);
			Assert.Contains(unlocked, ItemManager.unlockItems);
			Assert.Equal(PlayerPrefs.GetInt("videoCost") - 1, video.cost);
			Assert.Equal(ItemManager.ItemState.LOCKED, video.state);
		}

		[Fact]
		public void ItemStatesAreSavedAndLoaded()
		{
			Fresh.Run(this, nameof(UnlockItems), folder);
			Fresh.Run(this, nameof(FindThemUnlocked), folder);
		}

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
