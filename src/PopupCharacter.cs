using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// "New player unlocked". One match end can unlock several, so the messages queue and show one at a time.
/// </summary>
public class PopupCharacter : MonoBehaviour
{
	public UILabel TxtMsg;

	private Queue<KeyValuePair<int, string>> queue = new Queue<KeyValuePair<int, string>>();
	private bool showing;

	public void Show(int characterId, string text)
	{
		queue.Enqueue(new KeyValuePair<int, string>(characterId, text));
		if (!showing)
			showNext();
	}

	public void ClickOk()
	{
		HardwareButtonService.RemoveListener(ClickOk);
		if (queue.Count > 0)
		{
			showNext();
			return;
		}
		showing = false;
		transform.localPosition = Declaration.TRASH;
		gameObject.SetActive(false);
		// PopupWon leaves the tips for after the prize popup; they act only on the main menu.
		MonoBehaviourSingleton<MenuLogic>.Instance.MenuMain.TipMultiplayerLogic();
		MonoBehaviourSingleton<MenuLogic>.Instance.MenuMain.TipChallengeLogic();
	}

	private void showNext()
	{
		KeyValuePair<int, string> next = queue.Dequeue();
		showing = true;
		TxtMsg.text = next.Value;
		transform.localPosition = Vector3.zero;
		gameObject.SetActive(true);
		HardwareButtonService.AddListener(ClickOk);
	}
}
