/*
 * Connects the game to the platform's social service and reports achievements and leaderboard
 * scores. Start configures and activates Play Games once per process, authenticates, and builds
 * local achievement and leaderboard objects that carry Play Games ids on Android and short ids
 * elsewhere. A successful authentication sets the shared static flag and loads already unlocked
 * achievements into the local cache. unlockAchievement and setLeaderboards send nothing until that
 * flag is set.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class SocialHandler : MonoBehaviour {

	[HideInInspector]
	public static bool bSocialAuthorized = false;
	ILeaderboard highScoreLB;
	ILeaderboard maxComboLB;

	/// <summary>
	/// Local cache of achievement progress, matched by index to ncAchNames; a slot at 100 is not
	/// reported again.
	/// </summary>
	IAchievement[] ncAch = new IAchievement[8];
	string[] ncAchNames = { "100combo", "200combo", "400combo", "500total", "1000total", "2500total", "5000total", "10000total" };
	string bundleID = "com.telronia.nomchops.";

	bool bEditor;
	/// <summary>
	/// Static, so the Play Games configuration in Start runs only for the first instance in the
	/// process.
	/// </summary>
	private static bool openingApp = true;

	private void Start () {
		if (openingApp) {
			openingApp = false;
			PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
			PlayGamesPlatform.DebugLogEnabled = true;
			PlayGamesPlatform.InitializeInstance(config);
			PlayGamesPlatform.Activate();
			Social.Active.Authenticate(Social.localUser, ProcessAuthentication);
			GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
        } else if (!bEditor) {
            GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
            Social.localUser.Authenticate(ProcessAuthentication);
		}

		// Each object starts at 0 percent; loadAchievements later raises those the server reports
		// as unlocked.
		for (int i = 0; i < ncAch.Length; ++i) {
			ncAch[i] = Social.CreateAchievement();
			ncAch[i].percentCompleted = 0;
		}
		if (IsAndroid()) {
			ncAch[0].id = "CgkIlNz-mKUKEAIQAQ"; // 100 combo bite
			ncAch[1].id = "CgkIlNz-mKUKEAIQAg"; // 200 combo bite
			ncAch[2].id = "CgkIlNz-mKUKEAIQAw"; // 400 combo bite
			ncAch[3].id = "CgkIlNz-mKUKEAIQBA"; // 500 total bite
			ncAch[4].id = "CgkIlNz-mKUKEAIQBQ"; // 1,000 total bite
			ncAch[5].id = "CgkIlNz-mKUKEAIQBg"; // 2,500 total bite
			ncAch[6].id = "CgkIlNz-mKUKEAIQBw"; // 5,000 total bite
			ncAch[7].id = "CgkIlNz-mKUKEAIQCA"; // 10,000 total bite
		} else {
			ncAch[0].id = "100combo"; // 100 combo bite
			ncAch[1].id = "200combo"; // 200 combo bite
			ncAch[2].id = "400combo"; // 400 combo bite
			ncAch[3].id = "500total"; // 500 total bite
			ncAch[4].id = "1000total"; // 1,000 total bite
			ncAch[5].id = "2500total"; // 2,500 total bite
			ncAch[6].id = "5000total"; // 5,000 total bite
			ncAch[7].id = "10000total"; // 10,000 total bite
		}


		highScoreLB = Social.CreateLeaderboard();
		if (IsAndroid())
			highScoreLB.id = "CgkIlNz-mKUKEAIQCQ";
		else
			highScoreLB.id = "HighScoreChops";

		maxComboLB = Social.CreateLeaderboard();
		if (IsAndroid())
			maxComboLB.id = "CgkIlNz-mKUKEAIQCg";
		else
			maxComboLB.id = "MaxComboChops";
	}
	
	void ProcessAuthentication (bool success) {
		if (success) {
			bSocialAuthorized = true;
            loadAchievements();
			print ("Social authentication successful");
		} else
			print ("Failed to authenticate social");
	}

	public void unlockAchievement (string achievementID) {
		if (bSocialAuthorized && bEditor == false) {
			for (int i = 0; i < ncAch.Length; ++i) {
				// Matches on the short id; the report sends Android's own id, elsewhere the
				// bundle-prefixed id.
				if (ncAchNames[i] == achievementID) {
					// Skips achievements already marked complete locally, so repeated calls for
					// the same id send no further reports.
					if (ncAch[i].percentCompleted != 100) {
						string fullID = IsAndroid() ? ncAch[i].id : bundleID + achievementID;
						// Copies the loop variable so the callback, which runs later, marks the
						// slot that matched rather than whatever i holds by then.
						int index = i;
						Social.ReportProgress(fullID, 100, (bool result) => {
							if (result) {
								ncAch[index].percentCompleted = 100;
								print ("Ach SUCCESS: " + fullID);
							} else {
								print ("Ach FAIL: "+ fullID);
							}
						});
					}
				}
			}	
		}
	}

	public void setLeaderboards (int highScore, int highCombo) {
		if (bSocialAuthorized && bEditor == false) {
			// The two scores are reported independently, each with its own callback, so one
			// failing does not stop the other.
			Social.ReportScore (highScore, highScoreLB.id, (bool success) => {
				if (success)
					print (highScoreLB.id + " updated: " + highScore);
				else
					print (highScoreLB.id + " Leaderboard FAIL");
			});

			Social.ReportScore (highCombo, maxComboLB.id, (bool success) => {
				if (success)
					print (maxComboLB.id + " updated: " + highCombo);
				else
					print (maxComboLB.id + " Leaderboard FAIL");
			});
		}
	}

	private void loadAchievements () {
		// Runs asynchronously; only entries at 100 percent touch the cache, and local progress is
		// never lowered here.
		Social.LoadAchievements (achievements => {
			if (achievements.Length > 0) {
				foreach (IAchievement ach in achievements) {
					if (ach.percentCompleted == 100) {
						for (int i = 0; i < ncAch.Length; ++i) {
							string fullID = IsAndroid() ? ncAch[i].id : bundleID + ncAch[i].id;
							// Server ids carry the bundle prefix off Android; a match marks the local
							// cache so unlockAchievement skips it.
							if (fullID == ach.id) {
								ncAch[i].percentCompleted = 100;
							}
						}
					}
				}
			} else
				print ("No achievements unlocked");
		});
	}

	public void ShowLeaderboard ()
	{
		if (!Social.localUser.authenticated)
		{
			// Without a session it authenticates first and then opens the Play Games board for the
			// high score leaderboard only; an already authenticated user gets the generic
			// leaderboard UI.
			Social.localUser.Authenticate((bool success) =>
				{
					if (success) {
						Debug.Log("Authenticated user!");
						PlayGamesPlatform.Instance.ShowLeaderboardUI(highScoreLB.id);
					} else {
						Debug.Log("Authentication failed.");
					}
				}
			);
		}
		else
		{
			Social.ShowLeaderboardUI ();
		}
	}

	private bool IsAndroid() {
		return Application.platform == RuntimePlatform.Android;
	}
}
