using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames.BasicApi.Multiplayer {
    /// <summary>
    /// Represents a player (a person who uses the game). This object cannot be constructed,
    /// it serves only as data.
    /// </summary>
    public class Player : PlayGamesUserProfile {
		/// <summary>
		/// Initializes a new instance of the <see cref="GooglePlayGames.BasicApi.Multiplayer.Player"/> class.
		/// </summary>
		/// <param name="displayName">Display name.</param>
		/// <param name="playerId">Player identifier.</param>
		/// <param name="avatarUrl">Avatar URL.</param>
        internal Player(string displayName, string playerId, string avatarUrl) 
            : base(displayName, playerId, avatarUrl) 
        {
        }
    }
}
