/*
 * Shows and hides the challenge tip. Show turns off offers and the challenge notification. Close,
 * unless force is true, asks the main menu to continue its challenge tip logic.
 */
using UnityEngine;

public class TipChallenge : MonoBehaviourSingleton<TipChallenge>
{
	public void Close(bool force = false)
	{
		base.gameObject.SetActive(false);
		base.transform.localPosition = Declaration.TRASH;
		if (!force)
		{
			MonoBehaviourSingleton<MenuLogic>.Instance.MenuMain.TipChallengeLogic();
		}
	}

	public void Show()
	{
		base.transform.localPosition = Vector3.zero;
		base.gameObject.SetActive(true);
		MonoBehaviourSingleton<OffersTennis>.Instance.DeactiveOffers();
		MonoBehaviourSingleton<MenuLogic>.Instance.MenuChallenge.ForceNotifyOff();
	}
}
