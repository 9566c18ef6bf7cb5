// Stand-in for the Google Play Games plug-in (GooglePlayGames, GooglePlayGames.BasicApi) and the
// Android Play services types that the first commit's fragments under 002_Telretor/src/Com name.
// There is no Play Games service here: Activate only hands back the platform, and sign-in goes
// through UnityEngine.Social, where the local user never authenticates.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static readonly PlayGamesPlatform instance = new PlayGamesPlatform();

        private PlayGamesPlatform()
        {
        }

        public static PlayGamesPlatform Activate()
        {
            return instance;
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    /// <summary>Outcome of a Play Games request; the callers name no member, only the type.</summary>
    public enum ResponseStatus
    {
    }

    /// <summary>A Play Games player as seen by UnityEngine.Social.</summary>
    public class PlayGamesUserProfile : IUserProfile
    {
        internal PlayGamesUserProfile(string displayName, string playerId, string avatarUrl)
        {
        }
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public class GoogleApiClient
    {
    }

    public class PendingResult<R>
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
