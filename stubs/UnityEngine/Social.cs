// Stand-in for UnityEngine's Social API and UnityEngine.SocialPlatforms (ILocalUser, IUserProfile):
// no platform to sign in to, so the local user never authenticates, reports call back false and the
// platform's screens are not shown.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static readonly ILocalUser user = new LocalUser();

        public static ILocalUser localUser
        {
            get { return user; }
        }

        /// <summary>Calls back false: nothing is reported.</summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }

        /// <summary>Calls back false: nothing is reported.</summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }

        public static void ShowAchievementsUI()
        {
        }

        public static void ShowLeaderboardUI()
        {
        }

        /// <summary>The local user, who is never signed in.</summary>
        private class LocalUser : ILocalUser
        {
            public bool authenticated
            {
                get { return false; }
            }

            public void Authenticate(Action<bool> callback)
            {
                if (callback != null)
                {
                    callback(false);
                }
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }
}
