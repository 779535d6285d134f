// Stand-in for the game engine's social API (UnityEngine.Social and UnityEngine.SocialPlatforms):
// each call goes to Social.Active, the platform that a games service installs.
using System;

namespace UnityEngine
{
	public static class Social
	{
		/// <summary>
		/// Starts as null here, so every Social call throws until a platform is set. Unity supplies
		/// a default platform.
		/// </summary>
		public static SocialPlatforms.ISocialPlatform Active { get; set; }

		public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportScore (long score, string board, Action<bool> callback) { Active.ReportScore (score, board, callback); }
		public static void ReportProgress (string achievementID, double progress, Action<bool> callback) { Active.ReportProgress (achievementID, progress, callback); }
		public static void LoadAchievements (Action<SocialPlatforms.IAchievement[]> callback) { Active.LoadAchievements (callback); }
		public static void LoadScores (string leaderboardID, Action<SocialPlatforms.IScore[]> callback) { Active.LoadScores (leaderboardID, callback); }
		public static void ShowAchievementsUI () { Active.ShowAchievementsUI (); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public enum TimeScope { Today, Week, AllTime }

	public interface ILocalUser
	{
		string id { get; }
		void Authenticate (Action<bool> callback);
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
		DateTime date { get; }
		string userID { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore (long score, string board, Action<bool> callback);
		void ReportProgress (string achievementID, double progress, Action<bool> callback);
		void LoadAchievements (Action<IAchievement[]> callback);
		void LoadScores (string leaderboardID, Action<IScore[]> callback);
		void ShowAchievementsUI ();
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	/// <summary>The iOS platform: not used on Android, where its calls only print.</summary>
	public static class GameCenterPlatform
	{
		/// <summary>
		/// Empty here; in Unity it turns the iOS achievement banner on or off.
		/// </summary>
		public static void ShowDefaultAchievementCompletionBanner (bool value) { }
		public static void ShowLeaderboardUI (string leaderboardID, TimeScope timeScope) { Debug.Log ("GameCenter leaderboard " + leaderboardID); }
	}
}
