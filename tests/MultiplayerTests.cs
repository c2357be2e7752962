/*
 * Drives the game through scripted World.Do steps to check three multiplayer paths: a second
 * timed-out search turning into a ghost match, the host resending its setup until confirmed or
 * giving up, and a friendly rematch followed by a ranked search. The helpers read the server
 * logic, the messages sent through GooglePlayRTM and the menu texts. Each test calls StartUnlocked
 * or World.Start first, since the helpers read whatever world that call built.
 */
using System.Collections.Generic;
using Xunit;

public class MultiplayerTests
{
	static ServerMultiLogic Server => World.Get<ServerMultiLogic>();
	static List<string> Sent => GooglePlayRTM.Sent;
	/// <summary>
	/// Takes the most recent sent message starting with "P;" and splits it on semicolons, so it is
	/// read only after a setup has been sent; FindLast yields null otherwise.
	/// </summary>
	static string[] LastSetup => Sent.FindLast(s => s.StartsWith("P;")).Split(';');
	static string Info => World.Get<PopupInfo>().TxtInfo.text;
	static string Table => World.Get<MenuTableMultiplayer>().TxtTable.text;

	// Three won tournaments unlock multiplayer: written to the save, then the game starts again on it.
	static void StartUnlocked()
	{
		World.Start();
		for (int i = 0; i < 3; i++) World.Data.TournamentsData.TourArr[i].Status = 1;
		// The save has to happen before the restart, because World.Start loads the unlock from
		// World.Save.
		PersistenceData.Instance.Save();
		World.Start(1, World.Save);
	}

	[Fact]
	public void SecondTimedOutSearchPlaysTheGhostUntilItsStrikesRunOut()
	{
		StartUnlocked();
		// The first search gets no opponent within 21 seconds and ends in the no-opponent popup.
		World.Do("press MenuMain.ClickMultiplayer", "wait 21");
		Assert.Equal(Localization.Get("MENU_MULTIPLAYER_NO_OPPONENT_MSG"), Info);
		// After closing the popup, a second search that times out the same way brings a ghost
		// invitation one second later.
		World.Do("press PopupInfo.ClickOk", "key back", "press MenuMain.ClickMultiplayer", "wait 21", "wait 1");
		Assert.Equal(ServerMultiLogic.MATCH_TYPE.MM_GHOST, Server.MatchInvite);
		World.Do("tap");
		int returns = 0;
		while (returns < 20 && World.TapInTime()) returns++;
		Assert.True(returns >= 3);
		Assert.True(World.IsOpen<MenuTableMultiplayer>());
		// Once the ghost match ends, the multiplayer table is open and the ghost is stored as the
		// first opponent.
		Assert.Equal(1, World.Data.TournamentsData.T_Multi.CurrPlayerNum);
		Assert.Equal(Server.OpponentInfo.Name, World.Data.TournamentsData.MultiOpponents[0].Name);
	}

	[Fact]
	public void HostResendsSetupUntilConfirmedAndGivesUpAfterTenSeconds()
	{
		StartUnlocked();
		// With no confirmation, 10.1 seconds passes the ten-second limit, so the host disconnects.
		World.Do("press MenuMain.ClickMultiplayer", "room-host Ann", "wait 10.1");
		Assert.Equal(Localization.Get("MENU_MULTIPLAYER_CONNECTION_LOST"), Info);
		Assert.Equal(ServerMultiLogic.M_STATE.M_DISCONNECTED, Server.State);
		World.Do("press PopupInfo.ClickOk", "key back", "press MenuMain.ClickMultiplayer", "room-host Bob", "wait 0.1");
		Assert.Equal(12, LastSetup.Length);
		int sent = Sent.Count;
		// An unconfirmed setup is resent: 1.5 seconds adds exactly one message.
		World.Do("wait 1.5");
		Assert.Equal(sent + 1, Sent.Count);
		// The "C;" reply confirms the setup, and after it two more seconds send nothing.
		World.Do("recv C;1;2;3;0;Bob;5;1", "wait 1");
		sent = Sent.Count;
		World.Do("wait 2");
		Assert.Equal(sent, Sent.Count);
		Assert.Equal(ServerMultiLogic.M_STATE.M_WAIT_SERVE, Server.State);
		// Field 8 of the setup decides the serve: "0" there means IsFirstBall is true.
		Assert.Equal(LastSetup[8] == "0", Server.IsFirstBall);
		Player up = World.Get<MindBeh>().PlayerUp;
		// The reply's values 1, 2 and 3 become the upper player's skin, shirt and shorts.
		Assert.Equal(new[] { 1, 2, 3 }, new[] { up.Skin, up.Shirt, up.Shorts });
	}

	[Fact]
	public void ReceivedLWinsAndTheFriendlyTableOffersARematchWithTheServeSwapped()
	{
		World.Start();
		// A friend in the list at sign-in, and an invitation withdrawn before any arrived, go by quietly.
		GooglePlayManager.Instance.friendsList.Add("friend-1");
		GooglePlayConnection.ActionPlayerConnected();
		GooglePlayRTM.ActionInvitationRemoved("invite-none");
		Assert.DoesNotContain("Exception", World.Output("wait 0.1"));
		// A received "L;" ends the friendly as a win, so the table reads "1 - 0".
		World.Do("invite Bob", "answer yes", "room-host Bob", "wait 0.2", "recv C;1;2;3;1;Bob;5;1", "wait 1", "tap", "wait 1", "recv L;", "wait 2");
		Assert.True(World.IsOpen<MenuTableMultiplayer>());
		Assert.Equal("1 - 0", Table);
		string serve = LastSetup[8];
		World.Do("press MenuTableMultiplayer.ClickRematch", "recv R;", "wait 0.2");
		// The rematch setup flips field 8 between "0" and "1".
		Assert.Equal(serve == "0" ? "1" : "0", LastSetup[8]);
		World.Do("recv C;1;2;3;1;Bob;5;1", "wait 1", "recv L;", "wait 4");
		Assert.Equal("2 - 0", Table);
		Assert.Equal("Bob", World.Get<MenuTableMultiplayer>().TxtOpponent.text);
		// A search from the multiplayer screen after the friendly is a ranked match.
		World.Do("key back", "key back", "wait 5", "press MenuMain.ClickMultiplayer", "room-join Cleo", "recv P;2;7;True;4;5;6;0;1;Cleo;12;4");
		// The answer to the received setup carries "0" in its fifth field.
		Assert.Equal("0", Sent[^1].Split(';')[4]);
		World.Do("wait 1", "tap", "recv L;", "wait 2");
		// The ranked table shows a count over five instead of a score line.
		Assert.Equal("2/5", Table);
		Assert.True(World.Data.IsUnlocked(70));
		Assert.Equal("Cleo", World.Data.TournamentsData.MultiOpponents[0].Name);
	}
}
