/*
 * Keeps one flag saying whether a level is running and turns game-flow events into level events.
 * Game starts a level only when none is running. Complete, Mission and Finish report success and
 * end a level only while one is running, and Reset ends a running level. The flag changes only in
 * the LevelStarted and LevelFinished handlers, so it follows those events.
 */
using Telretor.Entities;
using Telretor.Application.Entities;
using Telretor.Application.Generators;
using DG.Tweening;
using DG;

namespace Telretor.Application.Managers
{
    public static class LevelsManager
    {
        private static bool state;

        public static void Initialize()
        {
            Subscribe();
        }

        private static void Subscribe()
        {
            Events.Reset+=OnReset;
            Events.Game+=OnGame;
            Events.Lose+=OnLose;
            Events.Finish+=OnFinish;
            Events.Complete+=OnComplete;
            Events.Mission+=OnComplete;

            Events.LevelStarted+=OnLevelStarted;
            Events.LevelFinished+=OnLevelFinished;
        }

        private static void OnReset()
        {
            if (state)
            {
                // Reset ends a running level without reporting success or failure.
                Events.OnLevelFinished();
            }
            state = false;
        }

        private static void OnGame(int parameter)
        {
            if (!state)
            {
                Events.OnLevelStarted();
            }
        }

        private static void OnLose(int parameter)
        {
            // Unlike the other outcomes, this does not check state, so failure and finish are
            // raised even with no level running.
            Events.OnLevelFailed();
            Events.OnLevelFinished();
        }

        private static void OnComplete(int parameter)
        {
            if (state)
            {
                if (!PatternManager.isBonusLevel)
                {
                    Events.OnLevelSucceed();
                }

                Events.OnLevelFinished();
            }
        }

        private static void OnFinish(int parameter)
        {
            if (state)
            {
                // Bonus levels, and scheme 8 on Finish, report no success but still end the level.
                if (!PatternManager.isBonusLevel && GeneratorManager.schemeIndex!=8)
                {
                    Events.OnLevelSucceed();
                }

                Events.OnLevelFinished();
            }
        }

        private static void OnLevelStarted()
        {
            state = true;
        }

        private static void OnLevelFinished()
        {
            state = false;
        }

        public static float GetLevelDistanceProgress()
        {
            if(MarkerManager.Instance.joints==null)
            return 0;

            // Progress is the joints' Z position divided by the level length, for example against
            // 1500 in a regular level. Nothing here clamps it.
            return MarkerManager.Instance.joints.GetPositionZ() / GetLevelDistance();
        }

        public static int GetLevelDistance()
        {
            // Bonus levels take their length from settings. All other levels are 1500 units long.
            if (PatternManager.isBonusLevel)
            {
                return SettingsManager.application.bonusLevelDistance;
            }
            else
            {
                return 1500;
            }
        }
    }
}
