/*
 * Configures the ad controller from Upsight managed settings and routes show requests to it.
 * StartManually is called from Awake and guarded to run once. It initialises Upsight, builds the
 * AdController, subscribes to its events, loads flags, surface points with their ad units, timers
 * and counters, then counts a session. The rewarded Show methods also record a first-view time and
 * a view count, which is copied into the parameters when an ad opens; resumes can count further
 * sessions.
 */
using UnityEngine;

public class UpsightIntegration : MonoBehaviour {
		
	#region Variables
	/// <summary>
	/// Null until StartManually runs; ShowAdNotRewarded checks for that and returns false.
	/// </summary>
	private AdController adController;
	/// <summary>
	/// Number of successful rewarded shows by this component since it was created; it is not saved.
	/// </summary>
	private int rewardedAdViewCount;
	#endregion

	#region Properties
	private string SuperSonicAppKey { get { return "YOUR_SUPERSONIC_APP_KEY"; } }
	#endregion

	#region Unity events
	void Awake()
	{
        StartManually();
	}
    #endregion

    public void StartManually()
    {
        // Awake and any later manual call share this guard, so a second call neither
        // re-initialises Upsight nor subscribes the handlers twice.
        if (adController != null)
        {
            return;
        }
        Upsight.init();
        adController = new AdController(SuperSonicAppKey, BuildCustomParameters());
        adController.EventsHandler.onAdOpenedEvent += new System.Action(onAdOpened);
        adController.EventsHandler.onAdClosedEvent += new System.Action(onAdClosed);
        adController.EventsHandler.onAdRewardedEvent += new System.Action<AdControllerReward>(onAdRewarded);

        // Managed values are read into the controller only here, once per instance.
        UpdateAdControllerFlags();
        UpdateAdControllerSurfacePoints();
        UpdateAdControllerTimers();
        UpdateAdControllerCounters();
        updateSessions();

        // Tracking is opted out while the saved Terms flag is false.
        Upsight.setOptOutStatus(!PersistenceData.Instance.SaveData.Terms);
    }

    /// <summary>
    /// Must run after StartManually; each call adds the three menu reward handlers again, so
    /// calling it twice makes each one fire twice per reward.
    /// </summary>
    public void StartOnMainScene()
    {
        adController.EventsHandler.onAdRewardedEvent += new System.Action<AdControllerReward>(MonoBehaviourSingleton<MenuLogic>.Instance.MenuTable.OnAdRewardedEvent);
        adController.EventsHandler.onAdRewardedEvent += new System.Action<AdControllerReward>(MonoBehaviourSingleton<MenuLogic>.Instance.MenuTableMultiplayer.OnAdRewardedEvent);
        adController.EventsHandler.onAdRewardedEvent += new System.Action<AdControllerReward>(MonoBehaviourSingleton<MenuLogic>.Instance.MenuChallenge.OnAdRewardedEvent);
    }

	#region Sesisons
	/// <summary>
	/// Skipped while GMSLogic flags an ad as playing, so returning from an ad is not counted as a
	/// session. Otherwise it bumps the rate-us session count that GMSLogic checks, saves,
	/// increments the Upsight total and writes it to the cloud.
	/// </summary>
	private void updateSessions()
	{
		if (!ASingleton<GMSLogic>.Instance.IsPlayingAd)
		{
			PersistenceData.Instance.SaveData.RateUsSessions++;
			PersistenceData.Instance.Save();
			Upsight.setUserAttributeInt("gameplay_total_sessions", Upsight.getUserAttributeInt("gameplay_total_sessions") + 1);
			MonoBehaviourSingleton<Cloud>.Instance.WriteData(Cloud.CLOUD_KEY.C_UPSIGHT);
		}
		Debug.Log("User sessions: " + Upsight.getUserAttributeInt("gameplay_total_sessions").ToString());
	}
	#endregion

	#region Ad setup
	/// <summary>
	/// Fixed defaults; with IsOverage false, a GoogleAdIntegration built from these parameters tags
	/// its requests as child-directed.
	/// </summary>
	private AdCustomParameters BuildCustomParameters()
	{
		return new AdCustomParameters {
			Mode = "",
			DaysSinceInstall = 0,
			HasMadePurchase = false,
			IsOverage = false,
			IsSignedIntoFacebook = false,
			IsSignedIntoGameCenter = false,

			GoogleAdsSDKVersion = "0.0.0",
			MillennialSDKVersion = "0.0.0",
			InMobiSDKVersion = "0.0.0",
			FacebookAdsSDKVersion = "0.0.0",
			SuperSonicAdsSDKVersion = "0.0.0",
			AdColonySDKVersion = "0.0.0",
			UnityAdsSDKVersion = "0.0.0",
			VungleSDKVersion = "0.0.0"
		};
	}

	private void UpdateAdControllerAdUnit(string adUnitId)
	{
		// Ad units shared by several surface points are configured only the first time they are
		// seen.
		if (adController.HasAdUnit (adUnitId)) {
			DevLog.Log("AdUnit already set up for "+adUnitId);
			return;
		}
		// The managed key is the id with an "adunit_" prefix, e.g. unit "x" reads "adunit_x".
		string json = Upsight.getManagedString ("adunit_" + adUnitId);
		if (json != null && json.Length > 0) {
			ProcessAdUnitData(adUnitId, json);
		} else {
			DevLog.LogWarning ("Failed to get JSON string for ad unit " + adUnitId);
		}
	}

	private void ProcessAdUnitData(string adUnitId, string jsonData)
	{
		// JsonUtility maps the JSON fields onto AdUnit's serialised fields; a null result is only
		// logged.
		AdUnit adUnit = JsonUtility.FromJson<AdUnit> (jsonData);
		if (adUnit != null) {
			adController.AdUnitDataChanged(adUnitId, adUnit);
		} else {
			DevLog.LogWarning ("Failed to convert JSON data to AdUnit for ad unit " + adUnitId);
		}
	}

	/// <summary>
	/// Each managed flag maps to one network switch on the controller.
	/// </summary>
	private void UpdateAdControllerFlags()
	{
		adController.SuperSonicAdsEnabled = Upsight.getManagedBool ("rewarded_ads_enabled");
		adController.GoogleAdsEnabled = Upsight.getManagedBool ("nonrewarded_ads_enabled");
	}

	/// <summary>
	/// These ids are the names the Show methods and GMSLogic pass to ShowAd; an id with no managed
	/// data only logs a warning.
	/// </summary>
	private void UpdateAdControllerSurfacePoints()
	{
		UpdateAdControllerSurfacePoint ("surfacepoint_main_menu");
		UpdateAdControllerSurfacePoint ("surfacepoint_win_sp");
		UpdateAdControllerSurfacePoint ("surfacepoint_lose_sp");
		UpdateAdControllerSurfacePoint ("surfacepoint_start_mp");
		UpdateAdControllerSurfacePoint ("surfacepoint_finish_mp");
		UpdateAdControllerSurfacePoint ("surfacepoint_autosave");
		UpdateAdControllerSurfacePoint ("surfacepoint_specialchallenge_extraplay");
		UpdateAdControllerSurfacePoint ("surfacepoint_start_realtime");
		UpdateAdControllerSurfacePoint ("surfacepoint_win_realtime");
		UpdateAdControllerSurfacePoint ("surfacepoint_lose_realtime");
		UpdateAdControllerSurfacePoint ("surfacepoint_realtime_autosave");
	}

	private void UpdateAdControllerSurfacePoint(string surfacePointId)
	{
		string json = Upsight.getManagedString (surfacePointId);
		if (json != null && json.Length > 0) {
			ProcessSurfacePointData (surfacePointId, json);
		} else {
			DevLog.LogWarning ("Failed to get JSON string for surface point " + surfacePointId);
		}
	}

	private void ProcessSurfacePointData (string surfacePointId, string jsonData)
	{
		AdSurfacePoint adSurfacePoint = JsonUtility.FromJson<AdSurfacePoint> (jsonData);
		if (adSurfacePoint != null) {
			adController.SurfacePointDataChanged (surfacePointId, adSurfacePoint);
			// Only non-rewarded surface points name a Google ad unit to set up; the fallback below
			// is set up for every type.
			if (adSurfacePoint.type.Equals(AdSurfacePoint.AD_TYPE_NONREWARDED)) {
				if (adSurfacePoint.adunit != null && adSurfacePoint.adunit.Length > 0) {
					UpdateAdControllerAdUnit (adSurfacePoint.adunit);
				} else {
					DevLog.LogWarning ("Invalid ad unit defined for " + surfacePointId);
				}
			}
			if (adSurfacePoint.adunit_fallback != null && adSurfacePoint.adunit_fallback.Length > 0) {
				UpdateAdControllerAdUnit (adSurfacePoint.adunit_fallback);
			} else {
				DevLog.LogWarning ("No fallback ad unit defined for " + surfacePointId);
			}
		} else {
			DevLog.LogWarning ("Failed to convert JSON data to AdSurfacePoint for surface point " + surfacePointId);
		}
	}

	private void UpdateAdControllerTimers()
	{
		adController.TimeBetweenAdsNonRewardedVideo = Upsight.getManagedFloat ("time_between_ads_nonrewarded_video");
		adController.TimeBetweenAdsNonRewardedStatic = Upsight.getManagedFloat ("time_between_ads_nonrewarded_static");
		adController.TimeBetweenAdsRewardedVideo = Upsight.getManagedFloat ("time_between_ads_rewarded");
	}

	private void UpdateAdControllerCounters()
	{
		adController.LevelCountBeforeShowingAdsNonRewarded = Upsight.getManagedInt("level_count_before_displaying_ads_nonrewarded");
		adController.SessionCountBeforeShowingAdsNonRewarded = Upsight.getManagedInt ("session_count_before_displaying_ads_nonrewarded");
	}
	#endregion

	#region Other
	public void SimulatePurchase()
	{
	}

	private void IncrementProduct(string productIdentifier, int quantity)
	{
		int productCount = 0;
		int newProductCount = productCount + quantity;

		DevLog.Log("New " +productIdentifier + " quantity: "+ newProductCount);
	}
	#endregion

	#region Ads Availability
	/// <summary>
	/// Returns false before StartManually has created the controller; otherwise returns the
	/// controller's answer for that surface point.
	/// </summary>
	public bool ShowAdNotRewarded(string surfacepoint)
	{
		if (adController == null) {
			return false;
		}
		return adController.ShowAd (surfacepoint);
	}

	/// <summary>
	/// A successful show stamps the first-view time only if none is set yet and adds one to the
	/// view count; the other two rewarded methods do the same for their surface points.
	/// </summary>
	public bool ShowAdRewardedAutoSave()
	{
		bool showAd = adController.ShowAd ("surfacepoint_autosave");
		if (showAd) {
			if (adController.CustomParameters.FirstViewOfRewardedAdsDateStamp == null) {
				adController.CustomParameters.FirstViewOfRewardedAdsDateStamp = System.DateTime.UtcNow;
			}
		}
		if (showAd) {
			rewardedAdViewCount++;
		}
		return showAd;
	}

	public bool ShowAdRewardedChallengeExtraPlay()
	{
		bool showAd = adController.ShowAd("surfacepoint_specialchallenge_extraplay");
		if (showAd) {
			if (adController.CustomParameters.FirstViewOfRewardedAdsDateStamp == null) {
				adController.CustomParameters.FirstViewOfRewardedAdsDateStamp = System.DateTime.UtcNow;
			}
		}
		if (showAd) {
			rewardedAdViewCount++;
		}
		return showAd;
	}

	public bool ShowAdRewardedMultiSave()
	{
		bool showAd = adController.ShowAd("surfacepoint_realtime_autosave");
		if (showAd) {
			if (adController.CustomParameters.FirstViewOfRewardedAdsDateStamp == null) {
				adController.CustomParameters.FirstViewOfRewardedAdsDateStamp = System.DateTime.UtcNow;
			}
		}
		if (showAd) {
			rewardedAdViewCount++;
		}
		return showAd;
	}

    /// <summary>
    /// Copies the running count into the parameters whenever any ad opens, so parameters built
    /// after this carry it.
    /// </summary>
    private void onAdOpened()
    {
        adController.CustomParameters.ViewCountOfRewardedAds = rewardedAdViewCount;
    }

    /// <summary>
    /// Restores game time after any ad; GMSLogic.CheckSound waits for a positive timeScale before
    /// it unpauses audio.
    /// </summary>
    private void onAdClosed()
    {
        Time.timeScale = 1.0f;
    }

    private void onAdRewarded(AdControllerReward reward)
    {
    }

    public AdController GetAdController()
    {
        return adController;
    }

    /// <summary>
    /// The controller hears every pause change; a session is counted on resume only when MenuLogic
    /// exists and its current menu is not M_CHARACTER.
    /// </summary>
    void OnApplicationPause(bool isPaused)
    {
        if (adController != null)
            adController.OnApplicationPause(isPaused);
        if (!isPaused && MonoBehaviourSingleton<MenuLogic>.GetInstance(false) != null && MonoBehaviourSingleton<MenuLogic>.Instance.GetCurrMenu() != MenuLogic.MENU_TYPE.M_CHARACTER)
        {
            updateSessions();
        }
    }

    public void MarkPauseAds()
    {
        adController.PauseAdApp = true;
    }

    public void ResetPauseAds()
    {
        adController.PauseAdApp = false;
    }

    public void ForceAds()
    {
        adController.ForceAds();
    }

    /// <summary>
    /// Readiness is checked only for the autosave surface point.
    /// </summary>
    public bool IsAdReady()
    {
        return adController.IsAdReady("surfacepoint_autosave");
    }
    #endregion
}
