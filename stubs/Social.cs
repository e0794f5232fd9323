// Stand-in for the sign-in, achievements and leaderboards services: UnityEngine.Social,
// UnityEngine.SocialPlatforms (+ .GameCenter) and GooglePlayGames. The local user is signed in on
// a later frame, as a real service answers; reported progress and scores are kept in memory.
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
		string id { get; set; }
		double percentCompleted { get; set; }
	}

	public interface ILeaderboard
	{
		string id { get; set; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void Authenticate(ILocalUser user, Action<bool> callback);
		IAchievement CreateAchievement();
		ILeaderboard CreateLeaderboard();
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void ShowLeaderboardUI();
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
		/// <summary>
		/// Empty here; in Unity this sets whether Game Center shows its own banner when an
		/// achievement completes.
		/// </summary>
		public static void ShowDefaultAchievementCompletionBanner(bool value)
		{
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active = GooglePlayGames.PlayGamesPlatform.Instance;

		public static ILocalUser localUser
		{
			get { return Active.localUser; }
		}

		public static IAchievement CreateAchievement()
		{
			return Active.CreateAchievement();
		}

		public static ILeaderboard CreateLeaderboard()
		{
			return Active.CreateLeaderboard();
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			Active.LoadAchievements(callback);
		}

		public static void ShowLeaderboardUI()
		{
			Active.ShowLeaderboardUI();
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public static bool DebugLogEnabled;
		public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();
		private Dictionary<string, double> progress = new Dictionary<string, double>();
		private Dictionary<string, long> scores = new Dictionary<string, long>();

		private class Entry : IAchievement, ILeaderboard
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }
		}

		/// <summary>
		/// The configuration is ignored; the real plugin builds its client from it.
		/// </summary>
		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
		{
		}

		public static void Activate()
		{
			UnityEngine.Social.Active = Instance;
		}

		public ILocalUser localUser
		{
			get { return this; }
		}

		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			UnityEngine.Engine.Later(() => callback(authenticated = true));
		}

		public void SignOut()
		{
			authenticated = false;
		}

		public void Authenticate(ILocalUser user, Action<bool> callback)
		{
			user.Authenticate(callback);
		}

		public IAchievement CreateAchievement()
		{
			return new Entry();
		}

		public ILeaderboard CreateLeaderboard()
		{
			return new Entry();
		}

		/// <summary>
		/// Keeps the highest progress and answers true at once. The real services send the report,
		/// answer later and can report failure.
		/// </summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			this.progress[achievementID] = Math.Max(progress, this.progress.GetValueOrDefault(achievementID));
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			scores[board] = Math.Max(score, scores.GetValueOrDefault(board));
			callback(true);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback(progress.Select(p => (IAchievement)new Entry { id = p.Key, percentCompleted = p.Value }).ToArray());
		}

		/// <summary>
		/// Writes each kept score to the log instead of opening the leaderboard screen.
		/// </summary>
		public void ShowLeaderboardUI()
		{
			foreach (KeyValuePair<string, long> s in scores)
				UnityEngine.Debug.Log("Leaderboard " + s.Key + ": " + s.Value);
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			UnityEngine.Debug.Log("Leaderboard " + leaderboardId + ": " + scores.GetValueOrDefault(leaderboardId));
		}
	}
}
