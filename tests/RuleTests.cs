/*
 * Checks single rules the jobs depend on: coin eating during the belch, eat-sound pitch, the timer
 * limit, the face after time-up, early end-screen clicks, and restore off Apple platforms.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : Play
{
	[Fact]
	public void Collision_CoinEatenByClosedMouthDuringBelchAndItemCountsOnce()
	{
		StartRound();
		Hit(10, NotBomb);
		Run("up");
		GameObject coin = Throw("Coin");
		Assert.Contains("total=11", scene.Screen());
		scene.Hit(coin);
		// Hitting the same coin again leaves the total at 11, so an item counts once.
		Assert.Contains("total=11", scene.Screen());
	}

	[Fact]
	public void EatSound_NotRestartedWhilePlaying()
	{
		StartRound();
		Run("down");
		Throw("GoodItem");
		Throw("GoodItem");
		// Two items eaten at once raise the pitch by one 0.025 step, not two.
		Assert.Equal(1.025f, Audio("ItemAudio").pitch, 3);
	}

	[Fact]
	public void Timer_LimitGrowsWithEachCheckpoint()
	{
		StartRound();
		Hit(10, NotBomb);
		Until(() => Main.bGameOver);
		// The checkpoint lifts the time-out from 15 live GoodItems to 30.
		Assert.Equal(30, Count("GoodItem"));
	}

	[Fact]
	public void Face_TimeUpTurnsNeutralUntilNextRound()
	{
		StartRound();
		TimeUp();
		Run("down", "wait 2.1", "down", "up", "down", "wait 0.5", "up", "wait 0.5");
		Assert.Equal("ChopsClosed", State("Character"));
	}

	[Fact]
	public void EndScreen_ClickBeforeItShowsIsIgnored()
	{
		StartRound();
		Until(() => Main.bGameOver);
		Run("wait 1", "down", "wait 1.6");
		Assert.Contains("score=0", scene.Screen());
	}

	[Fact]
	public void Restore_NotSupportedOffApplePlatforms()
	{
		Application.platform = RuntimePlatform.Android;
		Run("wait 0.1", "press restore");
		Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", Log);
	}
}
