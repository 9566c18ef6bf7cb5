/*
 * Runs a cycle of timed presents loaded from the "structure.present" JSON, where each Value holds
 * a wait in seconds and a currency amount, and index selects the current one. Progress is kept in
 * StorageManager under "present.time", the moment the current wait began, and "present.index".
 * Initialize has to load data before calling Reset and GetState, because both read
 * data.values[index]. After that, ApplicationUpdated polls while the state is waiting, and
 * PresentReceived moves on to the next present.
 */
namespace Telretor.Managers {
	public static class PresentManager {
		[System.Serializable]
		public class Data {
			public Value[] values;
		}

		[System.Serializable]
		public class Value {
			public int   time;
			public int   currency;
		}

		public static int   index;
		public static Data  data;
		private static State state;

		public enum State {
			NONE,
			WAITING,
			AVAILABLE
		}

		public static void Initialize() {
			data = Json.Get<Data>("structure.present");
            Reset();
			GetState();
            Subscribe();
		}

		private static void Subscribe() {
			Events.PresentBecameAvailable += OnPresentBecameAvailable;
			Events.PresentReceived += OnPresentReceived;
			Events.ApplicationUpdated += OnApplicationUpdated;
		}

        private static void Unsubscribe() {

        }

		private static void OnPresentBecameAvailable() {
		}

		private static void OnPresentReceived() {
			Update();
			// The next present's wait starts now, so polling goes on until it is available.
			GetState();
		}

		private static void OnApplicationUpdated() {
			// Polling only while waiting means the available event fires once, on the change from
			// waiting to available.
			if (state != State.WAITING) return;

			if (GetState() == State.AVAILABLE) {
				Events.OnPresentBecameAvailable();
			}
		}

		private static void Update() {
			// Wraps back to the first present; for example, with three values, index 2 goes back
			// to 0.
			if ((index += 1) == data.values.Length) index = 0;

			Save(0);
		}

		private static void Reset() {
			if (StorageManager.GetInt("present.time", 0) == 0) {
				StorageManager.SetInt("present.time", Times.Now());
				StorageManager.SetInt("present.index", 0);
				StorageManager.Save();
            } else {
                index = StorageManager.GetInt("present.index", 0);
            }
		}

		private static void Save(int time = 0) {
			StorageManager.SetInt("present.index", index);
			StorageManager.SetInt("present.time", Times.Now() - time);
			StorageManager.Save();
		}

		public static State GetState() {
			if (Times.SecondsElapsedSince("present.time", data.values[index].time)) {
				return state = State.AVAILABLE;
			}

			return state = State.WAITING;
		}

		public static int GetTime() {
			return StorageManager.GetInt("present.time", 0) + data.values[index].time;
		}
	}
}
