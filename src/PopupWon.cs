/*
 * Shows the tournament-won panel, awards any character prize and unlocks the matching achievement,
 * then returns to the main menu when dismissed. Show stores the tournament and sets prizeId, where
 * -1 means nothing was awarded. Click runs from the hardware back listener or the B input. It
 * restores menu audio and then either runs the main-menu tips or, when a prize was given, opens
 * the character popup with a message chosen by tournament type.
 */
using UnityEngine;

public class PopupWon : MonoBehaviour
{
	public PadButton BtnPlay;

	private Tournament tournament;

	/// <summary>
	/// Character id awarded by the last Show, or -1 when none. Click uses it to choose between the
	/// tips and the character popup.
	/// </summary>
	private int prizeId;

	private void Start()
	{
	}

	public void Show(Tournament t)
	{
		// Reset first so that a later win with no prize does not carry over the previous
		// character.
		prizeId = -1;
		MonoBehaviourSingleton<PlayerPreview>.Instance.RefreshAll();
		tournament = t;
		base.gameObject.SetActive(true);
		base.transform.localPosition = Vector3.zero;
		MonoBehaviourSingleton<MenuLogic>.Instance.GameLogic.FlashActive(true);
		// A MACHINE win always unlocks the challenge's current prize and restarts the challenge
		// cycle. Pending challenge notifications are cancelled, ChallengeData advances by the
		// managed interval, and one notification is scheduled for the seconds until the next
		// challenge, truncated to int.
		if (tournament.Type == Tournament.T_TYPE.MACHINE)
		{
			prizeId = MonoBehaviourSingleton<MenuLogic>.Instance.MenuChallenge.AbsolutePrizeId;
			PersistenceData.Instance.SaveData.UnlockCharacter(prizeId, true, false);
			MonoBehaviourSingleton<LocalPushNotify>.Instance.CancelAllChallengeBall();
			float challegeTime = 0f;
			challegeTime = Upsight.getManagedFloat("time_between_feature_specialchallenge");
			PersistenceData.Instance.SaveData.ChallengeData.ChangeAfterWin(challegeTime);
			MonoBehaviourSingleton<LocalPushNotify>.Instance.SchedulChallengeTour((int)PersistenceData.Instance.SaveData.ChallengeData.GetTimeToNext());
			MonoBehaviourSingleton<Cloud>.Instance.WriteData(Cloud.CLOUD_KEY.C_CHALLENGE);
		}
		else if (tournament.Status == 1 && !tournament.TakePrize && tournament.IdPrize != -1 && !PersistenceData.Instance.SaveData.IsUnlocked(tournament.IdPrize))
		{
			// Other types award only once. Status must be 1, the prize must not be taken yet,
			// IdPrize must not be -1 and the character must still be locked. TakePrize is set
			// here, so showing the same tournament again skips this branch.
			tournament.TakePrize = true;
			prizeId = tournament.IdPrize;
			PersistenceData.Instance.SaveData.UnlockCharacter(prizeId, true, false);
			MonoBehaviourSingleton<Cloud>.Instance.WriteData(Cloud.CLOUD_KEY.C_CHARACTER);
		}
		// Ids 0 to 11 and 200 to 211 each unlock one achievement, and any other id unlocks none.
		// This runs on every Show, whether or not a prize was given.
		if (tournament.Id == 0)
		{
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_T_WARSAW);
		}
		else if (tournament.Id == 1)
		{
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_T_TOKIO);
		}
		else if (tournament.Id == 2)
		{
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_T_BERLIN);
		}
		else if (tournament.Id == 3)
		{
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_T_PARIS);
		}
		else if (tournament.Id == 4)
		{
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_T_NEWYORK);
		}
		else if (tournament.Id == 5)
		{
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_T_MOSCOW);
		}
		else if (tournament.Id == 6)
		{
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_T_LONDON);
		}
		else if (tournament.Id == 7)
		{
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_T_TORONTO);
		}
		else if (tournament.Id == 8)
		{
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_T_SYDNEY);
		}
		else if (tournament.Id == 9)
		{
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_T_LOSANGELES);
		}
		else if (tournament.Id == 10)
		{
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_T_BEIJING);
		}
		else if (tournament.Id == 11)
		{
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_T_DUBAI);
		}
		else if (tournament.Id == 200)
		{
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_TS2_LIVERPOOL);
		}
		else if(tournament.Id == 201)
		{
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_TS2_NEWCASTLE);
		}
		else if (tournament.Id == 202)
		{
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_TS2_MANCHESTER);
		}
		else if (tournament.Id == 203)
		{
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_TS2_YORK);
		}
		else if (tournament.Id == 204)
		{
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_TS2_GLASGOW);
		}
		else if (tournament.Id == 205)
		{
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_TS2_BIRMINGHAM);
		}
		else if (tournament.Id == 206)
		{
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_TS2_OXFORD);
		}
		else if (tournament.Id == 207)
		{
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_TS2_CAMBRIDGE);
		}
		else if (tournament.Id == 208)
		{
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_TS2_BRISTOL);
		}
		else if (tournament.Id == 209)
		{
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_TS2_CARDIFF);
		}
		else if (tournament.Id == 210)
		{
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_TS2_EDINBURG);
		}
		else if (tournament.Id == 211)
		{
			SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(Declaration.GC_ACHIV_TS2_LONDON);
		}
		// Click removes this listener first, so it does not outlive the panel.
		HardwareButtonService.AddListener(Click);
	}

	public void Click()
	{
		HardwareButtonService.RemoveListener(Click);
		BtnPlay.SetActive(false);
		base.gameObject.SetActive(false);
		MonoBehaviourSingleton<MenuLogic>.Instance.SwitchMenu(MenuLogic.MENU_TYPE.M_MAIN);
		MonoBehaviourSingleton<MenuLogic>.Instance.GameLogic.ResetPeople();
		// Both tips run only when no prize was given, so they do not compete with the character
		// popup opened below.
		if (prizeId == -1)
		{
			MonoBehaviourSingleton<MenuLogic>.Instance.MenuMain.TipMultiplayerLogic();
		}
		if (prizeId == -1)
		{
			MonoBehaviourSingleton<MenuLogic>.Instance.MenuMain.TipChallengeLogic();
		}
		MonoBehaviourSingleton<SndManager>.Instance.PlayTap();
		MonoBehaviourSingleton<SndManager>.Instance.PlayTheme(SndManager.THEME_TYPE.MENU);
		MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.GAMEPLAY);
		MonoBehaviourSingleton<MenuLogic>.Instance.GameLogic.FlashActive(false);
		// PVP puts the localized tournament name in place of the [x] placeholder. A type other
		// than PVP, MULTI or MACHINE opens no popup, even with a prize.
		if (prizeId != -1)
		{
			if (tournament.Type == Tournament.T_TYPE.PVP)
			{
				MonoBehaviourSingleton<MenuLogic>.Instance.PopupCharacter.Show(prizeId, Localization.Get("MENU_ACHV_WIN_PVP_CUP").Replace("[x]", Localization.Get(tournament.NameID)));
			}
			else if (tournament.Type == Tournament.T_TYPE.MULTI)
			{
				MonoBehaviourSingleton<MenuLogic>.Instance.PopupCharacter.Show(prizeId, Localization.Get("MENU_WIN_MULTICUP"));
			}
			else if (tournament.Type == Tournament.T_TYPE.MACHINE)
			{
				MonoBehaviourSingleton<MenuLogic>.Instance.PopupCharacter.Show(prizeId, Localization.Get("MENU_ACHV_WIN_CHALLENGE_MADE"));
			}
		}
	}

    /// <summary>
    /// Polls the input button named B. LateUpdate runs only while the panel is active, so this
    /// dismisses only a shown panel.
    /// </summary>
    void LateUpdate()
    {
        if (Input.GetButtonDown("B"))
        {
            Click();
        }
    }
}
