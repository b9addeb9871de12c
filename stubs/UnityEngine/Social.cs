// Stand-in for the Unity engine's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): the
// local platform, where the local player signs in and scores and achievement progress are kept in
// memory. ShowLeaderboardUI prints the leaderboards to standard output.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; }
		double percentCompleted { get; }
	}

	public interface IScore
	{
		string leaderboardID { get; }
		long value { get; }
	}

	public interface ILeaderboard
	{
		string id { get; set; }
		IScore[] scores { get; }
		void LoadScores(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		ILeaderboard CreateLeaderboard();
		void ShowLeaderboardUI();
	}

	/// <summary>The platform kept on this device: the player's best score per leaderboard and the highest progress per achievement.</summary>
	public class Local : ISocialPlatform
	{
		class User : ILocalUser
		{
			public bool authenticated { get; set; }
			public void Authenticate(Action<bool> callback) { authenticated = true; if (callback != null) callback(true); }
		}
		class Achievement : IAchievement { public string id { get; set; } public double percentCompleted { get; set; } }
		class Score : IScore { public string leaderboardID { get; set; } public long value { get; set; } }
		class Leaderboard : ILeaderboard
		{
			readonly Local m_Platform;
			public Leaderboard(Local platform) { m_Platform = platform; scores = new IScore[0]; }
			public string id { get; set; }
			public IScore[] scores { get; private set; }
			public void LoadScores(Action<bool> callback)
			{
				bool ok = m_Platform.localUser.authenticated;
				if (ok) scores = m_Platform.m_Scores.Values.Where(s => s.leaderboardID == id).ToArray<IScore>();
				if (callback != null) callback(ok);
			}
		}

		readonly User m_User = new User();
		readonly Dictionary<string, Achievement> m_Achievements = new Dictionary<string, Achievement>();
		readonly Dictionary<string, Score> m_Scores = new Dictionary<string, Score>();

		public ILocalUser localUser { get { return m_User; } }

		/// <summary>Signs the local player out (a platform that has a sign-out calls it).</summary>
		protected void SignOutLocalUser() { m_User.authenticated = false; }

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (m_User.authenticated)
			{
				Achievement a;
				if (!m_Achievements.TryGetValue(achievementID, out a)) m_Achievements[achievementID] = a = new Achievement { id = achievementID };
				a.percentCompleted = Math.Max(a.percentCompleted, progress);
			}
			if (callback != null) callback(m_User.authenticated);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Score best;
			if (m_User.authenticated && (!m_Scores.TryGetValue(board, out best) || best.value < score))
				m_Scores[board] = new Score { leaderboardID = board, value = score };
			if (callback != null) callback(m_User.authenticated);
		}

		public void LoadAchievements(Action<IAchievement[]> callback) { callback(m_Achievements.Values.ToArray<IAchievement>()); }

		public ILeaderboard CreateLeaderboard() { return new Leaderboard(this); }

		public void ShowLeaderboardUI()
		{
			Console.WriteLine("[Social] Leaderboards: " + string.Join(", ", m_Scores.Values.Select(s => s.leaderboardID + " " + s.value)));
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new Local();
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}
