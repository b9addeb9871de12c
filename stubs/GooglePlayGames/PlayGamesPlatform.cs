// Stand-in for the Google Play Games plug-in: once activated it is the Social platform, the local
// platform of the stand-in engine (the player signs in and out; scores and achievements kept in memory).
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		static PlayGamesPlatform s_Instance;

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance { get { if (s_Instance == null) InitializeInstance(new PlayGamesClientConfiguration.Builder().Build()); return s_Instance; } }

		public PlayGamesClientConfiguration Configuration { get; private set; }

		/// <summary>The first call sets the instance up; later calls keep it (and its signed-in player).</summary>
		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			if (s_Instance == null) s_Instance = new PlayGamesPlatform { Configuration = configuration };
		}

		/// <summary>Makes Play Games the Social platform.</summary>
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public bool IsAuthenticated() { return localUser.authenticated; }

		/// <summary>Signs the player out at once; the next sign-in signs them in again.</summary>
		public void SignOut() { SignOutLocalUser(); }
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public bool SavedGamesEnabled { get; private set; }

		public class Builder
		{
			bool m_SavedGames;
			public Builder EnableSavedGames() { m_SavedGames = true; return this; }
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration { SavedGamesEnabled = m_SavedGames }; }
		}
	}
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	/// <summary>The saved-games client that EnableSavedGames switches on; the game opens no saved game, so it has no members here.</summary>
	public interface ISavedGameClient { }
}
