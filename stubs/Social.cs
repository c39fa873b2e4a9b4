// Stand-in for Unity's Social API (Game Center / Play Games sign-in), not the real service: a
// local user that always signs in and has no friends; what the game reports is kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {
	public interface IUserProfile {}
	public interface IAchievement {}
	public interface IAchievementDescription {}
	public interface ILocalUser : IUserProfile {
		void Authenticate(Action<bool> callback);
		void LoadFriends(Action<bool> callback);
		IUserProfile[] friends { get; }
		bool authenticated { get; }
	}
}

namespace UnityEngine {
	public static class Social {
		class LocalUser : ILocalUser {
			public bool authenticated { get; private set; }
			public IUserProfile[] friends { get { return new IUserProfile[0]; } }
			/// <summary>
			/// Signs in at once and reports success, whereas Unity's goes through the platform's
			/// sign-in and can fail.
			/// </summary>
			public void Authenticate(Action<bool> callback) { authenticated = true; callback(true); }
			public void LoadFriends(Action<bool> callback) { callback(true); }
		}
		class Achievement : IAchievement {
			public string m_id;
			public double m_progress;
			public override string ToString() { return m_id + " " + m_progress + "%"; }
		}
		static List<string> s_scores = new List<string>();
		static Dictionary<string, double> s_progress = new Dictionary<string, double>();
		public static ILocalUser localUser = new LocalUser();

		public static void ReportScore(long score, string board, Action<bool> callback) {
			s_scores.Add(board + " " + score);
			callback(true);
		}
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			s_progress[achievementID] = progress;
			callback(true);
		}
		public static void LoadAchievements(Action<IAchievement[]> callback) {
			callback(s_progress.Select(p => new Achievement { m_id = p.Key, m_progress = p.Value }).ToArray());
		}
		public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) {
			callback(new IAchievementDescription[0]);
		}
		/// <summary>
		/// Logs each reported score as board and score, whereas Unity opens the platform's
		/// leaderboard screen.
		/// </summary>
		public static void ShowLeaderboardUI() {
			foreach (string score in s_scores) Debug.Log("leaderboard: " + score);
		}
		public static void ShowAchievementsUI() {
			LoadAchievements(list => { foreach (IAchievement a in list) Debug.Log("achievement: " + a); });
		}
	}
}
