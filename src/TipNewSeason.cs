/*
 * Shows a new-season tip whose title depends on the tournament type, with unknown types getting
 * the same title as T_SEASON_1. The hardware back button closes the tip, and Close removes that
 * listener itself so it does not stay registered.
 */
using UnityEngine;

public class TipNewSeason : MonoBehaviourSingleton<TipNewSeason>
{
	public UILabel TxtTitle;

	public void Close()
	{
		HardwareButtonService.RemoveListener(Close);
		base.gameObject.SetActive(false);
		base.transform.localPosition = Declaration.TRASH;
	}

	public void Show(MenuTournament.TOUR_TYPE tourType)
	{
		if (tourType == MenuTournament.TOUR_TYPE.T_SEASON_1)
		{
			TxtTitle.text = Localization.Get("MENU_TOURNAMENTS_TITLE");
		}
		else if (tourType == MenuTournament.TOUR_TYPE.T_SEASON_2)
		{
			TxtTitle.text = Localization.Get("MENU_WEATHER_TITLE");
		}
		else if (tourType == MenuTournament.TOUR_TYPE.T_SEASON_3)
		{
			TxtTitle.text = Localization.Get("MENU_USA_TITLE");
		}
		else
		{
			TxtTitle.text = Localization.Get("MENU_TOURNAMENTS_TITLE");
		}
		base.transform.localPosition = Vector3.zero;
		base.gameObject.SetActive(true);
		HardwareButtonService.AddListener(Close);
	}
}
