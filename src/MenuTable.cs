using UnityEngine;

/// <summary>
/// The ladder of one tournament. After a won match it may offer PopupSave (save the run by a rewarded ad).
/// </summary>
public class MenuTable : MenuBase
{
	public UILabel TxtTitle;
	public UILabel TxtLadder;

	private Tournament tour;
	private Tournament toGoTour;
	private bool savePending;

	public override void Awake()
	{
		base.Awake();
		transform.localPosition = new Vector3(0, 0, 0);
	}

	public void OpenWithTournament(Tournament t, bool wonMatch)
	{
		Open();
		tour = t;
		TxtTitle.text = Localization.Get(t.NameID);
		string text = "";
		for (int i = 0; i < t.PlayerArr.Count; i++)
		{
			string mark = i < t.CurrPlayerNum ? "v " : i == t.CurrPlayerNum ? "> " : "  ";
			text += mark + MonoBehaviourSingleton<TournamentLogic>.Instance.Players[t.PlayerArr[i]].Name + "\n";
		}
		TxtLadder.text = text;
		HardwareButtonService.AddListener(ClickExit);
		if (wonMatch && t.CanShowSaveDialog() && MenuLogic.UpsightInt.IsAdReady())
		{
			savePending = true;
			MenuLogic.PopupSave.Show();
		}
	}

	public override void Close()
	{
		base.Close();
		savePending = false;
		HardwareButtonService.RemoveListener(ClickExit);
	}

	public void ClickPlay()
	{
		if (Time.timeScale == 0.0f)
		{
			Time.timeScale = 1.0f;
		}
		if (toGoTour != null)
		{
			return;
		}
		HardwareButtonService.RemoveListener(ClickExit);
		savePending = false;
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		toGoTour = tour;
		MonoBehaviourSingleton<TournamentLogic>.Instance.Data.LastTournament = toGoTour;
		PersistenceData.Instance.Save();
		MenuLogic.Fade.FadeOut(afterGoToTournament, Color.black, 10.0f);
	}

	/// <summary>
	/// The table closes itself and hides the offers, so MenuLogic keeps it as its (closed) menu during
	/// the match: an invite accepted mid-match closes it through CloseMenu.
	/// </summary>
	private void afterGoToTournament()
	{
		MenuLogic.GoToGamePlay();
		MenuLogic.Fade.FadeIn(null, Color.black, 10.0f);
		MenuLogic.GameLogic.StartTournament(toGoTour);
		toGoTour = null;
		Close();
		MonoBehaviourSingleton<OffersTennis>.Instance.DeactiveOffers();
	}

	public void OnTournamentSavePopup()
	{
		tour.SaveByAd();
		PersistenceData.Instance.Save();
	}

	/// <summary>
	/// Every rewarded ad lands here; only the save this table offered is acted on.
	/// </summary>
	public void OnAdRewardedEvent(AdControllerReward reward)
	{
		if (!savePending || !IsActive)
			return;
		savePending = false;
		OnTournamentSavePopup();
		ClickPlay();
	}

	public void ClickExit()
	{
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		Close();
		MenuLogic.SwitchMenu(MenuLogic.MENU_TYPE.M_TOURNAMENT);
	}
}
