/*
 * Decides whether and which ad to show for a named surface point, and keeps the app paused while
 * that ad plays. Surface points and ad units are registered by id through the DataChanged methods.
 * ShowAd looks up the point and applies its request-count gate. It then routes rewarded points to
 * the Supersonic wrapper, and non-rewarded ones through per-unit content checks to the Google
 * wrapper, trying a fallback unit when the primary has no ad or is cooling down. A successful show
 * marks the point as busy and records which cooldown to restart; the close handler, raised by
 * either wrapper, restarts that cooldown, notifies listeners and clears the busy state. IsAdReady
 * runs the same checks without showing anything or counting a request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds;

public class AdController
{
    // The ads controller turns off Time in the app and this variable can be set to allow video ads to pause the app
    // so video applications can pause background music.
	public bool PauseAdApp;

    /// <summary>
    /// Listeners of this controller; the handlers below forward both wrappers' open and close
    /// events, and Supersonic's reward event, into it.
    /// </summary>
    private AdControllerEvents eventsHandler = new AdControllerEvents();
    /// <summary>
    /// Ad units by id, added or replaced by AdUnitDataChanged; surface points refer to these ids in
    /// adunit and adunit_fallback.
    /// </summary>
    private Dictionary<string, AdUnit> adunits = new Dictionary<string, AdUnit>();
    /// <summary>
    /// Surface points by id; these are the keys callers pass to ShowAd and IsAdReady.
    /// </summary>
    private Dictionary<string, AdSurfacePoint> surfacepoints = new Dictionary<string, AdSurfacePoint>();

    private SupersonicIntegration superSonicAds;

    private GoogleAdIntegration googleAds;
    private AdCustomParameters customParameters;

    /// <summary>
    /// When the last ad of each kind closed. Each starts at construction time, so even the first ad
    /// of a kind waits a full interval.
    /// </summary>
    private DateTime lastClosedAdNonRewardedVideoTimeStamp;
    private DateTime lastClosedAdNonRewardedStaticTimeStamp;
    private DateTime lastClosedAdRewardedVideoTimeStamp;

    /// <summary>
    /// Starts false, so non-rewarded ads report DISABLED until GoogleAdsEnabled is set to true.
    /// </summary>
    private bool googleAdsEnabled;

    /// <summary>
    /// Id of the point whose ad is on screen, or null. While it is set, ShowAd and IsAdReady return
    /// false; it is set only after a successful show and cleared in onAdClosed.
    /// </summary>
    private String surfacePointForAdBeingDisplayed = null;

    /// <summary>
    /// Which cooldown onAdClosed restarts: the rewarded type constant, the video or static content
    /// constant, or null. The three strings differ, so one switch can tell them apart.
    /// </summary>
    private String timeStampToResetOnAdClose = null;

    public AdController(string superSonicAppKey, AdCustomParameters customParameters)
    {
        this.customParameters = customParameters;

        // The Supersonic wrapper also receives the stored advertising id and the custom parameters
        // used for its requests.
        superSonicAds = new SupersonicIntegration(superSonicAppKey, PersistenceData.Instance.AdvertisingId, customParameters);
        RegisterForSupersonicAdEvents();

        googleAds = new GoogleAdIntegration(customParameters);
        RegisterForGoogleAdEvents();

        lastClosedAdNonRewardedVideoTimeStamp = DateTime.Now;
        lastClosedAdNonRewardedStaticTimeStamp = DateTime.Now;
        lastClosedAdRewardedVideoTimeStamp = DateTime.Now;
    }

    public AdControllerEvents EventsHandler
    {
        get
        {
            return eventsHandler; 
        }
    }

    public AdCustomParameters CustomParameters
    {
        get
        {
            return customParameters; 
        }
    }

    #region cheat functions
    public bool GoogleAdsEnabled
    {
        get
        {
            return googleAdsEnabled;
        }
        set
        {
            // Reloads or unloads the Google units before storing the flag, so toggling it changes
            // what the wrapper holds, not just the checks below.
            if (value)
                googleAds.ReloadAdUnits();
            else
                googleAds.UnloadAllAdUnits();

            googleAdsEnabled = value;
        }
    }

    /// <summary>
    /// Gates rewarded ads in CanDisplayRewardedAd. Unlike GoogleAdsEnabled, setting it touches no
    /// wrapper; it starts false.
    /// </summary>
    public bool SuperSonicAdsEnabled { get; set; }

    /// <summary>
    /// Minimum seconds from the close of one ad of a kind to the next show, compared in
    /// TimerExpired. The default of 0 lets any later moment pass.
    /// </summary>
    public float TimeBetweenAdsNonRewardedVideo { get; set; }
    public float TimeBetweenAdsNonRewardedStatic { get; set; }
    public float TimeBetweenAdsRewardedVideo { get; set; }

    /// <summary>
    /// Compared with the Upsight total-matches and total-sessions attributes; non-rewarded shows
    /// are refused while an attribute is below its value.
    /// </summary>
    public int LevelCountBeforeShowingAdsNonRewarded { get; set; }
    public int SessionCountBeforeShowingAdsNonRewarded { get; set; }

    /// <summary>
    /// Resets the GMS ad state, then runs the Google wrapper's interstitial-closed handler with a
    /// null sender and null arguments.
    /// </summary>
    public void ResetGoogleGMS()
    {
        ASingleton<GMSLogic>.Instance.ResetAds();
        googleAds.HandleInterstitialClosed(null, null);
    }
    #endregion

    #region Register For Events
    private void RegisterForSupersonicAdEvents()
    {
        // Supersonic supplies the only reward event; Google raises just open and close, so rewards
        // reach listeners only from rewarded ads.
        superSonicAds.EventsHandler.onAdOpenedEvent += onAdOpened;
        superSonicAds.EventsHandler.onAdClosedEvent += onAdClosed;
        superSonicAds.EventsHandler.onAdRewardedEvent += onAdRewarded;
    }

    private void RegisterForGoogleAdEvents()
    {
        googleAds.EventsHandler.onAdOpenedEvent += onAdOpened;
        googleAds.EventsHandler.onAdClosedEvent += onAdClosed;
    }
    #endregion

    #region Ad Unit and Surface Points

    public bool HasAdUnit(String adUnitId)
    {
        return adunits.ContainsKey(adUnitId);
    }

    /// <summary>
    /// Adds or replaces the unit, then registers its endpoint with the Google wrapper on every
    /// call, replacements included.
    /// </summary>
    public void AdUnitDataChanged(String adUnitId, AdUnit adUnit)
    {
        if (!adunits.ContainsKey(adUnitId))
            adunits.Add(adUnitId, adUnit);
        else
            adunits[adUnitId] = adUnit;

        googleAds.AddEndpoint(adUnit.endpoint, adUnit.nexagedcn);
    }

    public bool HasSurfacePoint(String surfacePointId)
    {
        return surfacepoints.ContainsKey(surfacePointId);
    }

    public void SurfacePointDataChanged(String surfacePointId, AdSurfacePoint surfacePoint)
    {
        if (!surfacepoints.ContainsKey(surfacePointId))
            surfacepoints.Add(surfacePointId, surfacePoint);
        else
            surfacepoints[surfacePointId] = surfacePoint;
    }
    #endregion

    #region Show / Query API
    /// <summary>
    /// Returns true only when an ad has started. It then pauses sound and sets time scale to 0,
    /// which stays until onAdClosed sets it back to 1.
    /// </summary>
    public bool ShowAd(String surfacePointId)
    {
        // can't request any more ads if one is currently ongoing
        if (surfacePointForAdBeingDisplayed != null)
        {
            return false;
        }

        if (!surfacepoints.ContainsKey(surfacePointId))
        {
            return false;
        }

        AdSurfacePoint surfacePointAdObject;
        if (surfacepoints.TryGetValue(surfacePointId, out surfacePointAdObject))
        {
            // The count rises before the check. For a non-rewarded point with count 2, requests
            // one and two are refused (counts 1 and 2 are not above 2) and the third can show. The
            // counter stops at count + 1, so if the third try fails, the next request tries again.
            surfacePointAdObject.IncrementRequestCount();
            if (!surfacePointAdObject.CanBeDisplayed())
                return false;

            if (!ShowAd(surfacePointId, surfacePointAdObject))
                return false;

            // after we successfully show the ad, we have to reset the request count so we don't continue trying to show ads
            surfacePointAdObject.ResetRequestCount();


            // Time scale 0 stops Time-driven game updates while the ad plays.
            Time.timeScale = 0;
            ASingleton<GMSLogic>.Instance.SetSoundPaused(true);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Picks the path by surface point type and, on OKAY, marks the point as displayed; any other
    /// status leaves that state untouched and yields false.
    /// </summary>
    private bool ShowAd(String surfacePointId, AdSurfacePoint surfacePointAdObject)
    {
        AdControllerDisplayStatus status = AdControllerDisplayStatus.OKAY;
        switch (surfacePointAdObject.type)
        {
            case AdSurfacePoint.AD_TYPE_REWARDED:
                status = ShowRewardedAd(surfacePointAdObject.placement);
                break;

            case AdSurfacePoint.AD_TYPE_NONREWARDED:

                status = ShowNonRewardedAd(surfacePointAdObject.adunit);
                if (status == AdControllerDisplayStatus.OKAY)
                {
                    FlurryLogic.Instance.LogWatchInterstitial(surfacePointId);
                }

                // The fallback is tried only for these two statuses. DISABLED, the count
                // thresholds and an unknown primary unit (DOES_NOT_EXIST) end here without it.
                if (status == AdControllerDisplayStatus.NO_ADS_AVAILABLE
                    || status == AdControllerDisplayStatus.TIMER_STILL_ACTIVE)
                {
                    // Example: a primary video unit still inside its 30-second cooldown returns
                    // TIMER_STILL_ACTIVE, so a static fallback whose own timer has passed can show
                    // instead.
                    if ((surfacePointAdObject.adunit_fallback != null) && (surfacePointAdObject.adunit_fallback.Length > 0))
                    {
                        status = ShowNonRewardedAd(surfacePointAdObject.adunit_fallback);
                        if (status == AdControllerDisplayStatus.OKAY)
                        {
                            FlurryLogic.Instance.LogWatchInterstitial(surfacePointId);
                        }
                    }
                    else
                    {
                        DevLog.Log("Timer hasn't expired or no ads available for primary ad unit but no fallback available");
                    }
                }
                break;

            default:
                // Unknown types return false without marking the point as displayed.
                DevLog.Log("Unknown surface point type (" + surfacePointAdObject.type + ") for " + surfacePointId);
                return false;
        }

        if (status != AdControllerDisplayStatus.OKAY)
        {
            return false;
        }

        surfacePointForAdBeingDisplayed = surfacePointId;
        return true;
    }

    /// <summary>
    /// Looks up the unit by id and dispatches on its content. The video and static methods apply
    /// the enable, count and cooldown gates before asking the Google wrapper.
    /// </summary>
    private AdControllerDisplayStatus ShowNonRewardedAd(String adUnitRef)
    {
        DevLog.Log("ShowNonRewardedAd");
        AdUnit adunit = null;
        if (!adunits.TryGetValue(adUnitRef, out adunit))
        {
            return AdControllerDisplayStatus.DOES_NOT_EXIST;
        }

        // A unit of any other content shows nothing, so it counts as having no ad.
        AdControllerDisplayStatus status = AdControllerDisplayStatus.NO_ADS_AVAILABLE;
        switch (adunit.content)
        {
            case AdUnit.CONTENT_TYPE_VIDEO:
                status = ShowNonRewardedVideoAd(adunit.endpoint);
                break;

            case AdUnit.CONTENT_TYPE_STATIC:
                status = ShowNonRewardedStaticAd(adunit.endpoint);
                break;
        }

        if (status != AdControllerDisplayStatus.OKAY)
        {
            DevLog.Log("Failed to show any nonrewarded ads");
        }

        return status;
    }

    /// <summary>
    /// Gates shared by both non-rewarded kinds, checked in this order: enable flag, match count,
    /// session count. Example: with a threshold of 3 and 2 matches played the result is
    /// LEVEL_COUNT_NOT_REACHED; at 3 it passes, since the test is strictly less-than.
    /// </summary>
    private AdControllerDisplayStatus CanDisplayAnyNonRewardedAd()
    {
        if (!googleAdsEnabled)
        {
            DevLog.Log("Non rewarded ads disabled");
            return AdControllerDisplayStatus.DISABLED;
        }

        if (Upsight.getUserAttributeInt("gameplay_total_matches") < LevelCountBeforeShowingAdsNonRewarded)
        {
            DevLog.Log("Plays count not exceeded yet. Current:" + Upsight.getUserAttributeInt("gameplay_total_matches") + " required: " + LevelCountBeforeShowingAdsNonRewarded);
            return AdControllerDisplayStatus.LEVEL_COUNT_NOT_REACHED;
        }

        if (Upsight.getUserAttributeInt("gameplay_total_sessions") < SessionCountBeforeShowingAdsNonRewarded)
        {
            DevLog.Log("Session count not exceeded yet. Current:" + Upsight.getUserAttributeInt("gameplay_total_sessions") + " required: " + SessionCountBeforeShowingAdsNonRewarded);
            return AdControllerDisplayStatus.SESSION_COUNT_NOT_REACHED;
        }

        return AdControllerDisplayStatus.OKAY;
    }

    private AdControllerDisplayStatus ShowNonRewardedVideoAd(String endpoint)
    {
        AdControllerDisplayStatus status = CanDisplayNonRewardedVideoAd();
        if (status != AdControllerDisplayStatus.OKAY)
        {
            DevLog.Log("Can't show nonrewarded video ad yet");
            return status;
        }

        // A false result means the wrapper had nothing to show for this endpoint.
        if (!googleAds.ShowAdsIfAvailable(endpoint))
        {
            DevLog.Log("Failed to show any nonrewarded video ads");
            return AdControllerDisplayStatus.NO_ADS_AVAILABLE;
        }

        // Records which timer onAdClosed must restart, so the cooldown counts from the ad's close,
        // not its start.
        timeStampToResetOnAdClose = AdUnit.CONTENT_TYPE_VIDEO;
        return AdControllerDisplayStatus.OKAY;
    }

    /// <summary>
    /// Also used by IsNonRewardedAdReady, so readiness checks and real shows apply the same video
    /// gates.
    /// </summary>
    private AdControllerDisplayStatus CanDisplayNonRewardedVideoAd()
    {
        AdControllerDisplayStatus status = CanDisplayAnyNonRewardedAd();
        if (status != AdControllerDisplayStatus.OKAY)
        {
            return status;
        }

        if (!TimerExpired(lastClosedAdNonRewardedVideoTimeStamp, TimeBetweenAdsNonRewardedVideo))
        {
            DevLog.Log("Non rewarded video Ads not ready to display.  Timer hasn't expired yet: " + TimeBetweenAdsNonRewardedVideo);
            return AdControllerDisplayStatus.TIMER_STILL_ACTIVE;
        }

        return AdControllerDisplayStatus.OKAY;
    }

    private AdControllerDisplayStatus ShowNonRewardedStaticAd(String endpoint)
    {
        AdControllerDisplayStatus status = CanDisplayNonRewardedStaticAd();
        if (status != AdControllerDisplayStatus.OKAY)
        {
            DevLog.Log("Can't show non rewarded static ads yet");
            return status;
        }

        if (!googleAds.ShowAdsIfAvailable(endpoint))
        {
            DevLog.Log("Failed to show any nonrewarded static ads");
            return AdControllerDisplayStatus.NO_ADS_AVAILABLE;
        }

        timeStampToResetOnAdClose = AdUnit.CONTENT_TYPE_STATIC;
        return AdControllerDisplayStatus.OKAY;
    }

    private AdControllerDisplayStatus CanDisplayNonRewardedStaticAd()
    {
        AdControllerDisplayStatus status = CanDisplayAnyNonRewardedAd();
        if (status != AdControllerDisplayStatus.OKAY)
        {
            return status;
        }

        if (!TimerExpired(lastClosedAdNonRewardedStaticTimeStamp, TimeBetweenAdsNonRewardedStatic))
        {
            DevLog.Log("Non rewarded static Ads not ready to display.  Timer hasn't expired yet: " + TimeBetweenAdsNonRewardedStatic);
            return AdControllerDisplayStatus.TIMER_STILL_ACTIVE;
        }

        return AdControllerDisplayStatus.OKAY;
    }

    /// <summary>
    /// Checks the enable flag and the rewarded cooldown through CanDisplayRewardedAd, then shows
    /// from Supersonic inventory.
    /// </summary>
    private AdControllerDisplayStatus ShowRewardedAd(string placement)
    {
        AdControllerDisplayStatus status = CanDisplayRewardedAd();
        if (status != AdControllerDisplayStatus.OKAY)
        {
            return status;
        }

        if (!superSonicAds.ShowRewardedAdsIfAvailable(placement))
        {
            DevLog.Log("Failed to show any rewarded ads for placement: " + placement);
            return AdControllerDisplayStatus.NO_ADS_AVAILABLE;
        }

        // A rewarded close restarts the rewarded timer and updates the reward counters in
        // ResetTimeStampForDisplayedAd.
        timeStampToResetOnAdClose = AdSurfacePoint.AD_TYPE_REWARDED;
        return AdControllerDisplayStatus.OKAY;
    }

    /// <summary>
    /// Public, so callers can ask about rewarded ads without a surface point. Checks the flag, then
    /// the cooldown, then Supersonic inventory, and returns the first failing status.
    /// </summary>
    public AdControllerDisplayStatus CanDisplayRewardedAd()
    {
        if (!SuperSonicAdsEnabled)
        {
            DevLog.Log("Rewarded ads disabled");
            return AdControllerDisplayStatus.DISABLED;
        }

        if (!TimerExpired(lastClosedAdRewardedVideoTimeStamp, TimeBetweenAdsRewardedVideo))
        {
            DevLog.Log("Rewarded Ads not ready to display.  Timer hasn't expired yet: " + TimeBetweenAdsRewardedVideo);
            return AdControllerDisplayStatus.TIMER_STILL_ACTIVE;
        }

        if (!superSonicAds.AreRewardedAdsAvailable())
        {
            DevLog.Log("Rewarded Ads are not available");
            return AdControllerDisplayStatus.NO_ADS_AVAILABLE;
        }

        return AdControllerDisplayStatus.OKAY;
    }

    /// <summary>
    /// True only when strictly more than timeToWait seconds have passed. Example: an ad closed at
    /// 12:00:00 with a 30-second wait gives false at 12:00:30 and true at 12:00:31. It reads the
    /// local clock, so changes to the device clock shift the result.
    /// </summary>
    private bool TimerExpired(DateTime timeStamp, Single timeToWait)
    {
        DateTime now = DateTime.Now;
        TimeSpan span = now - timeStamp;
        TimeSpan timerTimeSpan = TimeSpan.FromSeconds(timeToWait);
        return (span.CompareTo(timerTimeSpan) > 0);
    }
    #endregion
    #region Handlers
    /// <summary>
    /// Raised by either wrapper when an ad opens; this time freeze is separate from the one ShowAd
    /// applies.
    /// </summary>
    public void onAdOpened()
    {
        if (PauseAdApp)
        {
            Time.timeScale = 0;
            PauseAdApp = false;
        }
                
        this.eventsHandler.onAdOpened();
    }

    /// <summary>
    /// The order matters. The cooldown is restarted while timeStampToResetOnAdClose is still set,
    /// and listeners run before the displayed point is cleared, so a ShowAd call from a close
    /// listener still returns false.
    /// </summary>
    public void onAdClosed()
    {
		Time.timeScale = 1;
		
		PauseAdApp = false;
		
        ResetTimeStampForDisplayedAd();

        eventsHandler.onAdClosed();

        surfacePointForAdBeingDisplayed = null;
        timeStampToResetOnAdClose = null;
    }

    /// <summary>
    /// A null or unrecognized value matches no case and changes nothing.
    /// </summary>
    private void ResetTimeStampForDisplayedAd()
    {
        DateTime now = DateTime.Now;

        switch (timeStampToResetOnAdClose)
        {
            case AdSurfacePoint.AD_TYPE_REWARDED:
                {
                    // Each rewarded close bumps the lifetime view count and writes today's date to
                    // the first-view attribute. It also records the view in the saved ads counter,
                    // saves, and republishes the counter's last-seven-days total.
                    Upsight.setUserAttributeInt("reward_views_lifetime", Upsight.getUserAttributeInt("reward_views_lifetime") + 1);
                    Upsight.setUserAttributeString("reward_views_firsttimedate", System.DateTime.Now.ToString("MM/dd/yyyy"));
                    PersistenceData.Instance.SaveData.AdsCounter.SaveWatchedAd();
                    PersistenceData.Instance.Save();
                    Upsight.setUserAttributeInt("reward_views_last_seven", PersistenceData.Instance.SaveData.AdsCounter.GetLast7Days());

                    lastClosedAdRewardedVideoTimeStamp = now;
                    break;
                }

            case AdUnit.CONTENT_TYPE_VIDEO:
                lastClosedAdNonRewardedVideoTimeStamp = now;
                break;

            case AdUnit.CONTENT_TYPE_STATIC:
                lastClosedAdNonRewardedStaticTimeStamp = now;
                break;
        }
    }

    /// <summary>
    /// The Supersonic wrapper is no MonoBehaviour, so the app's pause and resume reach it from
    /// here.
    /// </summary>
    public void OnApplicationPause(bool isPaused)
    {
        superSonicAds.OnApplicationPause(isPaused);
    }

    public void onAdRewarded(AdControllerReward reward)
    {
		this.eventsHandler.onAdRewarded(reward);
    }

    /// <summary>
    /// Backdates both non-rewarded timers by a day, so any cooldown under 86,400 seconds counts as
    /// expired; the rewarded timer is left alone.
    /// </summary>
    public void ForceAds()
    {
        lastClosedAdNonRewardedVideoTimeStamp = DateTime.Now.AddDays(-1);
        lastClosedAdNonRewardedStaticTimeStamp = DateTime.Now.AddDays(-1);
    }

    #endregion
    #region Query API
    /// <summary>
    /// Mirrors ShowAd's checks without incrementing the request count or showing anything. A
    /// non-rewarded point therefore reports not ready until enough ShowAd requests have pushed its
    /// count above the threshold.
    /// </summary>
    public bool IsAdReady(String surfacePointId)
    {
        if (surfacePointForAdBeingDisplayed != null)
        {
            return false;
        }

        if (!surfacepoints.ContainsKey(surfacePointId))
        {
            return false;
        }

        AdSurfacePoint surfacePointAdObject;
        if (!surfacepoints.TryGetValue(surfacePointId, out surfacePointAdObject))
        {
            return false;
        }

        if (!surfacePointAdObject.CanBeDisplayed())
            return false;

        // A non-rewarded point is ready when its unit, or else its fallback, could show now.
        if (surfacePointAdObject.type == AdSurfacePoint.AD_TYPE_NONREWARDED)
            return IsNonRewardedAdReady(surfacePointAdObject.adunit) || IsNonRewardedAdReady(surfacePointAdObject.adunit_fallback);

        // Any point whose type is not non-rewarded is judged by the rewarded checks alone; its
        // placement is not consulted.
        if (CanDisplayRewardedAd() == AdControllerDisplayStatus.OKAY)
            return true;

        return false;
    }

    /// <summary>
    /// Null ids and unknown units are not ready, and neither is a unit whose content is neither
    /// video nor static. Readiness needs both the gates and an available ad from the Google
    /// wrapper.
    /// </summary>
    private bool IsNonRewardedAdReady(String adUnitRef)
    {
        AdUnit adunit = null;
        if (adUnitRef == null || !adunits.TryGetValue(adUnitRef, out adunit))
            return false;

        AdControllerDisplayStatus status = AdControllerDisplayStatus.NO_ADS_AVAILABLE;
        if (adunit.content == AdUnit.CONTENT_TYPE_VIDEO)
            status = CanDisplayNonRewardedVideoAd();
        else if (adunit.content == AdUnit.CONTENT_TYPE_STATIC)
            status = CanDisplayNonRewardedStaticAd();

        return status == AdControllerDisplayStatus.OKAY && googleAds.IsAdAvailable(adunit.endpoint);
    }
    #endregion



}
