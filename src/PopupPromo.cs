using UnityEngine;

/// <summary>
/// The hot offer shown after a match when the remote config enables it.
/// </summary>
public class PopupPromo : MonoBehaviour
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
