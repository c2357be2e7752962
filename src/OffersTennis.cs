/*
 * Tracks an on/off flag for offers and logs each real change; a call that finds the flag already
 * in that state does nothing.
 */
using UnityEngine;

public class OffersTennis : MonoBehaviourSingleton<OffersTennis>
{
	public int LevelCount;

	private bool active;

	public void Init()
	{
		active = false;
	}

	public void ActiveOffers(bool fromStart)
	{
		if (!active)
		{
			active = true;
			Debug.Log("Offers: on");
		}
	}

	public void DeactiveOffers()
	{
		if (active)
		{
			active = false;
			Debug.Log("Offers: off");
		}
	}
}
