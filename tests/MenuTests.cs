/*
 * Checks the main menu and its side panels through World. It covers the look picker and when its
 * choice reaches save.xml, and the rules that show the multiplayer button. It also covers the
 * credits' tester panel, and focus moving by keys and swipes, with button B pressing the focused
 * button. Reopen goes to settings and back, so the main menu refreshes its buttons from changed
 * data.
 */
using System.IO;
using Xunit;

public class MenuTests
{
	static MenuMain Main => World.Get<MenuMain>();

	static void Reopen() => World.Do("press MenuMain.ClickSettings", "key back");

	static void AssertMulti(bool on, bool off)
	{
		Assert.Equal(on, Main.BtnMulti.gameObject.activeSelf);
		Assert.Equal(off, Main.MultiOff.activeSelf);
	}

	[Fact]
	public void LookMovesAmongUnlockedCharactersAndIsSavedWhenTheMainMenuClosesThenSurvivesARestart()
	{
		World.Start();
		// Only 0-7 are unlocked: left from 0 skips the locked 8-87 and wraps to 7.
		World.Do("press MenuMain.ClickHeadLeft", "press MenuMain.ClickTShirtRight", "press MenuMain.ClickShortsRight", "press MenuMain.ClickShortsRight");
		// The choice is written only when the main menu closes, here by opening settings.
		string file = Path.Combine(World.Save, "save.xml");
		Assert.DoesNotContain("<SkinIndex>7<", File.ReadAllText(file));
		World.Do("press MenuMain.ClickSettings");
		Assert.Contains("<SkinIndex>7<", File.ReadAllText(file));
		World.Start(2, World.Save);
		Assert.True(World.IsOpen<MenuMain>());
		// After the restart, the look reads head 7, T-shirt one right of 0, shorts two right of 0.
		Assert.Equal("7 1 2", World.Get<PlayerPreview>().TxtLook.text);
		Assert.Equal(2, World.Data.RateUsSessions);
	}

	[Fact]
	public void MultiplayerButtonNeedsTermsAndThreeWonTournamentsOrAnInviteUnlock()
	{
		World.Start();
		AssertMulti(false, true);
		// The invite unlock alone shows the button.
		World.Data.multiUnlockInvite = true;
		Reopen();
		AssertMulti(true, false);
		World.Data.multiUnlockInvite = false;
		TournamentsData d = World.Data.TournamentsData;
		// Two won tournaments are not enough.
		d.TourArr[0].ForceUnLocked();
		d.TourArr[1].ForceUnLocked();
		Reopen();
		AssertMulti(false, true);
		// A third win, here a weather tournament, counts toward the three.
		d.TourWeatherArr[0].ForceUnLocked();
		Reopen();
		AssertMulti(true, false);
		World.Do("press MenuMain.ClickMultiplayer");
		Assert.True(World.IsOpen<MenuMultiplayer>());
		World.Do("key back", "wait 0.5");
		Assert.True(World.IsOpen<MenuMain>());
		// Without accepted terms, both the button and its off marker are hidden.
		World.Data.Terms = false;
		Reopen();
		AssertMulti(false, false);
	}

	[Fact]
	public void TesterPanelStaysShutForNobodyButItsActionsWorkBehindTheGate()
	{
		World.Start();
		World.Do("press MenuMain.ClickSettings", "press MenuSettings.ClickAbout", "press MenuAbout.ClickCredits");
		Assert.True(World.IsOpen<MenuCreadits>());
		// Five debug taps and a panel action: the panel stays shut, and the action does nothing.
		World.Do("press MenuCreadits.ClickDebug", "press MenuCreadits.ClickDebug", "press MenuCreadits.ClickDebug", "press MenuCreadits.ClickDebug", "press MenuCreadits.ClickDebug", "press MenuDebug.ClickUnlockAllCharacters");
		MenuDebug debug = World.Get<MenuDebug>();
		Assert.False(debug.gameObject.activeSelf);
		Assert.False(World.Data.IsUnlocked(8));

		// Called directly, the panel's actions run behind the gate.
		debug.ClickUnlockAllCharacters();
		Assert.True(World.Data.IsUnlocked(8) && World.Data.IsUnlocked(87));
		debug.ClickEnableRanking();
		Assert.Equal(3, World.Get<TournamentLogic>().GetUnlockTournametsRanking());
		debug.ClickEnableSeason3();
		Assert.Equal(new[] { 1, 0, -1 }, World.Data.TournamentsData.TourUSAArr.GetRange(0, 3).ConvertAll(t => t.Status).ToArray());
		GameLogic logic = World.Get<GameLogic>();
		// Play mode cycles from self, to self with low score, to off.
		debug.ClickPlayMode();
		Assert.True(MenuDebug.PLAYSELF && logic.PlaySelf);
		debug.ClickPlayMode();
		Assert.True(MenuDebug.PLAYSELF_LOWSCORE && !MenuDebug.PLAYSELF && logic.PlaySelf);
		Assert.Equal("PlayMode: Self Low", debug.TxtBtnPlayMode.text);
		debug.ClickPlayMode();
		Assert.False(MenuDebug.PLAYSELF_LOWSCORE || logic.PlaySelf);
		debug.ClickChallenge();
		Assert.True(MenuDebug.CHALLENGE_TIME);
		debug.ClickChallenge();
		Assert.False(MenuDebug.CHALLENGE_TIME);

		// Back from the credits returns to the about menu.
		World.Do("key back");
		Assert.True(World.IsOpen<MenuAbout>());
	}

	[Fact]
	public void ArrowKeysAndSwipesMoveTheMainMenuFocusAndTheRemoteOkPressesIt()
	{
		World.Start();
		// A swipe up moves focus from Play to the random button.
		World.Do("swipe up");
		Assert.True(Main.BtnRandom.IsActive && !Main.BtnPlay.IsActive);
		World.Do("key DownArrow", "key UpArrow", "key UpArrow", "key RightArrow");
		Assert.True(Main.BtnShortsRight.IsActive && !Main.BtnPlay.IsActive);
		// B presses the focused shorts arrow, so the menu stays open.
		World.Do("button B");
		Assert.True(World.IsOpen<MenuMain>());
		World.Do("key DownArrow", "key DownArrow");
		Assert.True(Main.BtnPlay.IsActive && !Main.BtnRandom.IsActive);
		// B on Play opens the tournament menu.
		World.Do("button B");
		Assert.True(World.IsOpen<MenuTournament>());
	}
}
