using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The special challenge: one match against a machine, for a character prize, then a cooldown
/// (ChallengeData). One free attempt per challenge; after a loss another attempt costs a rewarded ad.
/// </summary>
public class MenuChallenge : MenuBase
{
	private const int CHALLENGE_TOUR_ID = 100;

	public GameObject ChallenegNotify;
	public UILabel TxtPrize;
	public UILabel TxtTime;

	private bool adPending;
	private Tournament toGoTour;

	public int AbsolutePrizeId
	{
		get
		{
			List<int> locked = PersistenceData.Instance.SaveData.GetLockCostume();
			if (locked.Count == 0)
				return 0;
			return locked[0];
		}
	}

	// The free attempt or one a rewarded ad paid for is left, both kept in the save. A running cooldown
	// means the last challenge was won, so the next one gets its free attempt.
	private bool canPlay
	{
		get
		{
			ChallengeData cd = PersistenceData.Instance.SaveData.ChallengeData;
			return cd.GetTimeToNext() > 0 || cd.Attempts <= cd.ExtraPlays;
		}
	}

	public override void Awake()
	{
		base.Awake();
		transform.localPosition = new Vector3(0, 0, 0);
	}

	public override void Open()
	{
		base.Open();
		UpdateNotify();
		TxtPrize.text = AbsolutePrizeId.ToString();
		refreshTime();
		HardwareButtonService.AddListener(ClickExit);
	}

	public override void Close()
	{
		base.Close();
		adPending = false;
		HardwareButtonService.RemoveListener(ClickExit);
	}

	public override void Update()
	{
		base.Update();
		if (IsActive)
			refreshTime();
	}

	/// <summary>
	/// Badge on when a challenge is available.
	/// </summary>
	public void UpdateNotify()
	{
		int time = (int)PersistenceData.Instance.SaveData.ChallengeData.GetTimeToNext();
		ChallenegNotify.SetActive(time <= 0);
	}

	public void ForceNotifyOff()
	{
		ChallenegNotify.SetActive(false);
	}

	public void ClickPlay()
	{
		if (toGoTour != null || !canPlay || PersistenceData.Instance.SaveData.ChallengeData.GetTimeToNext() > 0)
			return;
		HardwareButtonService.RemoveListener(ClickExit);
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		ChallengeData cd = PersistenceData.Instance.SaveData.ChallengeData;
		cd.Attempts++;
		int field = cd.challengeId % 11;
		toGoTour = new Tournament(CHALLENGE_TOUR_ID, 0, "Challenge", "MENU_ACHV_WIN_CHALLENGE_MADE", 0, AbsolutePrizeId, field, cd.challengeId % 3, field, Tournament.T_TYPE.MACHINE);
		toGoTour.PlayerArr.Add(cd.challengeId % MonoBehaviourSingleton<TournamentLogic>.Instance.Machines.Count);
		PersistenceData.Instance.Save();
		MenuLogic.Fade.FadeOut(afterGoToTournament, Color.black, 10.0f);
	}

	private void afterGoToTournament()
	{
		MenuLogic.GoToGamePlay();
		MenuLogic.Fade.FadeIn(null, Color.black, 10.0f);
		MenuLogic.GameLogic.StartTournament(toGoTour);
		toGoTour = null;
		MenuLogic.CloseMenu();
	}

	public void ClickExtraPlay()
	{
		if (canPlay || adPending)
			return;
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		adPending = MenuLogic.UpsightInt.ShowAdRewardedChallengeExtraPlay();
	}

	public void OnAdRewardedEvent(AdControllerReward reward)
	{
		if (!adPending)
			return;
		adPending = false;
		PersistenceData.Instance.SaveData.ChallengeData.ExtraPlays++;
		PersistenceData.Instance.Save();
	}

	public void ClickExit()
	{
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		MenuLogic.SwitchMenu(MenuLogic.MENU_TYPE.M_MAIN);
	}

	private void refreshTime()
	{
		int time = (int)PersistenceData.Instance.SaveData.ChallengeData.GetTimeToNext();
		if (time > 0)
			TxtTime.text = (time / 3600) + ":" + (time / 60 % 60).ToString("00") + ":" + (time % 60).ToString("00");
		else
			TxtTime.text = canPlay ? "Play" : "Extra play";
	}
}
