/*
 * Credits screen. Its exit path removes the hardware back listener and switches to the About menu.
 * Every ClickDebug from the fifth one after the last Open asks MenuDebug to show itself, and Close
 * hides that panel again.
 */
using UnityEngine;

public class MenuCreadits : MenuBase {
	public PadButton BtnExit;
	public MenuDebug MenuDebug;
	private int debugClickCnt = 0;
	
	public override void Awake (){
		base.Awake ();
		transform.localPosition=new Vector3(0,0,0);
	}
	
	public override void Open ()
	{
		base.Open ();
		this.debugClickCnt = 0;
		HardwareButtonService.AddListener(ClickExit);
	}
	
	public override void Close(){
		base.Close();
		this.MenuDebug.Hide();
		HardwareButtonService.RemoveListener(ClickExit);
	}

	public void ClickExit(){
		HardwareButtonService.RemoveListener(ClickExit);
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		MenuLogic.SwitchMenu(MenuLogic.MENU_TYPE.M_ABOUT);
	}

	public void ClickDebug(){
		this.debugClickCnt++;
		if(this.debugClickCnt>=5){
			this.MenuDebug.Show();
		}
	}
}
