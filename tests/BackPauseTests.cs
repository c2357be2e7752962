using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BackPauseTests
{
	static bool Moving(Timer t) => (bool)typeof(Timer).GetField("move", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(t);

	static Timer WaitForMovingTimer()
	{
		for (int i = 0; i < 600; i++)
		{
			Timer t = Object.FindObjectsOfType<Timer>().FirstOrDefault(Moving);
			if (t != null) return t;
			Engine.Step();
		}
		return null;
	}

	[Fact]
	public void BackActsOnTheNewestScreenOnly()
	{
		World.Start();
		World.Do("press MenuLogic.SwitchMenu M_MULTIPLAYER", "room-join Bob", "key back");
		// The setup wait holds the back key above the search screen.
		Assert.True(World.IsOpen<MenuMultiplayer>());
		Assert.Equal(ServerMultiLogic.M_STATE.M_PREPARE_MATCH, ServerMultiLogic.Instance.State);
		World.Do("recv P;0;5;False;0;0;0;0;1;Bob;0;0", "wait 3", "pause", "resume", "key back");
		// Back from the background forfeits; the end delay holds the back key (no pause panel).
		Assert.False(World.Get<MenuPause>().gameObject.activeSelf);
		World.Do("wait 2");
		Assert.True(World.IsOpen<MenuTableMultiplayer>());
		Assert.True(World.Get<PopupCharacter>().gameObject.activeSelf);
		World.Do("key back");
		Assert.False(World.Get<PopupCharacter>().gameObject.activeSelf);
		Assert.True(World.IsOpen<MenuTableMultiplayer>());
		World.Do("key back", "wait 0.5");
		Assert.True(World.IsOpen<MenuMain>());
		// A screen closed by an accepted invitation leaves no back action behind it.
		World.Do("press MenuMain.ClickSettings", "press MenuSettings.ClickAbout", "invite Bob", "answer yes", "room-host Bob", "wait 0.2",
			"recv C;1;2;3;1;Bob;5;1", "wait 1", "tap", "wait 1", "recv L;", "wait 2", "key back", "key back", "wait 5", "key back");
		Assert.True(World.IsOpen<MenuMain>());
	}

	[Fact]
	public void PauseIgnoresTouchesResumesAndQuitLoses()
	{
		World.Start();
		World.Get<TournamentLogic>().Data.TourArr[0].CurrPlayerNum = 1; // past the tutorial match
		World.Do("press MenuMain.ClickPlay", "press MenuTournament.ClickTournament 0", "press MenuTable.ClickPlay");
		Timer timer = WaitForMovingTimer();
		Assert.NotNull(timer);
		World.Do("key back", "tap");
		Assert.Equal(0f, Time.timeScale);
		// The tap on Resume is not a strike either.
		Input.SimulateTouch(new Vector2(540, 960));
		World.Do("press MenuPause.ClickResume");
		Assert.True(Moving(timer));
		Assert.Equal(1f, Time.timeScale);
		Assert.True(World.TapInTime());
		World.Do("key back", "press MenuPause.ClickQuit", "wait 3");
		Assert.True(World.IsOpen<MenuTable>());
		Assert.Equal(0, World.Get<TournamentLogic>().Data.TourArr[0].CurrPlayerNum);
	}
}
