/*
 * Tutorial overlay. Show activates it and sets the text when a label is assigned, TurnOff
 * deactivates it, and ShowBarHud only records its flag in BarHud.
 */
using UnityEngine;

public class TutorialBeh : MonoBehaviourSingleton<TutorialBeh>
{
	public UILabel Txt;

	[HideInInspector]
	public bool BarHud;

	public void Show(bool first, string text)
	{
		gameObject.SetActive(true);
		if (Txt != null)
			Txt.text = text;
	}

	public void TurnOff()
	{
		gameObject.SetActive(false);
	}

	public void ShowBarHud(bool show)
	{
		BarHud = show;
	}
}
