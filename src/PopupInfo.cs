/*
 * Shows a localized text looked up by key, using the same show-and-park pattern. ClickOk removes
 * its back-button listener and hides the popup at Declaration.TRASH.
 */
using UnityEngine;

public class PopupInfo : MonoBehaviour
{
	public UILabel TxtInfo;

	public void Show(string key)
	{
		TxtInfo.text = Localization.Get(key);
		transform.localPosition = Vector3.zero;
		gameObject.SetActive(true);
		HardwareButtonService.AddListener(ClickOk);
	}

	public void ClickOk()
	{
		HardwareButtonService.RemoveListener(ClickOk);
		transform.localPosition = Declaration.TRASH;
		gameObject.SetActive(false);
	}
}
