using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Season picker and tournament list. A tournament opens MenuTable through LunchTableLose (SwitchMenu has no M_TABLE branch).
/// </summary>
public class MenuTournament : MenuBase
{
	public enum TOUR_TYPE
	{
		T_SEASON_1,
		T_SEASON_2,
		T_SEASON_3
	}

	public UILabel TxtTitle;
	public UILabel TxtList;

	private TOUR_TYPE season = TOUR_TYPE.T_SEASON_1;

	public override void Awake()
	{
		base.Awake();
		transform.localPosition = new Vector3(0, 0, 0);
	}

	public override void Open()
	{
		base.Open();
		refresh();
		HardwareButtonService.AddListener(ClickExit);
	}

	public override void Close()
	{
		base.Close();
		HardwareButtonService.RemoveListener(ClickExit);
	}

	/// <summary>
	/// Season 1, 2 or 3. A locked season opens once every tournament of the season before is won; the
	/// new-season tip is shown then.
	/// </summary>
	public void ClickSeason(int seasonNumber)
	{
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		TOUR_TYPE type = (TOUR_TYPE)(seasonNumber - 1);
		List<Tournament> list = getList(type);
		if (list[0].Status == Tournament.T_LOCKED)
		{
			foreach (Tournament t in getList(type - 1))
			{
				if (t.Status != 1)
					return;
			}
			list[0].Status = 0;
			PersistenceData.Instance.Save();
			MonoBehaviourSingleton<TipNewSeason>.Instance.Show(type);
		}
		season = type;
		refresh();
	}

	public void ClickTournament(int index)
	{
		Tournament t = getList(season)[index];
		if (t.Status == Tournament.T_LOCKED)
			return;
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		// As after a match: MenuLogic then knows the table as its menu (an accepted invite closes it).
		MenuLogic.LunchTableLose(t);
	}

	public void ClickRanked()
	{
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		MenuLogic.SwitchMenu(MenuLogic.MENU_TYPE.M_ENDLESS);
	}

	public void ClickExit()
	{
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		MenuLogic.SwitchMenu(MenuLogic.MENU_TYPE.M_MAIN);
	}

	private List<Tournament> getList(TOUR_TYPE type)
	{
		TournamentsData data = MonoBehaviourSingleton<TournamentLogic>.Instance.Data;
		if (type == TOUR_TYPE.T_SEASON_2)
			return data.TourWeatherArr;
		if (type == TOUR_TYPE.T_SEASON_3)
			return data.TourUSAArr;
		return data.TourArr;
	}

	private void refresh()
	{
		TxtTitle.text = Localization.Get(season == TOUR_TYPE.T_SEASON_1 ? "MENU_TOURNAMENTS_TITLE" : season == TOUR_TYPE.T_SEASON_2 ? "MENU_WEATHER_TITLE" : "MENU_USA_TITLE");
		string text = "";
		List<Tournament> list = getList(season);
		for (int i = 0; i < list.Count; i++)
		{
			string state = list[i].Status == Tournament.T_LOCKED ? "locked" : list[i].Status == 1 ? "won" : "open";
			text += i + " " + Localization.Get(list[i].NameID) + " " + state + "\n";
		}
		TxtList.text = text;
	}
}
