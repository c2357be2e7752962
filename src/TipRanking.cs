/*
 * Shows the ranking tip by moving it to the origin and hides it by parking it at
 * Declaration.TRASH.
 */
using UnityEngine;

public class TipRanking : MonoBehaviourSingleton<TipRanking>
{
	public void Close()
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
