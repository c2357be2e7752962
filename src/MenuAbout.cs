/*
 * The About menu. While it is open, the hardware back button leads to the settings menu.
 */
using UnityEngine;

public class MenuAbout : MenuBase
{
	public override void Awake()
	{
		base.Awake();
		// Awake resets the menu to its parent's origin.
		transform.localPosition = new Vector3(0, 0, 0);
	}

	public override void Open()
	{
		base.Open();
		// Open registers ClickExit for the back button, and Close removes it.
		HardwareButtonService.AddListener(ClickExit);
	}

	public override void Close()
	{
		base.Close();
		HardwareButtonService.RemoveListener(ClickExit);
	}

	public void ClickCredits()
	{
		// The listener is dropped before switching, so the back button stops reaching this menu
		// once it is left.
		HardwareButtonService.RemoveListener(ClickExit);
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		MenuLogic.SwitchMenu(MenuLogic.MENU_TYPE.M_CREDITS);
	}

	public void ClickExit()
	{
		HardwareButtonService.RemoveListener(ClickExit);
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		MenuLogic.SwitchMenu(MenuLogic.MENU_TYPE.M_SETTINGS);
	}
}
