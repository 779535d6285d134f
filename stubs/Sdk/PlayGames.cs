// Stand-in for the Google Play games service (GooglePlayGames.PlayGamesPlatform): signs the local
// player in and keeps reported scores and achievement progress in a file of its own, so that they
// outlive a reinstall.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		class Entry : IScore, IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }
			public string leaderboardID { get { return id; } }
			public long value { get; set; }
			public DateTime date { get; set; }
			public string userID { get; set; }
		}

		class LocalUser : ILocalUser
		{
			public string id { get { return "local-player"; } }
			/// <summary>
			/// Reports success at once, with no sign-in screen or network, whereas a Google Play
			/// Games sign-in can fail or be cancelled by the player.
			/// </summary>
			public void Authenticate (Action<bool> callback)
			{
				Debug.Log ("Games service: signed in as " + id);
				callback (true);
			}
		}

		public static bool DebugLogEnabled;
		/// <summary>Host-facing: where the service keeps what it holds.</summary>
		public static string DataFile = "service.games";
		public static PlayGamesPlatform Instance { get; private set; }

		readonly LocalUser user = new LocalUser ();
		readonly Dictionary<string, Entry> scores = new Dictionary<string, Entry> ();
		readonly Dictionary<string, Entry> achievements = new Dictionary<string, Entry> ();

		public ILocalUser localUser { get { return user; } }

		public static PlayGamesPlatform Activate ()
		{
			Instance = new PlayGamesPlatform ();
			Instance.Load ();
			Social.Active = Instance;
			return Instance;
		}

		void Load ()
		{
			if (!File.Exists (DataFile))
				return;
			foreach (string[] p in File.ReadAllLines (DataFile).Select (l => l.Split ('\t'))) {
				if (p[0] == "score")
					scores[p[1]] = new Entry { id = p[1], value = long.Parse (p[2]), date = new DateTime (long.Parse (p[3])), userID = user.id };
				else
					achievements[p[1]] = new Entry { id = p[1], percentCompleted = double.Parse (p[2], CultureInfo.InvariantCulture) };
			}
		}

		void Save ()
		{
			File.WriteAllLines (DataFile, scores.Values.Select (s => "score\t" + s.id + "\t" + s.value + "\t" + s.date.Ticks)
				.Concat (achievements.Values.Select (a => "achievement\t" + a.id + "\t" + a.percentCompleted.ToString (CultureInfo.InvariantCulture))));
		}

		/// <summary>Keeps the best score per leaderboard.</summary>
		public void ReportScore (long score, string board, Action<bool> callback)
		{
			Debug.Log ("Games service: score " + score + " reported to " + board);
			if (!scores.ContainsKey (board) || scores[board].value < score) {
				scores[board] = new Entry { id = board, value = score, date = DateTime.Now, userID = user.id };
				Save ();
			}
			callback (true);
		}

		public void ReportProgress (string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log ("Games service: achievement " + achievementID + " at " + progress.ToString ("0.##", CultureInfo.InvariantCulture) + "%");
			if (!achievements.ContainsKey (achievementID) || achievements[achievementID].percentCompleted < progress) {
				achievements[achievementID] = new Entry { id = achievementID, percentCompleted = progress };
				Save ();
			}
			callback (true);
		}

		public void LoadAchievements (Action<IAchievement[]> callback) { callback (achievements.Values.ToArray<IAchievement> ()); }

		/// <summary>
		/// Gives at most the local player's one best entry for the board, whereas the real service
		/// also returns other players' scores.
		/// </summary>
		public void LoadScores (string leaderboardID, Action<IScore[]> callback)
		{
			callback (scores.Values.Where (s => s.id == leaderboardID).ToArray<IScore> ());
		}

		public void ShowAchievementsUI ()
		{
			Debug.Log ("Games service: achievements screen");
			foreach (Entry a in achievements.Values)
				Debug.Log ("  " + a.id + " " + a.percentCompleted.ToString ("0.##", CultureInfo.InvariantCulture) + "%");
		}

		public void ShowLeaderboardUI (string leaderboardID)
		{
			// Prints every stored score whatever leaderboardID is given, instead of opening the
			// leaderboard screen as Google Play Games does.
			Debug.Log ("Games service: leaderboard " + leaderboardID);
			foreach (Entry s in scores.Values)
				Debug.Log ("  " + s.id + " " + s.value);
		}
	}
}
