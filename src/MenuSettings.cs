/*
 * Settings screen. Open binds ClickExit to the hardware back button, and both About and Exit drop
 * that listener before playing a tap and switching menu, so leaving by either button leaves no
 * listener behind.
 */
using UnityEngine;

public class MenuSettings : MenuBase
{
	public override void Awake()
	{
		base.Awake();
		transform.localPosition = new Vector3(0, 0, 0);
	}

	public override void Open()
	{
		base.Open();
		HardwareButtonService.AddListener(ClickExit);
	}

	public void ClickAbout()
	{
		HardwareButtonService.RemoveListener(ClickExit);
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		MenuLogic.SwitchMenu(MenuLogic.MENU_TYPE.M_ABOUT);
	}

	public void ClickExit()
	{
		HardwareButtonService.RemoveListener(ClickExit);
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		MenuLogic.SwitchMenu(MenuLogic.MENU_TYPE.M_MAIN);
	}
}
