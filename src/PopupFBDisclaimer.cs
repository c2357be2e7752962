/*
 * Popup shown by moving it to the origin, activating it and binding Close to the back button;
 * Close undoes all three and parks it at Declaration.TRASH.
 */
using UnityEngine;

public class PopupFBDisclaimer : MonoBehaviourSingleton<PopupFBDisclaimer>
{
	public void Show()
	{
		transform.localPosition = Vector3.zero;
		gameObject.SetActive(true);
		HardwareButtonService.AddListener(Close);
	}

	public void Close()
	{
		HardwareButtonService.RemoveListener(Close);
		transform.localPosition = Declaration.TRASH;
		gameObject.SetActive(false);
	}
}
