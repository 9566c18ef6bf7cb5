/*
 * Tracks a repeating timed reward from the "structure.rewards" JSON and keeps the cycle position,
 * and the timestamp it counts from, under "rewards.index" and "rewards.time". GetState checks
 * whether data.time seconds have passed and, if so, raises RewardBecameAvailable, whose handler
 * marks the state AVAILABLE. Presenting or receiving a reward sets the state to WAITING, so that
 * ApplicationUpdated polls again.
 */
namespace Telretor.Managers {
	public static class RewardsManager {
		[System.Serializable]
		public class Data {
			public int   time;
			public int   delay;
			public bool  reset;
			public Value[] values;
		}

		[System.Serializable]
		public class Value {
			public int   currency;
		}

		public static int  index;

		public static Data data;

		public enum State {
			NONE,
			RESET,
			WAITING,
			AVAILABLE
		}

		private static State state;

		public static void Initialize() {
			data = Json.Get<Data>("structure.rewards");

			if (StorageManager.GetInt("rewards.time", 0) == 0) {
				// On the first run the start is backdated so only data.delay seconds remain; with
				// time 3600 and delay 60, the stored time is 3540 seconds before now.
				StorageManager.SetInt("rewards.time", Times.Now() - data.time + data.delay);
				StorageManager.Save();
			} else {
				index = StorageManager.GetInt("rewards.index", 0);
			}

			GetState();
			Subscribe();
		}

		private static void Subscribe() {
			Events.RewardPresented += OnRewardPresented;
			Events.RewardReceived += OnRewardReceived;
			Events.RewardBecameAvailable += OnRewardBecameAvailable;
			Events.ApplicationUpdated += OnApplicationUpdated;
		}

		private static void Unsubscribe() {

		}

		private static void OnRewardPresented() {
			state = State.WAITING;
		}

		private static void OnRewardReceived() {
			UpdateIndex();

			state = State.WAITING;
		}

		private static void OnRewardBecameAvailable() {
			// Outside reset mode, the countdown restarts at the moment the reward becomes
			// available.
			if (!data.reset) UpdateTime();

			state = State.AVAILABLE;
		}
		
		private static void OnApplicationUpdated() {
			if (state != State.WAITING) return;

			GetState();
		}

		private static void UpdateIndex() {
			if ((index += 1) == data.values.Length) index = 0;
			StorageManager.SetInt("rewards.index", index);
			StorageManager.Save();
		}

		private static void UpdateTime() {
			StorageManager.SetInt("rewards.time", Times.Now());
			StorageManager.Save();
		}

		private static void Reset() {
			index = 0;
			StorageManager.SetInt("rewards.index", index);
			StorageManager.SetInt("rewards.time", Times.Now());
			StorageManager.Save();
		}

		public static State GetState() {
			if (Times.SecondsElapsedSince("rewards.time", data.time)) {
				// In reset mode, leaving the reward unclaimed for twice data.time sends the cycle
				// back to the first value and restarts the clock.
				if (data.reset && Times.SecondsElapsedSince("rewards.time", data.time * 2)) {
					Reset();
				}

				Events.OnRewardBecameAvailable();
			}

			return state;
		}

		public static int GetTime() {
			return StorageManager.GetInt("rewards.time", 0) + data.time;
		}
	}
}
