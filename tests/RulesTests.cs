using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests
{
	static TournamentsData D => World.Data.TournamentsData;
	static Tournament Multi => D.T_Multi;
	const string Search = "press MenuLogic.SwitchMenu M_MULTIPLAYER";
	static string Strike => GooglePlayRTM.Sent.FindLast(s => s.StartsWith("0;"));

	// Joins the host's room; "1" as the 8th field makes us serve first.
	static void Join(string first) => World.Do("room-join Bob", "recv P;0;5;False;0;0;0;0;" + first + ";Bob;0;0", "wait 3");

	// One ranked match: the opponent serves, then sends "L;" (we win) or "M;" (we lose).
	static void Ranked(string end, bool save = false)
	{
		Join("0");
		World.Do("recv " + end, "wait 3");
		Assert.True(World.IsOpen<MenuTableMultiplayer>());
		if (save) World.Do("press MenuTableMultiplayer.ClickSave", "wait 2");
		World.Do("press MenuTableMultiplayer.ClickPlay");
	}

	[Fact]
	public void RankedSaveNeedsAPositiveBalanceAndALossAfterARestartReturnsToTheSavedOpponent()
	{
		World.Start();
		World.Do(Search);
		Ranked("M;");
		Assert.Equal(0, Multi.CurrPlayerNum);
		Ranked("L;", save: true); // one past the start, but the balance is 0: no offer
		Assert.Equal(-1, Multi.SavePlayerNum);
		Ranked("L;", save: true);
		Assert.Equal(new[] { 2, 1 }, new[] { Multi.CurrPlayerNum, Multi.SavePlayerNum });
		int ads = World.Data.AdsCounter.GetLast7Days();
		World.Start(1, World.Save);
		Assert.Equal(ads + 1, World.Data.AdsCounter.GetLast7Days()); // the launch counts one more
		World.Do(Search);
		Ranked("M;");
		Assert.Equal(2, Multi.CurrPlayerNum);
	}

	[Fact]
	public void RestartMergesSavedProgressByIdAndKeepsTheChallengeCooldown()
	{
		World.Start();
		Tournament w = D.TourArr[0];
		w.Status = 1; w.CurrPlayerNum = 2; w.SavePlayerNum = 1; w.TakePrize = true;
		D.TourWeatherArr[3].Status = 0;
		D.TourArr.Reverse();
		D.TourUSAArr.RemoveAt(5); // an older save without it
		ChallengeData c = World.Data.ChallengeData;
		c.Attempts = 2;
		c.ChangeAfterWin(60);
		PersistenceData.Instance.Save();
		World.Start(1, World.Save);
		w = D.TourArr[0];
		Assert.Equal(new[] { 0, 1, 2, 1 }, new[] { w.Id, w.Status, w.CurrPlayerNum, w.SavePlayerNum });
		Assert.True(w.TakePrize);
		Assert.Equal(new[] { -1, 0, -1 }, new[] { D.TourArr[1].Status, D.TourWeatherArr[3].Status, D.TourUSAArr[5].Status });
		Assert.Equal(305, D.TourUSAArr[5].Id);
		c = World.Data.ChallengeData;
		Assert.InRange(c.GetTimeToNext(), 50f, 60f);
		// The won challenge stays current (its win is logged under it) until the cooldown ends.
		Assert.Equal(new[] { 0, 2 }, new[] { c.challengeId, c.Attempts });
		c.ChangeAfterWin(0);
		Assert.Equal(new[] { 1, 0 }, new[] { c.challengeId, c.Attempts });
	}

	[Fact]
	public void WinningACupOpensOnlyTheNextLockedCupOfItsOwnSeason()
	{
		World.Start();
		TournamentLogic logic = World.Get<TournamentLogic>();
		logic.UnlockNextTournament(D.TourWeatherArr[0]);
		logic.UnlockNextTournament(D.TourUSAArr[2]);
		Assert.Equal(new[] { -1, 0, -1, -1, 0, -1 }, new[] { D.TourWeatherArr[0], D.TourWeatherArr[1], D.TourWeatherArr[2], D.TourUSAArr[2], D.TourUSAArr[3], D.TourArr[1] }.Select(t => t.Status));
		D.TourArr[1].Status = 1;
		logic.UnlockNextTournament(D.TourArr[0]);
		Assert.Equal(1, D.TourArr[1].Status);
		foreach (Tournament last in new[] { D.TourArr[11], D.TourWeatherArr[11], D.TourUSAArr[11] })
			logic.UnlockNextTournament(last); // the last cup of a season opens nothing
		Assert.Equal(4, logic.GetUnlockTournamets(0));
	}

	[Fact]
	public void TheStrikeTextOurGameSendsIsReadBackExactlyAndStartsThePoint()
	{
		World.Start();
		World.Do(Search);
		Join("1");
		World.InCulture("de-DE", () => World.Do("tap", "wait 1")); // we serve: this is the text our game sends
		string serve = Strike;
		Assert.DoesNotContain(",", serve); // a dot is the decimal mark on the wire, as on a device with another culture
		World.Start();
		World.Do(Search);
		Join("0");
		ServerMultiLogic server = World.Get<ServerMultiLogic>();
		World.InCulture("de-DE", () => World.Do("recv " + serve));
		Assert.Equal(ServerMultiLogic.M_STATE.M_PLAYING, server.State);
		Assert.Equal(serve.Substring(2), server.StrikeDataToSend.GetData());
		Assert.True(World.TapInTime(5));
		World.Do("wait 1");
		Assert.Equal("3", Strike.Split('|')[3]); // our return goes out as FLAT
	}

	[Fact]
	public void LaterRatePromptWaitsForAWinAndASessionElseTheHotOfferComesEveryThirdMatch()
	{
		World.Start();
		SaveData s = World.Data;
		s.RateUs = 10; s.RateUsSessions = 0; s.UserRateusPlays = 1; s.UserHotOfferPlays = 1;
		GMSLogic g = World.Get<GMSLogic>();
		GameObject rate = World.Get<PopupRateUs>().gameObject, promo = World.Get<PopupPromo>().gameObject;
		g.StartLogicPointEndMatch(GMSLogic.SUF_POINT.SUF_SINGEL_WIN, false, true, 0); // no session since the last prompt
		Assert.False(rate.activeSelf || promo.activeSelf);
		s.RateUsSessions = 1;
		g.StartLogicPointEndMatch(GMSLogic.SUF_POINT.SUF_SINGEL_LOSE, false, false, 0); // a loss: no prompt
		Assert.True(promo.activeSelf && !rate.activeSelf);
		Assert.Equal(0, s.UserHotOfferPlays);
		Assert.True(promo.transform.FindChild("BtnClose").gameObject.activeInHierarchy);
		World.Do("press PopupPromo.Close");
		Assert.False(promo.activeSelf);
		g.StartLogicPointEndMatch(GMSLogic.SUF_POINT.SUF_SINGEL_WIN, false, true, 0);
		Assert.True(rate.activeSelf);
		Assert.Equal(new[] { 0, 0 }, new[] { s.RateUsSessions, s.UserRateusPlays });
	}
}
