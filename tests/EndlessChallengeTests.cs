/*
 * Plays the ranked endless mode and the challenge through World. An endless match ends on the
 * first miss and keeps its best score over a restart. The challenge is switched on by its tip,
 * grants its prize when every ball is won, then waits about a minute. After a loss, it costs a
 * rewarded ad for an extra play.
 */
using Xunit;

public class EndlessChallengeTests
{
	static void StartRanked()
	{
		// The last wait lets the match start, so the endless menu is already closed.
		World.Do("press MenuMain.ClickPlay", "press MenuTournament.ClickRanked", "press MenuEndless.ClickPlay", "wait 1");
		Assert.False(World.IsOpen<MenuEndless>());
	}

	[Fact]
	public void EndlessMatchEndsOnTheFirstMissAndKeepsTheSavedBestScore()
	{
		World.Start();
		StartRanked();
		Assert.True(World.TapInTime(10, true));
		Assert.True(World.TapInTime());
		// Eight seconds without a tap is a miss that ends the endless match.
		World.Do("wait 8");
		Assert.True(World.IsOpen<MenuEndless>());
		// Score 3 is reached and character 24 is unlocked by it.
		Assert.Equal(3, World.Data.EndlessScore);
		Assert.True(World.Data.IsUnlocked(24));
		World.Do("press PopupCharacter.ClickOk");
		StartRanked();
		// The second run scores nothing, yet the restart from the same save folder still reads
		// back the best of 3.
		World.Do("wait 8");
		Assert.Equal("Score: 0", World.Get<MenuEndless>().TxtScore.text);
		World.Start(1, World.Save);
		Assert.Equal(3, World.Data.EndlessScore);
	}

	// Five tournaments of season 1 open; the challenge is reached from the main menu.
	static void OpenChallenge(bool tipSeen)
	{
		World.Start();
		// The first four tournaments are won (status 1) and the fifth is open (0).
		for (int i = 0; i < 5; i++) World.Data.TournamentsData.TourArr[i].Status = i < 4 ? 1 : 0;
		World.Data.TipChallenge = tipSeen;
		// Saved and restarted, so the main menu is built from these values.
		PersistenceData.Instance.Save();
		World.Start(1, World.Save);
	}

	[Fact]
	public void TipTurnsTheChallengeOnAndWinningEveryBallGrantsThePrize()
	{
		OpenChallenge(false);
		MenuMain menu = World.Get<MenuMain>();
		// The challenge button stays hidden until the tip has been seen.
		Assert.False(menu.BtnChallenge.gameObject.activeSelf);
		// A cup's prize popup, once closed on the main menu, runs the tip logic.
		World.Get<MenuLogic>().PopupCharacter.Show(25, "");
		World.Do("press PopupCharacter.ClickOk");
		Assert.True(World.Get<TipChallenge>().gameObject.activeSelf);
		World.Do("press TipChallenge.Close");
		Assert.False(World.Get<TipChallenge>().gameObject.activeSelf);
		Assert.True(World.Data.TipChallenge && menu.BtnChallenge.gameObject.activeSelf);
		World.Do("wait 1.1");
		Assert.True(World.Get<MenuChallenge>().ChallenegNotify.activeInHierarchy);

		World.Do("press MenuMain.ClickChallenge");
		int prize = World.Get<MenuChallenge>().AbsolutePrizeId;
		Assert.Equal(prize.ToString(), World.Get<MenuChallenge>().TxtPrize.text);
		World.Do("press MenuChallenge.ClickPlay", "wait 1");
		// Taps as long as each tap lands in time, winning every ball.
		while (World.TapInTime(6)) { }
		World.Do("wait 3");
		Assert.True(World.Get<PopupWon>().gameObject.activeSelf);
		Assert.True(World.Data.IsUnlocked(prize));
		Assert.InRange(World.Data.ChallengeData.GetTimeToNext(), 50f, 60f);
		World.Do("press PopupWon.Click", "press PopupCharacter.ClickOk", "wait 1.1");
		Assert.False(World.Get<MenuChallenge>().ChallenegNotify.activeInHierarchy);
		// Playing again before the wait is over leaves the menu open, with the timer showing the
		// remaining seconds.
		World.Do("press MenuMain.ClickChallenge", "press MenuChallenge.ClickPlay");
		Assert.True(World.IsOpen<MenuChallenge>());
		Assert.StartsWith("0:00:5", World.Get<MenuChallenge>().TxtTime.text);
	}

	[Fact]
	public void MissOrEarlyTapLosesAndAnExtraPlayCostsARewardedAd()
	{
		OpenChallenge(true);
		// No tap at all loses the free attempt.
		World.Do("press MenuMain.ClickChallenge", "press MenuChallenge.ClickPlay", "wait 8");
		Assert.True(World.IsOpen<MenuChallenge>());
		// The spent free attempt is kept over a restart.
		World.Start(1, World.Save);
		World.Do("press MenuMain.ClickChallenge", "press MenuChallenge.ClickPlay");
		Assert.True(World.IsOpen<MenuChallenge>());
		// The extra play first shows a rewarded ad, which the five-second wait lets finish.
		World.Do("press MenuChallenge.ClickExtraPlay", "wait 5", "press MenuChallenge.ClickPlay", "wait 1");
		Assert.False(World.IsOpen<MenuChallenge>());
		// A tap before the ball is in range loses at once, so the timed tap that follows fails.
		World.Do("tap");
		Assert.False(World.TapInTime(2));
		World.Do("wait 3");
		Assert.True(World.IsOpen<MenuChallenge>());
		// After the extra play, no wait is left, and two attempts are counted.
		Assert.Equal("Extra play", World.Get<MenuChallenge>().TxtTime.text);
		Assert.Equal(0f, World.Data.ChallengeData.GetTimeToNext());
		Assert.Equal(2, World.Data.ChallengeData.Attempts);
	}
}
