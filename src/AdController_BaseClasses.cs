/*
 * Holds the plain types the ad controller passes around. These are an event hub that accepts each
 * handler once, an immutable reward record, the set of user and app values sent with every ad
 * request, and the serializable ad unit description. The custom parameters object builds two forms
 * of the same data: a Google request builder and a string dictionary for Supersonic. Both share
 * the common keys and differ only in the SDK version entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds;
using System.Linq;

#region AdControllerEvents
/// <summary>
/// Fan-out point for ad open, close and reward. The public events guard subscription, and the
/// trigger methods raise the private backing events.
/// </summary>
public class AdControllerEvents
{
    public AdControllerEvents() { }

    #region Events
    public event Action onAdOpenedEvent
    {
        add
        {
            // Adding a handler already in the list does nothing, so repeated registration still
            // yields one call per event. Delegate equality compares target and method, so the same
            // method on the same object counts as a duplicate.
            if (_onAdOpenedEvent == null
                || !_onAdOpenedEvent.GetInvocationList().Contains(value))
                _onAdOpenedEvent += value;
        }
        remove
        {
            // Removing a handler that is not subscribed is ignored.
            if (_onAdOpenedEvent != null
                && _onAdOpenedEvent.GetInvocationList().Contains(value))
                _onAdOpenedEvent -= value;
        }
    }

    public event Action onAdClosedEvent
    {
        add
        {
            if (_onAdClosedEvent == null
                || !_onAdClosedEvent.GetInvocationList().Contains(value))
                _onAdClosedEvent += value;
        }
        remove
        {
            if (_onAdClosedEvent != null
                && _onAdClosedEvent.GetInvocationList().Contains(value))
                _onAdClosedEvent -= value;
        }
    }

    public event Action<AdControllerReward> onAdRewardedEvent
    {
        add
        {
            if (_onAdRewardedEvent == null
                || !_onAdRewardedEvent.GetInvocationList().Contains(value))
                _onAdRewardedEvent += value;
        }
        remove
        {
            if (_onAdRewardedEvent != null
                && _onAdRewardedEvent.GetInvocationList().Contains(value))
                _onAdRewardedEvent -= value;
        }
    }
    #endregion

    #region Private data
    /// <summary>
    /// Backing events; inside the class they can be tested for null and invoked directly.
    /// </summary>
    private event Action _onAdOpenedEvent;
    private event Action _onAdClosedEvent;
    private event Action<AdControllerReward> _onAdRewardedEvent;
    #endregion

    #region Trigger Events
    /// <summary>
    /// With no subscribers these trigger methods do nothing.
    /// </summary>
    public void onAdOpened()
    {
        if (_onAdOpenedEvent != null)
            _onAdOpenedEvent();
    }

    public void onAdClosed()
    {
        if (_onAdClosedEvent != null)
            _onAdClosedEvent();
    }

    public void onAdRewarded(AdControllerReward reward)
    {
        if (_onAdRewardedEvent != null)
            _onAdRewardedEvent(reward);
    }
    #endregion
}
#endregion

#region AdControllerReward class
/// <summary>
/// Reward data handed from the rewarded-ad wrapper to listeners; the values are set only in the
/// constructor.
/// </summary>
public class AdControllerReward
{
    private string placementName;
    private string rewardName;
    private int rewardAmount;

    public AdControllerReward(string pName, string rName, int rAmount)
    {
        placementName = pName;
        rewardName = rName;
        rewardAmount = rAmount;
        Debug.Log("$$$$$$$$$$      "+pName+" "+rName+" "+rAmount);
    }

    public string getRewardName()
    {
        return rewardName;
    }

    public int getRewardAmount()
    {
        return rewardAmount;
    }

    public string getPlacementName()
    {
        return placementName;
    }

    /// <summary>
    /// Example: placement "Main", reward "Coins", amount 50 gives "Main : Coins : 50".
    /// </summary>
    public override string ToString()
    {
        return placementName + " : " + rewardName + " : " + rewardAmount;
    }
}
#endregion

#region AdCustomParameters
/// <summary>
/// Values added to every ad request. Callers set the writable properties before requests are built,
/// while Version and Language are read live on each access.
/// </summary>
public class AdCustomParameters
{
    #region Method variables

    /// <summary>
    /// Keys used in both request forms; the SDK version keys are split between the Google builder
    /// and the Supersonic dictionary.
    /// </summary>
    private const String GMS_APP_VERSION = "gms_gver";
    private const String GMS_APP_DAYS_SINCE_INSTALL = "gms_d";
    private const String GMS_USER_LANGUAGE = "gms_la";
    private const String GMS_USER_MODE = "gms_m";
    private const String GMS_USER_LEVEL = "gms_lvl";
    private const String GMS_USER_HAS_MADE_PURCHASE = "gms_s";
    private const String GMS_USER_OVERAGE = "gms_cpa";
    private const String GMS_USER_SIGNED_INTO_FACEBOOK = "gms_f";
    private const String GMS_USER_SIGNED_INTO_GAMECENTER = "gms_gc";

    private const String GMS_USER_FIRST_VIEWED_REWARDED_ADS = "gms_ev1";
    private const String GMS_USER_VIEW_COUNT_REWARDED_ADS = "gms_evl";
    private const String GMS_USER_VIEW_COUNT_REWARDED_ADS_LAST_7_DAYS = "gms_evl7";

    private const String GMS_SDK_VERSION_GOOGLEADS = "gms_gsdk";
    private const String GMS_SDK_VERSION_MILLENNIAL = "gms_mmsdk";
    private const String GMS_SDK_VERSION_INMOBI = "gms_imbisdk";
    private const String GMS_SDK_VERSION_FACEBOOKADS = "gms_fansdk";
    private const String GMS_SDK_VERSION_SUPERSONICADS = "gms_ssasdk";
    private const String GMS_SDK_VERSION_ADCOLONY = "gms_adcsdk";
    private const String GMS_SDK_VERSION_UNITYADS = "gms_unisdk";
    private const String GMS_SDK_VERSION_VUNGLE = "gms_vngsdk";

#endregion

    #region Parameter Access

    public String Version
    {
        get { return UnityEngine.Application.version; }
    }

    public int DaysSinceInstall { get; set; }

    public String Language
    {
        get { return LocaleHelper.TwoLetterISOCodeFromSystemLanguage(UnityEngine.Application.systemLanguage); }
    }

    public String Mode { get; set; }

    public int Level { get; set; }

    public bool HasMadePurchase { get; set; }
    /// <summary>
    /// Flags are sent as "1" or "0", not as true or false text.
    /// </summary>
    private String HasMadePurchaseAsString
    {
        get { return (HasMadePurchase == true) ? "1" : "0"; }
    }

    public bool IsOverage { get; set; }
    private String IsOverageAsString
    {
        get { return (IsOverage == true) ? "1" : "0"; }
    }

    public bool IsSignedIntoFacebook { get; set; }
    private String IsSignedIntoFacebookAsString
    {
        get { return (IsSignedIntoFacebook == true) ? "1" : "0"; }
    }

    public bool IsSignedIntoGameCenter { get; set; }
    private String IsSignedIntoGameCenterAsString
    {
        get { return (IsSignedIntoGameCenter == true) ? "1" : "0"; }
    }

    public DateTime? FirstViewOfRewardedAdsDateStamp { get; set; }
    /// <summary>
    /// Empty when no first view is known; otherwise year-month-day with four-digit year and
    /// two-digit month and day.
    /// </summary>
    private String FirstViewOfRewardedAdsDateStampAsString
    {
        get 
        {
            if (!FirstViewOfRewardedAdsDateStamp.HasValue)
            {
                return String.Empty;
            }

            return FirstViewOfRewardedAdsDateStamp.Value.ToString("yyyy-MM-dd");
        }
    }

    public int ViewCountOfRewardedAds { get; set; }

    public int ViewCountOfRewardedAdsInLastSevenDays { get; set; }

    public String GoogleAdsSDKVersion { get; set; }
    public String MillennialSDKVersion { get; set; }
    public String InMobiSDKVersion { get; set; }
    public String FacebookAdsSDKVersion { get; set; }
    public String SuperSonicAdsSDKVersion { get; set; }
    public String AdColonySDKVersion { get; set; }
    public String UnityAdsSDKVersion { get; set; }
    public String VungleSDKVersion { get; set; }

    #endregion

    #region Public Methods
    /// <summary>
    /// Each AddExtra result is reassigned, and the builder is returned so the caller can finish it.
    /// Only the first four SDK version entries go here; the other four go to BuildForSuperSonicAds.
    /// </summary>
    public GoogleMobileAds.Api.AdRequest.Builder BuildForGoogleAds(GoogleMobileAds.Api.AdRequest.Builder adBuilder)
    {
        adBuilder = adBuilder.AddExtra(GMS_APP_VERSION, Version);
        adBuilder = adBuilder.AddExtra(GMS_APP_DAYS_SINCE_INSTALL, DaysSinceInstall.ToString());
        adBuilder = adBuilder.AddExtra(GMS_USER_LANGUAGE, Language);
        adBuilder = adBuilder.AddExtra(GMS_USER_MODE, Mode);
        adBuilder = adBuilder.AddExtra(GMS_USER_LEVEL, Level.ToString());
        adBuilder = adBuilder.AddExtra(GMS_USER_HAS_MADE_PURCHASE, HasMadePurchaseAsString);
        adBuilder = adBuilder.AddExtra(GMS_USER_OVERAGE, IsOverageAsString);
        adBuilder = adBuilder.AddExtra(GMS_USER_SIGNED_INTO_FACEBOOK, IsSignedIntoFacebookAsString);
        adBuilder = adBuilder.AddExtra(GMS_USER_SIGNED_INTO_GAMECENTER, IsSignedIntoGameCenterAsString);

        adBuilder = adBuilder.AddExtra(GMS_USER_FIRST_VIEWED_REWARDED_ADS, FirstViewOfRewardedAdsDateStampAsString);
        adBuilder = adBuilder.AddExtra(GMS_USER_VIEW_COUNT_REWARDED_ADS, ViewCountOfRewardedAds.ToString());
        adBuilder = adBuilder.AddExtra(GMS_USER_VIEW_COUNT_REWARDED_ADS_LAST_7_DAYS, ViewCountOfRewardedAdsInLastSevenDays.ToString());

        adBuilder = adBuilder.AddExtra(GMS_SDK_VERSION_GOOGLEADS, GoogleAdsSDKVersion);
        adBuilder = adBuilder.AddExtra(GMS_SDK_VERSION_MILLENNIAL, MillennialSDKVersion);
        adBuilder = adBuilder.AddExtra(GMS_SDK_VERSION_INMOBI, InMobiSDKVersion);
        adBuilder = adBuilder.AddExtra(GMS_SDK_VERSION_FACEBOOKADS, FacebookAdsSDKVersion);

        return adBuilder;
    }

    /// <summary>
    /// Builds a fresh dictionary on each call. All keys are distinct constants, so Add cannot meet
    /// a duplicate, and unset string properties go in as null values.
    /// </summary>
    public Dictionary<String, String> BuildForSuperSonicAds()
    {
        Dictionary<String, String> dict = new Dictionary<String, String>();

        dict.Add(GMS_APP_VERSION, Version);
        dict.Add(GMS_APP_DAYS_SINCE_INSTALL, DaysSinceInstall.ToString());
        dict.Add(GMS_USER_LANGUAGE, Language);
        dict.Add(GMS_USER_MODE, Mode);
        dict.Add(GMS_USER_LEVEL, Level.ToString());
        dict.Add(GMS_USER_HAS_MADE_PURCHASE, HasMadePurchaseAsString);
        dict.Add(GMS_USER_OVERAGE, IsOverageAsString);
        dict.Add(GMS_USER_SIGNED_INTO_FACEBOOK, IsSignedIntoFacebookAsString);
        dict.Add(GMS_USER_SIGNED_INTO_GAMECENTER, IsSignedIntoGameCenterAsString);

        dict.Add(GMS_USER_FIRST_VIEWED_REWARDED_ADS, FirstViewOfRewardedAdsDateStampAsString);
        dict.Add(GMS_USER_VIEW_COUNT_REWARDED_ADS, ViewCountOfRewardedAds.ToString());
        dict.Add(GMS_USER_VIEW_COUNT_REWARDED_ADS_LAST_7_DAYS, ViewCountOfRewardedAdsInLastSevenDays.ToString());

        dict.Add(GMS_SDK_VERSION_SUPERSONICADS, SuperSonicAdsSDKVersion);
        dict.Add(GMS_SDK_VERSION_ADCOLONY, AdColonySDKVersion);
        dict.Add(GMS_SDK_VERSION_UNITYADS, UnityAdsSDKVersion);
        dict.Add(GMS_SDK_VERSION_VUNGLE, VungleSDKVersion);

        return dict;
    }

    /// <summary>
    /// Debug text listing every value in tagged brackets, such as "[days:3][level:5]", including
    /// all eight SDK versions.
    /// </summary>
    public override string ToString()
    {
        string customParams = "[version:" + Version +
                               "][days:" + DaysSinceInstall +
                               "][language:" + Language +
                               "][mode:" + Mode +
                               "][level:" + Level.ToString() +
                               "][haspurchased:" + HasMadePurchaseAsString +
                               "][overage:" + IsOverageAsString +
                               "][fb:" + IsSignedIntoFacebookAsString +
                               "][gc:" + IsSignedIntoGameCenterAsString +
                               "][rewardeddatestamp:" + FirstViewOfRewardedAdsDateStampAsString +
                               "][rewardviewcount:" + ViewCountOfRewardedAds.ToString() +
                               "][rewardviewcount7:" + ViewCountOfRewardedAdsInLastSevenDays.ToString() +
                               "][googleads:" + GoogleAdsSDKVersion +
                               "][millennial:" + MillennialSDKVersion +
                               "][inmobi:" + InMobiSDKVersion +
                               "][fbads:" + FacebookAdsSDKVersion +
                               "][ssads:" + SuperSonicAdsSDKVersion +
                               "][adcolony:" + AdColonySDKVersion +
                               "][unityads:" + UnityAdsSDKVersion +
                               "][vungle:" + VungleSDKVersion + "]";
        return customParams;
    }

    #endregion

}
#endregion

#region AdUnit
/// <summary>
/// Unit description read from data. The controller compares content with the two constants to
/// choose video or static handling, and a unit with any other content never shows.
/// </summary>
[System.Serializable]
public class AdUnit
{
    [NonSerialized]
    public const String CONTENT_TYPE_VIDEO = "video";
    [NonSerialized]
    public const String CONTENT_TYPE_STATIC = "static";

    /// <summary>
    /// Passed to the Google wrapper when the unit is registered and again when an ad is shown or
    /// checked.
    /// </summary>
    public String endpoint;
    public String content;
    /// <summary>
    /// Passed together with endpoint to the Google wrapper's AddEndpoint.
    /// </summary>
    public string nexagedcn;
}
#endregion
