
/*
 * Handles observe requests by changing the game state: to OBSERVE when the observe counter is 0 or
 * below, and to TUTORIAL otherwise. The level start and finish handlers are empty.
 */
namespace Telretor.Application.Managers
{
	public static class ObserveManager
	{
		public static void Initialize ()
		{
			Subscribe ();
		}

		private static void Subscribe ()
		{
			Events.ObserveRequested += OnObserveRequested;

			Events.LevelStarted += OnLevelStarted;
			Events.LevelFinished += OnLevelFinished;
		}

		private static void OnObserveRequested ()
		{
			if (CounterManager.values.observe <= 0)
				global::StatesManager.ChangeState (global::StatesManager.State.OBSERVE);

			else global::StatesManager.ChangeState (global::StatesManager.State.TUTORIAL);
		}

		private static void OnLevelStarted ()
		{
		}

		private static void OnLevelFinished ()
		{
		}
	}
}
