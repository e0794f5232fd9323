/*
 * Plays the game through its jobs, one xunit test each: the start click, the mouth, eating,
 * checkpoints, bombs, time-up, the end screen, saves, achievements, leaderboards, ads and
 * purchases. Each test starts from the launch that Play sets up. It drives the game with Run
 * commands and the Until frame loop. It then checks animator states, audio clips, the life bar's
 * _Cutoff, counts of live objects by name, the screen text and the captured log.
 */
using System.IO;
using System.Linq;
using ChartboostSDK;
using KHD;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// One test a job (shared/jobs.md), in its order.
/// </summary>
public class JobTests : Play
{
	[Fact]
	public void StartRound_ClickAfterTwoSeconds()
	{
		Run("wait 1.5");
		// This baseline is read before the round, so the later check sees exactly one more
		// interstitial cached when the round begins.
		int cached = Chartboost.cached;
		// A click at 1.5 s is ignored and the game stays over; the next click, at 2.1 s, starts
		// the round.
		Run("down", "up");
		Assert.True(Main.bGameOver);
		Run("wait 0.6", "down", "up");
		Assert.False(Main.bGameOver);
		Assert.Equal(1f, Cutoff("LifeBar"));
		Assert.All(new[] { "BombMiss1", "BombMiss2", "BombMiss3" }, icon => Assert.Equal("BombMissHidden", State(icon)));
		Assert.Equal("BGSceneTransition", State("BG"));
		Assert.Equal("bgmGame", Audio("BGAudio").clip.name);
		Assert.Equal("Started Gameplay", SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.events.Last());
		Assert.Equal(cached + 1, Chartboost.cached);
		// The total text and the first item both come between 1.4 and 1.6 s after the start click.
		Assert.DoesNotContain("total=", Run("wait 1.4"));
		Assert.Null(GameScene.NextItem());
		Assert.Contains("total=0", Run("wait 0.2"));
		Assert.Equal("GoodItem", GameScene.NextItem().name);
	}

	[Fact]
	public void Mouth_OpensOnHoldAndClosesOnRelease()
	{
		StartRound();
		Assert.Contains("clip=ChopsQuickOpen", Run("down"));
		Assert.Equal("sfxOpenMouth", Audio("Character").clip.name);
		Assert.Contains("clip=ChopsOpen", Run("wait 0.5"));
		Assert.Contains("clip=ChopsQuickClose", Run("up"));
		Assert.Equal("sfxCloseMouth", Audio("Character").clip.name);
		Assert.True(Audio("Character").isPlaying);
		Assert.Contains("clip=ChopsClosed", Run("wait 0.5"));
	}

	[Fact]
	public void GoodItem_EatenRaisesScoresBarAndPitch()
	{
		StartRound();
		Hit(5, NotBomb);
		Assert.Contains("total=5 clip=ChopsNom", scene.Screen());
		// Five items take the bar from 1 to 0.5, a tenth per item, so the tenth item reaches the
		// checkpoint tested below.
		Assert.Equal(0.5f, Cutoff("LifeBar"), 3);
		// Pitch rises 0.025 for each item eaten: 1 + 5 × 0.025 = 1.125.
		Assert.Equal(1.125f, Audio("ItemAudio").pitch, 3);
		Hit(5, NotBomb);
		Assert.Contains("total=10 combo=10", scene.Screen());
	}

	[Fact]
	public void Checkpoint_BelchRefillThenCoin()
	{
		StartRound();
		Hit(10, NotBomb);
		Assert.Equal("ChopsBelch", State("Character"));
		Assert.Equal("sfxLevelUpBurp", Audio("Character").clip.name);
		Assert.Equal("BGTransition", State("BG"));
		Assert.Equal("TimeBarRefill", State("TimeBar"));
		Assert.Equal("NomsRefill", State("Noms"));
		Assert.Equal(1f, Cutoff("LifeBar"));
		// No item is thrown within 0.45 s of the belch, and the first item after it is a coin.
		Run("wait 0.45");
		Assert.Null(GameScene.NextItem());
		Until(() => GameScene.NextItem() != null);
		Assert.Equal("Coin", GameScene.NextItem().name);
		Hit(1, NotBomb);
		// After the refill, one item takes only 0.05 off the bar, half the step of the first
		// stretch.
		Assert.Equal(0.95f, Cutoff("LifeBar"), 3);
	}

	[Fact]
	public void Pour_At200ComboThrowsFastGoodItemsWithoutTimeout()
	{
		StartRound();
		TextMesh combo = GameObject.Find("ComboScore").GetComponent<TextMesh>();
		// The Run call is there for its hits, mouth open for good items and shut for bombs. While
		// it returns a screen, the comparison is false, so Until steps another frame until the
		// combo reads 200.
		Until(() => combo.text == "200" || GameScene.NextItem() != null && Run(GameScene.NextItem().name == "BadItem" ? "up" : "down", "hit") == null);
		Assert.Contains("GOOD ITEM POUR", Log);
		Assert.Equal("ComboScoreBGShake", State("ComboScoreBG"));
		Assert.Equal(110, combo.fontSize);
		Assert.Equal("NCPourFlash", State("ExplodeFlash"));
		Assert.Equal("ChopsBelch", State("Character"));
		// Seven seconds into the pour the round still runs, with at least 50 good items and no
		// bomb among those thrown.
		Run("wait 7");
		Assert.False(Main.bGameOver);
		string[] thrown = GameScene.Thrown().Select(item => item.name).ToArray();
		Assert.True(thrown.Count(item => item == "GoodItem") >= 50);
		Assert.DoesNotContain("BadItem", thrown);
	}

	[Fact]
	public void Bombs_PenaltyIconsAndThirdEndsRound()
	{
		StartRound();
		Run("down");
		Throw("BadItem");
		Assert.Equal("BombMissAppear", State("BombMiss1"));
		Assert.Equal("NCBombExplodeFlash", State("ExplodeFlash"));
		Assert.Equal("CameraBombShake", State("Camera"));
		Assert.Equal("ChopsShadowBombHit", State("ChopsShadow"));
		Assert.Equal("ChopsNomBadItem", State("Character"));
		// This bomb right after the first is not counted. The counted bombs are the first, third
		// and fourth, and the fourth ends the round.
		Throw("BadItem");
		Assert.Equal("BombMissHidden", State("BombMiss2"));
		Run("wait 1.1", "down");
		Throw("BadItem");
		Assert.Equal("BombMissAppear", State("BombMiss2"));
		Run("up", "wait 1.1");
		Assert.Equal("ChopsClosedNeutral", State("Character"));
		Run("down");
		Throw("BadItem");
		Assert.True(Main.bGameOver);
		Assert.Equal(1, Count("ChopsExplosion(Clone)"));
		Assert.Equal("Noms3Bombs", State("Noms"));
		Assert.Equal("NCGameOver", State("NCTimeUp"));
		// Nothing more is thrown after the round ends: the count is the same 2 s later.
		int thrown = GameScene.Thrown().Length;
		Run("wait 2");
		Assert.Equal(thrown, GameScene.Thrown().Length);
	}

	[Fact]
	public void ClosedMouth_GoodItemsSplatBombsBump()
	{
		StartRound();
		Hit(10, NotBomb);
		Run("up", "wait 1");
		Throw("GoodItem");
		Assert.Equal("ChopsSplat1", State("Character"));
		Assert.DoesNotContain("combo=", scene.Screen());
		Assert.Equal("sfxGoodItemSplat", Audio("ItemAudio").clip.name);
		// Splat faces cycle through three, so the fourth good item shows ChopsSplat1 again.
		Throw("GoodItem");
		Throw("GoodItem");
		Assert.Equal("ChopsSplat3", State("Character"));
		Throw("GoodItem");
		Assert.Equal("ChopsSplat1", State("Character"));
		GameObject bomb = Throw("BadItem");
		Assert.Equal(-10f, bomb.GetComponent<Rigidbody2D>().velocity.x);
		Assert.Equal("BadItemDestroy", bomb.GetComponent<Animator>().currentState);
		Assert.Equal(1, Count("BadItemBump(Clone)"));
		Assert.Equal("sfxItemBump", Audio("ItemAudio").clip.name);
		Assert.Equal("ChopsBadItemBump", State("Character"));
	}

	[Fact]
	public void Coin_EatenWithFlashAndSound()
	{
		StartRound();
		// The 11th item is the coin thrown after the checkpoint, and it adds to the total.
		Hit(11, NotBomb);
		Assert.Contains("total=11", scene.Screen());
		Assert.Equal("ChopsNomCoin", State("Character"));
		Assert.Equal("NCCoinFlash", State("ExplodeFlash"));
		Assert.Equal("sfxEatCoin", Audio("Character").clip.name);
	}

	[Fact]
	public void TimeUp_AfterLimitOfThrownGoodItems()
	{
		StartRound();
		Until(() => Main.bGameOver);
		// With nothing eaten, 15 GoodItem objects exist when the round times out.
		Assert.Equal(15, Count("GoodItem"));
		Assert.Equal("NCTimeFlash", State("ExplodeFlash"));
		Assert.Equal("CameraTime", State("Camera"));
		Assert.Equal("ChopsTime", State("Character"));
		Assert.Equal("NomsTime", State("Noms"));
		Assert.Equal("NomsBackingWhistleAnim", State("NomsBacking"));
		Assert.Equal("sfxNomsWhistle", Audio("Noms").clip.name);
		Assert.Equal("NCTimeUp", State("NCTimeUp"));
	}

	[Fact]
	public void EndScreen_ShowsScoresThenClickReturnsToTitle()
	{
		StartRound();
		Hit(3, NotBomb);
		TimeUp();
		Assert.EndsWith("score=3 best=3", scene.Screen());
		Assert.DoesNotContain("total=", scene.Screen());
		Assert.Equal("BombMissDisappear", State("BombMiss1"));
		Assert.Equal("NCButtonVisible", State("StoreButton"));
		// The restore button has no state at first; it starts appearing within 0.5 s.
		Assert.Null(State("RestoreButton"));
		Run("wait 0.5");
		Assert.Equal("NCButtonAppear", State("RestoreButton"));
		Assert.DoesNotContain("score=", Run("down"));
		Assert.Equal("NCButtonDisappear", State("RestoreButton"));
		Assert.Equal("bgmTitle", Audio("BGAudio").clip.name);
		// Back on the title, a start click again needs 2 s: it is ignored at 1.9 s and accepted at
		// 2.1 s, and the new total reads 0.
		Run("down", "up", "wait 1.9", "down");
		Assert.True(Main.bGameOver);
		Run("wait 0.2", "down");
		Assert.False(Main.bGameOver);
		Assert.Equal("0", GameObject.Find("TotalScore").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void Save_ReadBackAtNextLaunch()
	{
		StartRound();
		Hit(3, NotBomb);
		TimeUp();
		Launch();
		StartRound();
		TimeUp();
		Assert.EndsWith("score=0 best=3", scene.Screen());
	}

	[Fact]
	public void Save_OtherTypeRefusedByBinderAndCutFileStartsFresh()
	{
		Save(new System.Collections.Generic.List<int>());
		Launch();
		Run("wait 0.1");
		Assert.Contains("Save data not loaded: Unexpected type in save data", Log);
		Save(new GameData { highScore = 7 });
		string path = Path.Combine(saveFolder, "gameData.dat");
		// Cut to 40 bytes, the file cannot be read, so the saved best of 7 is lost and best reads
		// 0.
		File.WriteAllBytes(path, File.ReadAllBytes(path).Take(40).ToArray());
		Launch();
		StartRound();
		TimeUp();
		Assert.EndsWith("score=0 best=0", scene.Screen());
	}

	[Theory]
	[InlineData(RuntimePlatform.IPhonePlayer, @"(\w+\.)+500total", @"(\w+\.)+1000total")]
	[InlineData(RuntimePlatform.Android, "CgkIlNz-mKUKEAIQBA", "CgkIlNz-mKUKEAIQBQ")]
	public void Achievements_ReportedOnceAndNotResent(RuntimePlatform platform, string first, string second)
	{
		Application.platform = platform;
		// 499 plus two eaten items crosses 500, and 999 plus one crosses 1000. Exactly two reports
		// mean the 500 one is not sent again after the relaunch.
		Save(new GameData { totalGoodItems = 499 });
		Launch();
		StartRound();
		Hit(2, NotBomb);
		Save(new GameData { totalGoodItems = 999 });
		Launch();
		StartRound();
		Hit(1, NotBomb);
		string[] reported = Log.Split('\n').Where(line => line.StartsWith("Ach SUCCESS")).ToArray();
		Assert.Equal(2, reported.Length);
		Assert.Matches(@"^Ach SUCCESS: " + first + @"\s*$", reported[0]);
		Assert.Matches(@"^Ach SUCCESS: " + second + @"\s*$", reported[1]);
	}

	[Fact]
	public void Leaderboards_ScoresAtGameOverAndButton()
	{
		StartRound();
		Hit(3, NotBomb);
		TimeUp();
		Assert.Contains("HighScoreChops updated: 3", Log);
		Assert.Contains("MaxComboChops updated: 3", Log);
		Run("press leaderboards");
		Assert.Equal("NCButtonLeaderboardsIconDepressed", State("LeaderboardsIcon"));
		Assert.Contains("Leaderboard HighScoreChops: ", Log);
		Launch();
		Engine.Frame();
		// Only the output after this length is searched.
		int shown = Log.Length;
		Run("press leaderboards", "wait 0.1");
		// Single holds only if one board is shown. The stub's parameterless ShowLeaderboardUI
		// would log both boards kept from the first launch.
		Assert.StartsWith("Leaderboard HighScoreChops: ", Log.Substring(shown).Split('\n').Single(line => line.StartsWith("Leaderboard")));
	}

	[Fact]
	public void Interstitial_EveryThirdGameOver()
	{
		int shown = Chartboost.shown;
		GameOvers(2);
		Assert.Equal(shown, Chartboost.shown);
		// Only the third game over shows an interstitial.
		GameOvers(1);
		Assert.Equal(shown + 1, Chartboost.shown);
	}

	[Fact]
	public void RemoveAds_UnpaidFailsPaidStopsAdsAfterRestart()
	{
		Run("wait 0.1", "press store");
		Assert.Equal("NCButtonTap", State("StoreButton"));
		Assert.Equal("NCButtonAdsIconDepressed", State("StoreIcon"));
		Assert.Equal("sfxPressed", Audio("StoreButton").clip.name);
		Assert.Contains("OnPurchaseFailed: FAIL", Log);
		Assert.False(NCStoreHandler.bAdsRemoved);
		UnityPurchasing.SetPaid("Remove Ads", true);
		Run("press store");
		Assert.True(NCStoreHandler.bAdsRemoved);
		GameOvers(1);
		// Launch clears bAdsRemoved, so finding it set again, with no interstitial shown, proves
		// the relaunched game restored it.
		Launch();
		int shown = Chartboost.shown;
		GameOvers(3);
		Assert.True(NCStoreHandler.bAdsRemoved);
		Assert.Equal(shown, Chartboost.shown);
	}

	[Fact]
	public void Restore_LogsAnswerAndPaidTurnsAdsOff()
	{
		Run("wait 0.1", "press restore");
		Assert.Equal("NCButtonTap", State("RestoreButton"));
		Assert.Equal("NCButtonRestoreIconDepressed", State("RestoreIcon"));
		Assert.Contains("RestorePurchases continuing: True", Log);
		Assert.False(NCStoreHandler.bAdsRemoved);
		UnityPurchasing.SetPaid("Remove Ads", true);
		Run("press restore");
		Assert.True(NCStoreHandler.bAdsRemoved);
	}

	[Fact]
	public void Thrower_AlternatesClipsAndRefillBlocks()
	{
		StartRound();
		Assert.Equal("NomsFire", State("Noms"));
		Assert.Equal("sfxNomsGoodItemPop", Audio("Noms").clip.name);
		Hit(1, NotBomb);
		Until(() => GameScene.NextItem() != null);
		Assert.Equal("NomsFire2", State("Noms"));
		// Good items are hit with the mouth open until a bomb is next; NomsFire3 and the bad pop
		// come with that bomb.
		Until(() => GameScene.NextItem()?.name == "BadItem" || GameScene.NextItem() != null && Run("down", "hit") == null);
		Assert.Equal("NomsFire3", State("Noms"));
		Assert.Equal("sfxNomsBadItemPop", Audio("Noms").clip.name);
		NomsHandler noms = GameScene.Find<NomsHandler>();
		noms.playNomsRefill();
		// A fire during the refill is ignored, and firing works again 0.5 s later.
		noms.playNomsFireGoodItem();
		Assert.Equal("NomsRefill", State("Noms"));
		Run("wait 0.5");
		noms.playNomsFireGoodItem();
		Assert.StartsWith("NomsFire", State("Noms"));
	}

	[Fact]
	public void Icons_DepressThenReturn()
	{
		Run("wait 0.1");
		foreach (string icon in new[] { "Achievements", "Leaderboards", "LootsieAchievements", "LootsieRewards" })
		{
			Run("press " + icon.ToLower());
			Assert.Equal("NCButton" + icon + "IconDepressed", State(icon + "Icon"));
			Run("wait 0.5");
			Assert.Equal("NCButton" + icon + "Icon", State(icon + "Icon"));
		}
	}

	[Fact]
	public void Belch_ThrownItemsLeave()
	{
		StartRound();
		Hit(9, NotBomb);
		// The tenth item eaten triggers the belch, which sends the other live good item out
		// through its destroy animation.
		Until(() => Count("GoodItem") == 2);
		Run("down", "hit");
		GameObject left = GameScene.NextItem();
		Assert.Equal("GoodItemDestroy", left.GetComponent<Animator>().currentState);
		Run("wait 0.5");
		Assert.Equal(0, Count("GoodItem"));
	}
}
