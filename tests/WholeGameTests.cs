using Xunit;

public class WholeGameTests
{
	// An invite accepted on the tournament table starts the friendly match (MenuLogic knows the table as
	// its menu, so CloseMenu works); once we left the room, the opponent leaving later is no second win.
	[Fact]
	public void InviteAcceptedOnTheTableStartsTheMatchAndALateLeaveChangesNothing()
	{
		World.Start();
		World.Do("press MenuMain.ClickPlay", "press MenuTournament.ClickTournament 0", "invite Bob", "answer yes",
			"room-host Bob", "wait 0.2", "recv C;1;2;3;1;Bob;5;1", "wait 1");
		ServerMultiLogic server = World.Get<ServerMultiLogic>();
		Assert.Equal(ServerMultiLogic.M_STATE.M_WAIT_SERVE, server.State);
		Assert.False(World.IsOpen<MenuTable>());
		World.Do("tap", "wait 1", "recv L;", "wait 2", "press MenuTableMultiplayer.ClickExit", "leave", "wait 3");
		Assert.True(World.IsOpen<MenuMain>());
		Assert.Equal(1, server.GetScore("Bob").Me);
	}
}
