/*
 * Keeps two kinds of player progress: lifetime counters for each MISSION_TYPE, stored in
 * PlayerPrefs, and a set of four daily missions, stored through StorageManager. Initialize reads
 * the daily-mission ranges from JSON, loads the counters and then subscribes the event handlers.
 * Each handler turns a game event into calls to OnMissionUpdate or OnDailyMissionUpdate, and both
 * save their change straight away. The daily set is loaded when the application starts.
 * CreateDaily builds a new set when no set is saved, or when UpdateDay (run on finish, game over
 * and menu) gets true from DailyManager.CheckDaily.
 */
using UnityEngine;

namespace Telretor.Application.Managers
{
	using System.Collections.Generic;
	using Telretor.Entities;
	using Telretor.Entities.Controllers;
	using Telretor.Managers;

	public static class MissionManager
	{
		#region Enums
		public enum MISSION_TYPE
		{
			NONE = 0,
			LEVEL,
			DAY,
			FIRSTPOS,
			FIRSTPOS_CHILD,
			FIRSTPOS_BATH,
			FIRSTPOS_KITCHEN,
			FIRSTPOS_GARAGE,
			FIRSTPOS_SHOP,
			FIRSTPOS_GARDEN,
			FIRSTPOS_CAVE,
			UNLOCK_SKIN,
			COLLECT_COIN,
			PLAY_GAME
		};

		public enum DAILY_MISSION_TYPE
		{
			PASS_OPPONENTS,
			HIT_OPPONENTS,
			COLLECT_COINS,
			GET_CROWN,
			USE_BOOST,
			PASS_DISTANCE,
			REACH_FINISH,
			WIN_RACE,
			WIN_CHRISTMAS,
		};

		public struct Mission
		{
			public MISSION_TYPE type;
			public int currentValue;
			public int parameter;
		}
		#endregion

		[System.Serializable]
		public class MissionsData
		{
			public DailyMissionStorage[] dailyMissionsStorage; 
		}
	
		[System.Serializable]
		public class DailyMissionStorage
		{
			public DAILY_MISSION_TYPE type;
			public int minReachValue;
			public int maxReachValue;
			public int minReward;
			public int maxReward;
		}
	

		public class DailyMission
		{
			public DAILY_MISSION_TYPE type;
			public int index;
			public int reachValue;
			public int value;
			public int reward;
			public bool rewardReceived;
		}

		/// <summary>
		/// Each entry's position in this list is its storage slot, so SaveDaily(i) and the
		/// "Mission.{i}.*" keys line up with dailyMissions[i].
		/// </summary>
		public static List<DailyMission> dailyMissions = new List<DailyMission>();
		/// <summary>
		/// Holds every MISSION_TYPE except NONE once Initialize has run. OnMissionUpdate indexes
		/// this dictionary directly, so updating NONE or updating before Initialize throws
		/// KeyNotFoundException.
		/// </summary>
		public static Dictionary<MISSION_TYPE, Mission> missions = new Dictionary<MISSION_TYPE, Mission>();


		public static MissionsData data;

		public static void Initialize()
		{
			data = Json.Get<MissionsData>("structure.missions");
			var missionsTypes = (MISSION_TYPE[])System.Enum.GetValues(typeof(MISSION_TYPE));

			// The loop starts at 1 to skip NONE. Enum concatenation uses the member name, so LEVEL
			// is stored under "mission_LEVEL" and starts at 0 when the key is absent.
			for (var index = 1; index < missionsTypes.Length; index++)
			{
				var mission = new Mission();
				mission.currentValue = PlayerPrefs.GetInt("mission_" + missionsTypes[index], 0);
				mission.type = missionsTypes[index];
				missions.Add(missionsTypes[index], mission);
			}
		
			// Subscribing comes after the dictionary is filled, because handlers index it as soon
			// as events fire.
			Subscribe();
		}
	
		private static void Subscribe()
		{
			Telretor.Events.ApplicationStarted += OnApplicationStarted;

			Events.LevelSucceed += OnLevelSucceed;
			Events.LevelFailed += OnLevelFailed;

			Events.Finish += OnFinish;
			Events.Menu += OnMenu;
			Events.GameOver += OnGameOver;

			Events.CoinCollected += OnCoinCollected;
			Events.Game += OnGame;
			Events.StoreItemBuy += OnItemBuy;
			Events.LevelFinished += OnLevelFinished;

			Events.BoostCollected += OnBoostCollected;
			Events.CharacterPositionChanged += OnCharacterPositionChanged;
		
			Events.BotBoost += OnBotBoost;

			//MissionUpdate
			Events.MissionUpdateRequest += OnMissionUpdate;
			Events.DailyMissionUpdateRequest += OnDailyMissionUpdate;
		}

		private static void OnApplicationStarted()
		{
			LoadDaily();
		}

		private static void OnBotBoost()
		{
			OnDailyMissionUpdate(DAILY_MISSION_TYPE.HIT_OPPONENTS, 1);
		}

		private static void OnCharacterPositionChanged()
		{
			// A better position than the last one counts as passing an opponent, and position 1
			// also counts toward the crown, so one change can advance both.
			if (BotsManager.playerPosition < BotsManager.lastPosition)
				OnDailyMissionUpdate(DAILY_MISSION_TYPE.PASS_OPPONENTS, 1);

			if (BotsManager.playerPosition == 1)
				OnDailyMissionUpdate(DAILY_MISSION_TYPE.GET_CROWN, 1);
		}

		private static void OnBoostCollected()
		{
			OnDailyMissionUpdate(DAILY_MISSION_TYPE.USE_BOOST, 1);
		}
	
		private static void OnLevelFinished()
		{
			// The player's Z position is truncated to an int and added as distance, so a finish at
			// z = 153.8 adds 153.
			OnDailyMissionUpdate(DAILY_MISSION_TYPE.PASS_DISTANCE, (int)((Base)MarkerManager.Instance.joints).GetPositionZ());

			// Progress of 0.99 or more counts as reaching the finish.
			if(LevelsManager.GetLevelDistanceProgress() >= 0.99f)
			{
				OnDailyMissionUpdate(DAILY_MISSION_TYPE.REACH_FINISH, 1);
			}
		}

		private static void OnGame(int parameter)
		{
			// Entering the game from PAUSE or LOSE is a resume or a revive, not a new run, so
			// PLAY_GAME is not counted. Scheme 7 is never counted either.
			if(global::StatesManager.previousState != global::StatesManager.State.PAUSE && global::StatesManager.previousState != global::StatesManager.State.LOSE)
				if(GeneratorManager.schemeIndex != 7) OnMissionUpdate(MISSION_TYPE.PLAY_GAME, 1);
		}
	
		private static void OnFinish(int parameter)
		{
			UpdateDay();
		}

		private static void OnGameOver(int parameter)
		{
			UpdateDay();
		}

		private static void OnMenu(int parameter)
		{
			UpdateDay();
		}

		private static void OnItemBuy()
		{
			OnMissionUpdate(MISSION_TYPE.UNLOCK_SKIN, 1);
		}

		private static void OnCoinCollected()
		{
			OnMissionUpdate(MISSION_TYPE.COLLECT_COIN, 1);
			OnDailyMissionUpdate(DAILY_MISSION_TYPE.COLLECT_COINS, 1);
		}

		private static void OnMissionUpdate(MISSION_TYPE index, int value)
		{
			// The stored struct is rebuilt with only currentValue set. Example: COLLECT_COIN at 5
			// plus 1 saves 6 under "mission_COLLECT_COIN" and reports 6 through OnMissionUpdated.
			var mission = new Mission();
			mission.currentValue = missions[index].currentValue + value;
			missions[index] = mission;

			PlayerPrefs.SetInt("mission_" + index, mission.currentValue);
			Events.OnMissionUpdated(index, mission.currentValue);
		}

		private static void OnDailyMissionUpdate(DAILY_MISSION_TYPE type, int value)
		{
			// Every daily mission of the matching type is increased, and only that slot is saved.
			// The value is added as given and is not compared with reachValue.
			for (int i = 0; i < dailyMissions.Count; i++)
			{
				if (dailyMissions[i].type == type)
				{
					dailyMissions[i].value += value;
					SaveDaily(i);
				}
			}
		}

		private static void OnLevelSucceed()
		{
			// Positions 1 to 3 count as a race win, and a win in winter also counts toward
			// WIN_CHRISTMAS.
			if (BotsManager.playerPosition <= 3)
			{
				OnDailyMissionUpdate(DAILY_MISSION_TYPE.WIN_RACE, 1);
				if (GeneratorManager.winter) OnDailyMissionUpdate(DAILY_MISSION_TYPE.WIN_CHRISTMAS, 1);
			}
		
			// Scheme 7 is left out of every lifetime level counter, the same as in OnGame.
			if(GeneratorManager.schemeIndex != 7)
			{
				OnMissionUpdate(MISSION_TYPE.LEVEL, 1);

				if (BotsManager.playerPosition == 1)
				{
					OnMissionUpdate(MISSION_TYPE.FIRSTPOS, 1);

					// The scheme number decides the location counter here, and the order is not
					// the enum's order: scheme 1 maps to KITCHEN and scheme 2 maps to BATH.
					switch (GeneratorManager.schemeIndex)
					{
						case 0: OnMissionUpdate(MISSION_TYPE.FIRSTPOS_CHILD, 1); break;
						case 1: OnMissionUpdate(MISSION_TYPE.FIRSTPOS_KITCHEN, 1); break;
						case 2: OnMissionUpdate(MISSION_TYPE.FIRSTPOS_BATH, 1); break;
						case 3: OnMissionUpdate(MISSION_TYPE.FIRSTPOS_GARAGE, 1); break;
						case 4: OnMissionUpdate(MISSION_TYPE.FIRSTPOS_GARDEN, 1); break;
						case 5: OnMissionUpdate(MISSION_TYPE.FIRSTPOS_SHOP, 1); break;
						case 6: OnMissionUpdate(MISSION_TYPE.FIRSTPOS_CAVE, 1); break;
					}
				}
			}

			
		}

		private static void OnLevelFailed()
		{

		}
	
		private static void LoadDaily()
		{
			// Slot 1 having a reachValue of 0 is taken to mean no set is saved, so a new set is
			// generated and saved instead of loading zeros.
			if (Telretor.Managers.StorageManager.GetInt("Mission." + 1 + ".reachValue", 0) == 0)
			{
				Debug.Log("Create");

				CreateDaily();

				return;
			}

			dailyMissions.Clear();

			// The slot count of 4 has to match CreateDaily. The "isRecived" key spelling has to
			// match SaveDaily, or rewardReceived loads as false.
			for (int i = 0; i < 4; i++)
			{
				var newMission = new DailyMission();
				newMission.index = i;
				newMission.value = Telretor.Managers.StorageManager.GetInt("Mission." + i + ".value", 0);
				newMission.type = (DAILY_MISSION_TYPE) Telretor.Managers.StorageManager.GetInt("Mission." + i + ".type", 0);
				newMission.reachValue = Telretor.Managers.StorageManager.GetInt("Mission." + i + ".reachValue", 0);
				newMission.reward = Telretor.Managers.StorageManager.GetInt("Mission." + i + ".reward", 0);
				newMission.rewardReceived = Telretor.Managers.StorageManager.GetBool("Mission." + i + ".isRecived");
			
				dailyMissions.Add(newMission);
			}
		
			Events.OnMissionCreated();
		}

		/// <summary>
		/// An index of -1 writes every slot. Any other index writes only that slot and must be a
		/// valid position in dailyMissions.
		/// </summary>
		public static void SaveDaily(int index = -1)
		{
			if (index == -1)
			{
				for (int i = 0; i < dailyMissions.Count; i++)
				{
					Telretor.Managers.StorageManager.SetInt("Mission." + i + ".value", dailyMissions[i].value);
					Telretor.Managers.StorageManager.SetInt("Mission." + i + ".type", (int)dailyMissions[i].type);
					Telretor.Managers.StorageManager.SetInt("Mission." + i + ".reachValue", dailyMissions[i].reachValue);
					Telretor.Managers.StorageManager.SetInt("Mission." + i + ".reward", dailyMissions[i].reward);
					Telretor.Managers.StorageManager.SetBool("Mission." + i + ".isRecived", dailyMissions[i].rewardReceived);
				}
			}

			else
			{
				Telretor.Managers.StorageManager.SetInt("Mission." + index + ".value", dailyMissions[index].value);
				Telretor.Managers.StorageManager.SetInt("Mission." + index + ".type", (int)dailyMissions[index].type);
				Telretor.Managers.StorageManager.SetInt("Mission." + index + ".reachValue", dailyMissions[index].reachValue);
				Telretor.Managers.StorageManager.SetInt("Mission." + index + ".reward", dailyMissions[index].reward);
				Telretor.Managers.StorageManager.SetBool("Mission." + index + ".isRecived", dailyMissions[index].rewardReceived);
			}
		}

		private static void CreateDaily()
		{
			List<int> missionsTypes = new List<int>();
			dailyMissions.Clear();
		
			for (var i = 0; i < 4; i++)
			{
				// The random draw is retried until it gives a storage index not already picked, so
				// the four missions have distinct types. This needs the storage array to supply at
				// least four distinct indices, or the loop never exits.
				var newtype = false;
				var newTypeIndex = 0;
			
				while (!newtype)
				{
					newtype = true;
					newTypeIndex = Math.Random(0, data.dailyMissionsStorage.Length - 1);
			
					foreach (var type in missionsTypes)
					{
						if (type == newTypeIndex)
						{
							newtype = false;
						}
					}
				}

				missionsTypes.Add(newTypeIndex);

				var mission = new DailyMission();
				mission.index = i;	
				// The storage index is cast straight to the enum, so dailyMissionsStorage must
				// list its entries in DAILY_MISSION_TYPE order.
				mission.type = (DAILY_MISSION_TYPE)newTypeIndex;

				// When the minimum is 10 or more, Math.Random is called with an extra argument of
				// 10. Smaller ranges use the two-argument form.
				if (data.dailyMissionsStorage[newTypeIndex].minReward >= 10)
					mission.reward = Math.Random(data.dailyMissionsStorage[newTypeIndex].minReward, data.dailyMissionsStorage[newTypeIndex].maxReward, 10);
				else
					mission.reward = Math.Random(data.dailyMissionsStorage[newTypeIndex].minReward, data.dailyMissionsStorage[newTypeIndex].maxReward);
			
				if(data.dailyMissionsStorage[newTypeIndex].minReachValue >= 10)
					mission.reachValue = Math.Random(data.dailyMissionsStorage[newTypeIndex].minReachValue, data.dailyMissionsStorage[newTypeIndex].maxReachValue, 10);
				else 
					mission.reachValue = Math.Random(data.dailyMissionsStorage[newTypeIndex].minReachValue, data.dailyMissionsStorage[newTypeIndex].maxReachValue);
			
				mission.rewardReceived = false;
			
				mission.value = 0;
				dailyMissions.Add(mission);
			}

			// The whole new set is saved before listeners are told, so anything reading storage on
			// OnMissionCreated sees the new values.
			SaveDaily();
		
			Events.OnMissionCreated();
		}

		private static void UpdateDay()
		{
			if (DailyManager.CheckDaily())
			{
				CreateDaily();
				// Each daily rollover also adds one to the lifetime DAY counter.
				OnMissionUpdate(MISSION_TYPE.DAY, 1);
			}
		}
	}
}
