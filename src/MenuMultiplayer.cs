using UnityEngine;

/// <summary>
/// Ranked multiplayer: opening starts the automatch search for a ranked match; leaving cancels it.
/// </summary>
public class MenuMultiplayer : MenuBase
{
	public override void Awake()
	{
		base.Awake();
		transform.localPosition = new Vector3(0, 0, 0);
	}

	public override void Open()
	{
		base.Open();
		// A search from here is a ranked match, whatever was played before it.
		MonoBehaviourSingleton<ServerMultiLogic>.Instance.MatchInvite = ServerMultiLogic.MATCH_TYPE.MM_NORMAL;
		MonoBehaviourSingleton<ServerMultiLogic>.Instance.SearchPlayer();
		// Added after the wait screen's own listener, so back cancels the search and leaves.
		HardwareButtonService.AddListener(ClickExit);
	}

	public override void Close()
	{
		base.Close();
		HardwareButtonService.RemoveListener(ClickExit);
	}

	public void ClickExit()
	{
		MonoBehaviourSingleton<ServerMultiLogic>.Instance.ClickCancel();
		MenuLogic.SwitchMenu(MenuLogic.MENU_TYPE.M_MAIN);
	}
}
