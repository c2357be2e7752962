/*
 * Picks what follows a match and keeps audio paused during ads. StartLogicPointEndMatch bumps two
 * play counters, then shows at most one thing in priority order: the rate-us popup, the hot-offer
 * promo, or a non-rewarded interstitial through UpSightIng. SetSoundPaused pauses audio and starts
 * polling; the poll, Escape in LateUpdate, a resume and ResetAds can each clear the ad flag and
 * unpause audio.
 */
using UnityEngine;

public class GMSLogic : ASingleton<GMSLogic>
{
    public UpsightIntegration UpSightIng;

    [System.NonSerialized]
    public bool IsPlayingAd;

    /// <summary>
    /// Each call counts a play toward both thresholds; a counter returns to zero only when its own
    /// popup shows.
    /// </summary>
    public void StartLogicPointEndMatch(GMSLogic.SUF_POINT suf, bool isEndless, bool win, int endlessScore)
    {
        PersistenceData.Instance.SaveData.UserRateusPlays++;
        PersistenceData.Instance.SaveData.UserHotOfferPlays++;

        // First prompt, taken while RateUs is 0: needs enough plays, enough won tournaments, the
        // last-match condition and a connection.
        if (PersistenceData.Instance.SaveData.RateUs == 0
			&& PersistenceData.Instance.SaveData.UserRateusPlays >= Upsight.getManagedInt("level_count_before_first_feature_rateapp")
			&& MonoBehaviourSingleton<TournamentLogic>.Instance.Data.GetWonTournamentsCount() >= Upsight.getManagedInt("tournaments_complete_before_first_feature_rateapp")
			&& rateUsCondition(isEndless, win, endlessScore)
			&& iOSBasicPlugin.IsInternet())
        {
            PersistenceData.Instance.SaveData.UserRateusPlays = 0;
			MonoBehaviourSingleton<PopupRateUs>.Instance.Show();
        }
        else if (PersistenceData.Instance.SaveData.RateUs == 10
			&& PersistenceData.Instance.SaveData.UserRateusPlays >= Upsight.getManagedInt("level_count_between_feature_rateapp")
			&& rateUsCondition(isEndless, win, endlessScore)
			&& PersistenceData.Instance.SaveData.RateUsSessions >= Upsight.getManagedInt("sessions_between_feature_rateapp")
			&& iOSBasicPlugin.IsInternet())
        {
            // The repeat path also needs RateUsSessions, which UpsightIntegration.updateSessions
            // counts, so both counts restart here.
            PersistenceData.Instance.SaveData.RateUsSessions = 0;
            PersistenceData.Instance.SaveData.UserRateusPlays = 0;
			MonoBehaviourSingleton<PopupRateUs>.Instance.Show();
        }
        else if ((Upsight.getManagedBool("hotoffers_enabled"))
			&& iOSBasicPlugin.IsInternet()
			&& (PersistenceData.Instance.SaveData.UserHotOfferPlays >= Upsight.getManagedInt("levels_between_feature_hotoffer")))
        {
            // With a threshold of 3 the promo shows on the third call; if a rate-us popup takes
            // that call, the count stays at 3 or more and the promo shows on a later one.
            PersistenceData.Instance.SaveData.UserHotOfferPlays = 0;
            MonoBehaviourSingleton<MenuLogic>.Instance.PopupPromo.Show();
        }
        else
        {
            // Interstitials are skipped once AreAdsUnlocked is true; SUF_MULTI_END maps to the
            // realtime lose surface point.
            if (!PersistenceData.Instance.SaveData.AreAdsUnlocked())
            {
                switch (suf)
                {
                    case SUF_POINT.SUF_MAINMENU:
                        UpSightIng.ShowAdNotRewarded("surfacepoint_main_menu");
                        break;

                    case SUF_POINT.SUF_SINGEL_WIN:
                        UpSightIng.ShowAdNotRewarded("surfacepoint_win_sp");
                        break;

                    case SUF_POINT.SUF_SINGEL_LOSE:
                        UpSightIng.ShowAdNotRewarded("surfacepoint_lose_sp");
                        break;

                    case SUF_POINT.SUF_RANK_START:
                        UpSightIng.ShowAdNotRewarded("surfacepoint_start_mp");
                        break;

                    case SUF_POINT.SUF_RANK_END:
                        UpSightIng.ShowAdNotRewarded("surfacepoint_finish_mp");
                        break;

                    case SUF_POINT.SUF_MULTI_END:
                        UpSightIng.ShowAdNotRewarded("surfacepoint_lose_realtime");
                        break;
                }
            }
        }
    }

    /// <summary>
    /// In endless mode the score must reach the managed value, e.g. 500 passes a threshold of 500
    /// and 499 fails; otherwise a win is needed only when the flag asks for one.
    /// </summary>
    private bool rateUsCondition(bool endless, bool win, int score)
    {
        if (!endless)
        {
            var winRequired = Upsight.getManagedBool("last_match_win_required_sp_between_feature_rateapp");
            if (winRequired) return win;
            return true;
        }
        else
        {
            return score >= Upsight.getManagedInt("last_match_within_best_score_required_between_feature_rateapp");
        }
    }

    #region ad events
    /// <summary>
    /// Only true pauses audio and polls CheckSound every 0.1 s; false just clears the flag.
    /// </summary>
    public void SetSoundPaused(bool isPaused)
    {
        IsPlayingAd = isPaused;

        if (IsPlayingAd)
        {
            Debug.Log("DISABLE SOUND");
            AudioListener.pause = IsPlayingAd;
            InvokeRepeating("CheckSound", 0, 0.1f);
        }
    }

    // CancelInvoke seems to cause bug in iOS Build sometimes thus this workaround
    void CheckSound()
    {
        // Waits while timeScale is zero; once it is positive, e.g. after
        // UpsightIntegration.onAdClosed sets it to 1, sound returns and polling stops.
        if (IsPlayingAd && Time.timeScale > 0.0f)
        {
            IsPlayingAd = false;
            AudioListener.pause = false;
            CancelInvoke("CheckSound");
        }
    }
    #endregion

    /// <summary>
    /// Same reset as a resume in OnApplicationPause, but triggered by Escape.
    /// </summary>
    void LateUpdate()
    {
        // This is workaround to back from google ad
        if (IsPlayingAd && Time.timeScale > 0.0f && Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("LateUpdate disable sound");
            CancelInvoke("CheckSound");
            IsPlayingAd = false;
            AudioListener.pause = false;
            UpSightIng.GetAdController().ResetGoogleGMS();
        }
    }

    /// <summary>
    /// Acts only on resume, with the flag set and time running.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        Debug.Log("OnAppPause: IsPlayingAd: " + (IsPlayingAd ? "true" : "false") + " timeScale: " + Time.timeScale + " pause: " + (pause ? "true" : "false"));
        if (!pause && IsPlayingAd && Time.timeScale > 0.0f)
        {
            CancelInvoke("CheckSound");
            IsPlayingAd = false;
            AudioListener.pause = false;
            UpSightIng.GetAdController().ResetGoogleGMS();
        }
    }

    public void ResetAds()
    {
        CancelInvoke("CheckSound");
        IsPlayingAd = false;
        AudioListener.pause = false;
    }

    public enum SUF_POINT
    {
        SUF_MAINMENU,
        SUF_SINGEL_WIN,
        SUF_SINGEL_LOSE,
        SUF_RANK_START,
        SUF_RANK_END,
        SUF_MULTI_END,
    }
}
