/*
 * Tracks a once-a-day reward with a timestamp kept in PlayerPrefs under "dailyReward". CheckDaily
 * grants the reward and restamps it once more than 86400 seconds have passed, and Hours, Minutes
 * and Seconds split the remaining wait into clock parts.
 */
using Telretor.Entities;
using Telretor.Application.Entities;
using Telretor.Application.Generators;
using DG.Tweening;
using DG;

namespace Telretor.Application.Managers
{
    public static class DailyManager
    {
        private static int dayLength = 86400;

        public static void Initialize()
        {
            Subscribe();
        }

        private static void Subscribe()
        {
        }

        public static bool CheckDaily()
        {
            // With no saved key the stamp counts as 0. Granting writes the current time, so the
            // next grant needs another full day.
            if(UnityEngine.PlayerPrefs.GetInt("dailyReward", 0) + dayLength < Times.Now())
            {
                UnityEngine.PlayerPrefs.SetInt("dailyReward", Times.Now());
                return true;
            }
            return false;
        }

        public static int Hours()
        {
            // The remaining time is stamp + 86400 − now. For example, 3725 seconds left gives 1
            // hour, 2 minutes and 5 seconds. These values turn negative once the day has passed.
            return (UnityEngine.PlayerPrefs.GetInt("dailyReward", 0) + dayLength - Times.Now()) / 60 / 60;
        }

        public static int Minutes()
        {
            return (UnityEngine.PlayerPrefs.GetInt("dailyReward", 0) + dayLength - Times.Now()) / 60 % 60;
        }

        public static int Seconds()
        {
            return (UnityEngine.PlayerPrefs.GetInt("dailyReward", 0) + dayLength - Times.Now()) % 60;
        }
    }
}
