// Stand-in for the Play Games sign-in service behind UnityEngine.Social: no network. It signs the
// machine's user in, keeps the achievements and scores reported in this run, and prints the
// service's views to standard output. Only the members BoardsAndAchievements calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {

	public interface ILocalUser {
		bool authenticated { get; }
		string userName { get; }
		string id { get; }
		bool underage { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievementDescription {
		string id { get; }
		string title { get; }
		string unachievedDescription { get; }
	}

	public interface IAchievement {
		string id { get; }
	}
}

namespace UnityEngine {

	public static class Social {
		sealed class LocalUser : ILocalUser {
			public bool authenticated { get; set; }
			public string userName { get { return Environment.UserName; } }
			public string id { get { return Environment.UserName; } }
			public bool underage { get { return false; } }

			public void Authenticate(Action<bool> callback) {
				// Sign-in succeeds at once here, using the machine's user name as the id. The real
				// service can fail and calls back later.
				authenticated = true;
				callback(true);
			}
		}

		sealed class Achievement : IAchievement {
			public string id { get; set; }
		}

		static LocalUser user = new LocalUser();
		static List<IAchievement> achievements = new List<IAchievement>();
		internal static Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();

		public static ILocalUser localUser {
			get { return user; }
		}

		public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) {
			// This stub always returns no descriptions, whereas the real service lists those
			// defined for the game.
			callback(new IAchievementDescription[0]);
		}

		public static void LoadAchievements(Action<IAchievement[]> callback) {
			callback(achievements.ToArray());
		}

		public static void ReportProgress(string id, double progress, Action<bool> callback) {
			// The progress value is ignored, and each report appends a new entry.
			if (user.authenticated)
				achievements.Add(new Achievement { id = id });
			callback(user.authenticated);
		}

		public static void ReportScore(long score, string board, Action<bool> callback) {
			if (user.authenticated) {
				if (!scores.ContainsKey(board))
					scores[board] = new List<long>();
				scores[board].Add(score);
			}
			callback(user.authenticated);
		}

		public static void ShowAchievementsUI() {
			Console.WriteLine("Achievements: " + string.Join(", ", achievements.Select(a => a.id)));
		}
	}
}

namespace GooglePlayGames {

	public class PlayGamesPlatform {
		public static bool DebugLogEnabled;
		public static PlayGamesPlatform Instance = new PlayGamesPlatform();

		public static void Activate() {
		}

		// The board's scores, highest first.
		public void ShowLeaderboardUI(string board) {
			UnityEngine.Social.scores.TryGetValue(board, out List<long> scores);
			Console.WriteLine("Leaderboard " + board + ": " + string.Join(", ", (scores ?? new List<long>()).OrderByDescending(s => s)));
		}
	}
}
