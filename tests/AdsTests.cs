/*
 * Drives the game through World to check when ads appear. The tests cover a rewarded save after
 * two won tournament matches and an interstitial at the second ranked start. They also cover the
 * count, session and cooldown rules of an AdController surface point with its fallback unit, and
 * the remove-ads purchase stopping interstitials. An ad on screen shows as Time.timeScale 0 and
 * AudioListener.pause true, and both come back after the waits that let it close.
 */
using UnityEngine;
using Xunit;

public class AdsTests
{
	// Plays the running match to its end (taps in time to win, none to lose; taps through the tutorial pauses).
	static bool Play(bool win)
	{
		// At most 400 rounds, so a stalled match ends the loop and returns false instead of
		// hanging; each round taps through a freeze (timeScale 0), tries one timed tap when
		// winning, or waits half a second.
		for (int i = 0; i < 400 && !World.IsOpen<MenuTable>() && !World.IsOpen<MenuEndless>(); i++)
		{
			if (Time.timeScale == 0f) World.Do("tap");
			else if (!win || !World.TapInTime(10f)) World.Do("wait 0.5");
		}
		return World.IsOpen<MenuTable>() || World.IsOpen<MenuEndless>();
	}

	/// <summary>
	/// Read from the Upsight user attributes kept in memory by the stub; a pause then resume is how
	/// the tests try to start a new session.
	/// </summary>
	static int Sessions => Upsight.getUserAttributeInt("gameplay_total_sessions");

	[Fact]
	public void SaveByRewardedAdStartsTheNextMatchAndALossReturnsToTheSavedOpponent()
	{
		World.Start();
		World.Do("press MenuMain.ClickPlay", "press MenuTournament.ClickSeason 1", "press MenuTournament.ClickTournament 0");
		Tournament t = World.Data.TournamentsData.TourArr[0];
		// Two won matches are what brings up the save popup checked below.
		for (int m = 0; m < 2; m++)
		{
			World.Do("press MenuTable.ClickPlay", "wait 2");
			Assert.True(Play(true));
		}
		Assert.True(World.Get<PopupSave>().gameObject.activeSelf);
		World.Do("press PopupSave.ClickSave", "wait 0.5");
		// The rewarded ad plays with time frozen, and the saved opponent only moves once it
		// closes.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0, t.SavePlayerNum);
		World.Do("wait 1.5");
		// 2 is the opponent reached after the two won matches, kept as the save point.
		Assert.Equal(2, t.SavePlayerNum);
		Assert.False(World.IsOpen<MenuTable>());
		Assert.Equal(1f, Time.timeScale);
		// The loss after the save puts the table back to the saved opponent 2, not to the start.
		Assert.True(Play(false));
		Assert.Equal(2, t.CurrPlayerNum);
	}

	[Fact]
	public void InterstitialAtRankedStartPausesTimeAndSoundUntilItCloses()
	{
		World.Start();
		World.Do("press MenuMain.ClickPlay", "press MenuTournament.ClickRanked", "press MenuEndless.ClickPlay", "wait 0.2");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Play(false));
		// Only this second ranked start shows an interstitial; the first start above kept time
		// running.
		World.Do("press MenuEndless.ClickPlay", "wait 0.2");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(AudioListener.pause);
		World.Do("wait 1.5");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(AudioListener.pause);
	}

	[Fact]
	public void NonRewardedShowsPastCountPlaysSessionsAndCooldownElseFallsBack()
	{
		World.Start();
		AdController ac = World.Get<UpsightIntegration>().GetAdController();
		AdSurfacePoint p = new AdSurfacePoint { type = AdSurfacePoint.AD_TYPE_NONREWARDED, count = 2, adunit = "interstitial_video", adunit_fallback = "interstitial_static" };
		// A surface point of count 2 with a video unit and a static fallback, registered under the
		// name p.
		ac.SurfacePointDataChanged("p", p);
		for (int i = 0; i < 3; i++) Assert.False(ac.ShowAd("p")); // no match played yet
		Upsight.setUserAttributeInt("gameplay_total_matches", 1);
		ac.SessionCountBeforeShowingAdsNonRewarded = 2;
		// Matches are set now, but the session count is still 1, below the required 2.
		Assert.False(ac.ShowAd("p"));
		World.Do("pause", "resume");
		Assert.Equal(2, Sessions);
		Assert.True(ac.ShowAd("p"));
		Assert.False(ac.ShowAd("p")); // one at a time
		World.Do("wait 1.5");
		// With count 2, the two requests after a shown ad show nothing; the third request reaches
		// the units again.
		Assert.False(ac.ShowAd("p"));
		Assert.False(ac.ShowAd("p"));
		ac.TimeBetweenAdsNonRewardedVideo = 3600; // the video unit cools down: the static fallback shows
		Assert.True(ac.ShowAd("p"));
		World.Do("wait 1.5");
		ac.TimeBetweenAdsNonRewardedStatic = 3600;
		for (int i = 0; i < 3; i++) Assert.False(ac.ShowAd("p"));
		Assert.False(ac.IsAdReady("p")); // both units cool down
		// Forcing ads makes the point ready despite both cooldowns.
		ac.ForceAds();
		Assert.True(ac.IsAdReady("p"));
		Assert.True(ac.ShowAd("p"));
		World.Do("wait 1.5");
		// With no fallback and the video unit still cooling down, clearing the static cooldown
		// shows nothing.
		p.adunit_fallback = "";
		ac.TimeBetweenAdsNonRewardedStatic = 0;
		for (int i = 0; i < 4; i++) Assert.False(ac.ShowAd("p"));
		ac.AdUnitDataChanged("banner", new AdUnit { endpoint = "stub-banner", content = "banner" });
		p.adunit = "banner"; // a unit of neither content shows nothing
		for (int i = 0; i < 4; i++) Assert.False(ac.ShowAd("p"));
		// No failed request left time frozen.
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void SessionsSkipShopAndAdsAndRemoveAdsStopsInterstitials()
	{
		World.Start();
		Upsight.setUserAttributeInt("gameplay_total_matches", 1);
		// Pausing and resuming from the shop does not count a new session.
		World.Do("press MenuMain.ClickShop", "pause", "resume");
		Assert.Equal(1, Sessions);
		World.Do("key back", "wait 0.2");
		Assert.Equal(0f, Time.timeScale); // second main menu request shows
		// A pause while the interstitial is up does not count a session either.
		World.Do("pause", "resume");
		Assert.Equal(1, Sessions);
		World.Do("wait 1.5");
		// Restoring the marked purchase from the character menu unlocks ads-free play.
		UM_InAppPurchaseManager.TestMarkPurchased(DeclarationsInApp.IAP_12_UNLOCK_ALIEN_REM_ADS);
		World.Do("press MenuMain.ClickShop", "press MenuCharacter.ClickRestore");
		Assert.True(World.Data.AreAdsUnlocked());
		// Three returns to the main menu after the purchase never freeze time for an ad.
		for (int i = 0; i < 3; i++)
		{
			World.Do("key back", "wait 0.2");
			Assert.Equal(1f, Time.timeScale);
			World.Do("press MenuMain.ClickPlay");
		}
	}
}
