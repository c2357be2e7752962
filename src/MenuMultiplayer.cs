using UnityEngine;

/// <summary>
/// Ranked multiplayer: opening starts the automatch search; leaving cancels it.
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
