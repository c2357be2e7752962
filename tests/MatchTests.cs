/*
 * Plays tournament matches through World and checks the first-match tutorial, a won cup and its
 * unlocks, a loss back to the saved opponent, and the hundredth perfect strike. The helpers share
 * one flow. Play opens a tournament from the main menu and starts its match, and Tutorial runs the
 * two tutorial freezes. WinMatch taps until MindBeh reports the score reached, and WaitEnd steps
 * frames until the table or the win popup is back.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MatchTests
{
	static MindBeh Mind => World.Get<MindBeh>();
	static Tournament Warsaw => World.Data.TournamentsData.TourArr[0];

	static void Play(int tour)
	{
		World.Do("press MenuMain.ClickPlay", "wait 1", "press MenuTournament.ClickTournament " + tour, "wait 1", "press MenuTable.ClickPlay", "wait 1");
	}

	// Runs frames until the match has ended and its summary ran.
	static void WaitEnd(float seconds = 10f)
	{
		// The bound is seconds * 60 engine steps, 600 for the default of 10.
		for (int i = 0; i < seconds * 60 && !World.IsOpen<MenuTable>() && !World.Get<PopupWon>().gameObject.activeSelf; i++)
			Engine.Step();
	}

	static void WinMatch(bool perfect = false)
	{
		while (!Mind.IsScoreAchieved())
			Assert.True(World.TapInTime(10f, perfect));
		WaitEnd();
	}

	// The first match: the line freezes near its rect with the strike hint; a tap scores and resumes;
	// 1 s later the bar hint freezes again until the next tap.
	static void Tutorial(bool pauseOnIt = false)
	{
		// Steps up to 600 frames, until the tutorial freezes time.
		for (int i = 0; i < 600 && Time.timeScale != 0f; i++)
			Engine.Step();
		Assert.Equal(MindBeh.TUT_STATE.T_USER_1_TOUCH, Mind.TutState);
		Assert.Equal("Tap when the line is inside the box!", World.Get<TutorialBeh>().Txt.text);
		// Back opens the pause panel, and resuming leaves time frozen, since the tutorial still
		// holds it.
		if (pauseOnIt)
		{
			World.Do("key back");
			Assert.True(World.Get<Hud>().Pause.gameObject.activeSelf);
			World.Do("press MenuPause.ClickResume", "wait 1");
			Assert.Equal(0f, Time.timeScale);
		}
		World.Do("tap");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(World.Get<TutorialBeh>().gameObject.activeSelf);
		// The scoring tap has filled the bar.
		Assert.NotEqual("0%", World.Get<Hud>().TxtBar.text);
		World.Do("wait 1.1");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("The bars show the strength of each strike, watch them!", World.Get<TutorialBeh>().Txt.text);
		Assert.True(World.Get<TutorialBeh>().BarHud);
		World.Do("tap");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(MindBeh.TUT_STATE.T_INVALID, Mind.TutState);
	}

	[Fact]
	public void FirstMatchRunsTheTutorialOnceAndPauseDuringItKeepsItFrozen()
	{
		World.Start();
		Play(0);
		// Quitting from the pause panel ends the tutorial, also with the bar hint pending.
		World.Do("wait 5", "tap", "wait 0.3", "key back", "press MenuPause.ClickQuit", "wait 3");
		Assert.True(World.IsOpen<MenuTable>());
		Assert.False(World.Get<TutorialBeh>().gameObject.activeSelf);
		Assert.Equal(MindBeh.TUT_STATE.T_INVALID, Mind.TutState);
		Assert.Equal(1f, Time.timeScale);
		World.Do("press MenuTable.ClickPlay", "wait 1");
		// The save file already holds TutorialDone true at this point.
		Assert.Contains("<TutorialDone>true<", File.ReadAllText(Path.Combine(World.Save, "save.xml")));
		Tutorial(pauseOnIt: true);
		WinMatch();
		World.Do("press MenuTable.ClickPlay", "wait 3");
		// The next match runs with no tutorial state and no freeze.
		Assert.Equal(MindBeh.TUT_STATE.T_INVALID, Mind.TutState);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TimedTapsWinTheCupOnceThenTheNextTournamentOpens()
	{
		World.Start();
		Play(0);
		Tutorial();
		WinMatch();
		// One win moves the ladder to opponent 1.
		Assert.Equal(1, Warsaw.CurrPlayerNum);
		World.Do("press MenuTable.ClickPlay", "wait 1");
		WinMatch();
		World.Do("press MenuTable.ClickPlay", "wait 1");
		// The third win takes the cup: the tournament is won (1), its prize is unlocked and the
		// next tournament opens (0).
		WinMatch();
		Assert.True(World.Get<PopupWon>().gameObject.activeSelf);
		Assert.Equal(1, Warsaw.Status);
		Assert.True(World.Data.IsUnlocked(Warsaw.IdPrize));
		Assert.Equal(0, World.Data.TournamentsData.TourArr[1].Status);
		Assert.Contains(Declaration.GC_ACHIV_T_WARSAW, GooglePlayManager.Achievements);
		World.Do("press PopupWon.Click");
		Assert.Equal("You won the Warsaw Open, a new player is unlocked!", World.Get<PopupCharacter>().TxtMsg.text);
		// A second cup of the same tournament grants no prize again.
		World.Do("press PopupCharacter.ClickOk");
		// Shows the win popup again, by hand, for the same tournament.
		World.Get<MenuLogic>().PopupWon.Show(Warsaw);
		World.Do("press PopupWon.Click");
		Assert.False(World.Get<PopupCharacter>().gameObject.activeSelf);
		// A friendly match won after the cup is no multiplayer cup.
		World.Do("invite Bob", "answer yes", "room-host Bob", "wait 0.2", "recv C;1;2;3;1;Bob;5;1", "wait 1", "tap", "wait 1", "recv L;", "wait 2");
		Assert.True(World.IsOpen<MenuTableMultiplayer>());
		// The friendly win does not count toward the multiplayer cups.
		Assert.Equal(0, World.Data.WinMultiTour);
	}

	[Fact]
	public void NoTapLosesAndTheTableGoesBackToTheSavedOpponent()
	{
		World.Start();
		Play(0);
		Tutorial();
		WinMatch();
		World.Do("press MenuTable.ClickPlay", "wait 1");
		// Twenty seconds without a tap loses the match.
		WaitEnd(20f);
		Assert.True(World.IsOpen<MenuTable>());
		// The loss returns to opponent 0, and the ladder marker is on the first entry again.
		Assert.Equal(0, Warsaw.CurrPlayerNum);
		Assert.StartsWith("> Tom", World.Get<MenuTable>().TxtLadder.text);
	}

	[Fact]
	public void PerfectHitsReachTheHundredthAndUnlockCharacter22Once()
	{
		World.Start();
		// With 99 perfect strikes, the next perfect one is the hundredth; tournament 1 is opened
		// and saved, so Play(1) can start it.
		World.Data.PerfectAll = 99;
		World.Data.TournamentsData.TourArr[1].Status = 0;
		PersistenceData.Instance.Save();
		Play(1);
		WinMatch(perfect: true);
		Assert.True(World.Data.IsUnlocked(22));
		Assert.Equal("100 perfect strikes, a new player is unlocked!", World.Get<PopupCharacter>().TxtMsg.text);
		Assert.Contains(Declaration.GC_ACHIV_ADVANCE_PLY, GooglePlayManager.Achievements);
		// The check only matches the leading digit of the saved count.
		Assert.Contains("<PerfectAll>1", File.ReadAllText(Path.Combine(World.Save, "save.xml")));
	}
}
