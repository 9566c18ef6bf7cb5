/*
 * Keeps the player's counters in one static Values struct. Currency, level and games are loaded
 * from StorageManager by Reset and written back by Save, while revive and observe live only in
 * memory. Start, menu and Reset reload the counters, game-end events save and refill the single
 * revive, level success raises and saves the level, and level start counts games.
 */
using UnityEngine;
using Telretor.Managers;

namespace Telretor.Application.Managers
{
    public static class CounterManager
    {
        public struct Values
        {
            public int currency;
            public int level;
            public int games;
            public int revive;
            public int observe;
        }

        public static Values values;

        /// <summary>
        /// Revive is set to 1 before any load, so it holds a value even before the first Reset.
        /// </summary>
        public static void Initialize ()
        {
            Subscribe ();

            ResetRevive ();
        }

        public static void Subscribe ()
        {
            Application.Events.ApplicationStarted += OnApplicationStarted;

            Application.Events.Reset += OnReset;

            Application.Events.Menu += OnMenu;
            Application.Events.Game += OnGame;
            Application.Events.GameOver += OnGameOver;
            Application.Events.Finish += OnFinish;
            Application.Events.Complete += OnComplete;
            Application.Events.Lose += OnLose;

            Application.Events.Observe += OnObserve;

            Application.Events.LevelSucceed += OnLevelSucceed;
            Application.Events.LevelFailed += OnLevelFailed;
            Application.Events.LevelStarted += OnLevelStarted;
            Application.Events.LevelFinished += OnLevelFinished;

            Application.Events.ObserveRequested += OnObserveRequested;
        }

        public static void Unsubscribe ()
        {

        }

        /// <summary>
        /// Observe is redrawn at start only once at least one game has been played.
        /// </summary>
        public static void OnApplicationStarted ()
        {
            Reset ();

            if (values.games > 0)
            {
                ResetObserve();  
            }
        }
        
        private static void OnMenu (int parameter)
        {
            Reset ();
        }

        private static void OnGame (int parameter)
        {

        }

        private static void OnGameOver (int parameter)
        {
            Save ();
            ResetRevive ();
        }

        private static void OnFinish (int parameter)
        {
            Save ();
            ResetRevive ();
        }

        private static void OnComplete (int parameter)
        {
            Save ();
            ResetRevive ();
        }

        /// <summary>
        /// Saves without refilling revive, so ApplicationManager's delayed OnLose can spend the one
        /// revive before a later game over restores it.
        /// </summary>
        private static void OnLose (int parameter)
        {
            Save ();
        }

        private static void OnObserve (int parameter)
        {
            ResetObserve ();
        }

        /// <summary>
        /// Pre-increment, so the leaderboard receives the new level: level 1 becomes 2 and 2 is
        /// posted.
        /// </summary>
        private static void OnLevelSucceed ()
        {
            Platform.Services.UpdateLeaderboard (0, ++values.level);

            Save ();
        }

        private static void OnLevelFailed ()
        {
        }

        /// <summary>
        /// Bonus levels neither count as a game nor lower observe; winter levels count but leave
        /// observe as it is.
        /// </summary>
        private static void OnLevelStarted ()
        {
            if (!PatternManager.isBonusLevel) 
            {
                values.games++;
                if (!GeneratorManager.winter)
                {
                    values.observe--;
                }
            }
        }

        private static void OnLevelFinished ()
        {
        }

        private static void OnObserveRequested ()
        {
            
        }

        private static void OnReset ()
        {
            Reset ();
        }

        private static void OnSave ()
        {
            Save ();
        }

        /// <summary>
        /// Unsaved changes are dropped: values come back from storage, with level defaulting to 1
        /// and currency and games to 0, and listeners receive the reloaded balance.
        /// </summary>
        private static void Reset ()
        {
            values.currency = StorageManager.GetInt ("values.currency", 0);
            values.level = StorageManager.GetInt ("values.level", 1);
            values.games = StorageManager.GetInt ("values.games", 0);
            ResetRevive ();

            Events.OnCurrencyChanged (values.currency);
        }

        private static void ResetRevive ()
        {
            values.revive = 1;
        }

        private static void ResetObserve ()
        {
            values.observe = Math.Random(5, 7);
        }

        /// <summary>
        /// Only these three counters are persisted; StorageManager.Save runs after all three are
        /// set.
        /// </summary>
        public static void Save ()
        {
            StorageManager.SetInt  ("values.currency", values.currency);
            StorageManager.SetInt  ("values.level", values.level);
            StorageManager.SetInt  ("values.games", values.games);
            StorageManager.Save ();
        }

        /// <summary>
        /// The event receives the balance from before the addition.
        /// </summary>
        public static void AddCurrency (int value = 1)
        {
            values.currency += value;
            Events.OnCurrencyChanged (values.currency - value);
        }

        public static void RemoveCurrency (int value = 1)
        {
            values.currency -= value;
            // The event receives the balance from before the removal.
            Events.OnCurrencyChanged (values.currency + value);
        }
    }
}
