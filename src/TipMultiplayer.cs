/*
 * Shows the tip by moving it to the origin and activating it; Close hides it and parks it at
 * Declaration.TRASH, whatever the value of force.
 */
using UnityEngine;

public class TipMultiplayer : MonoBehaviourSingleton<TipMultiplayer>
{
	public void Close(bool force = false)
	{
		base.gameObject.SetActive(false);
		base.transform.localPosition = Declaration.TRASH;
	}

	public void Show()
	{
		base.transform.localPosition = Vector3.zero;
		base.gameObject.SetActive(true);
	}
}
