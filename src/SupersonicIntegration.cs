/*
 * Wraps the Supersonic SDK for rewarded video. The constructor starts the agent, runs its
 * integration check, pushes the custom parameters, tries initAll and subscribes eight handlers to
 * the static SupersonicEvents; Shutdown removes the same eight. initAll succeeds only online and
 * is retried before every availability check or show. Opened, rewarded and closed events are
 * forwarded through eventsHandler, and the reward is packed into an AdControllerReward.
 */
using UnityEngine;
using System.Collections.Generic;

public class SupersonicIntegration
{
    #region Variables
    /// <summary>
    /// Set once initAll has passed the connection check, so the offerwall, rewarded video and
    /// interstitial init calls run at most once per instance.
    /// </summary>
    private bool isInit;

    private AdCustomParameters customParameters;
    private string appKey;
    private string userId;
    private AdControllerEvents eventsHandler = new AdControllerEvents();

    // Adapter Enablement Flags
    private bool isUnityAdsAdapterEnabled = true;
    private bool isAdColonyAdapterEnabled = true;
    private bool isVungleAdapterEnabled = true;
    #endregion

    #region Constructor
    /// <summary>
    /// Initialisation happens inside the constructor, so creating the object already starts the SDK
    /// and subscribes its events.
    /// </summary>
    public SupersonicIntegration(
	    string appKey,
	    string userId,
	    AdCustomParameters customParameters
	)
	{
        this.appKey = appKey;
		this.userId = userId;
		this.customParameters = customParameters;

		InitialiseSupersonic();
    }
    #endregion
    
    #region Properties
    public AdControllerEvents EventsHandler { get { return eventsHandler; } }
    #endregion
    
    #region Public Methods
    public void Shutdown()
    {
        ShutdownSuperSonic();
    }
    #endregion

    #region Superson Callbacks

    /// <summary>
    /// Mirrors the subscriptions in InitialiseSupersonic; because the events are static, they keep
    /// this object reachable and keep calling it until these handlers are removed.
    /// </summary>
    private void ShutdownSuperSonic()
    {
        SupersonicEvents.onRewardedVideoInitSuccessEvent -= RewardedVideoInitSuccessEvent;
        SupersonicEvents.onRewardedVideoInitFailEvent -= RewardedVideoInitFailEvent;
        SupersonicEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
        SupersonicEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
        SupersonicEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
        SupersonicEvents.onVideoAvailabilityChangedEvent -= VideoAvailabilityChangedEvent;
        SupersonicEvents.onVideoStartEvent -= VideoStartEvent;
        SupersonicEvents.onVideoEndEvent -= VideoEndEvent;
    }

    /// <summary>
    /// Forwards app pause and resume to the SDK agent.
    /// </summary>
    public void OnApplicationPause(bool isPaused)
	{
		if (isPaused)
		{
			Supersonic.Agent.onPause();
		}
		else
		{
			Supersonic.Agent.onResume();
		}
	}

	private void InitialiseSupersonic()
		{
		Supersonic.Agent.start();

		// do not remove logs
		Debug.Log("---------------------------------------------------------------------------------------------------------------");
		Debug.Log("InitialiseSupersonic VALIDATE BEGIN");

		Supersonic.Agent.validateIntegration();

		Debug.Log("InitialiseSupersonic VALIDATE END");
		Debug.Log("---------------------------------------------------------------------------------------------------------------");

		// do not remove logs

		SupersonicConfig.Instance.setClientSideCallbacks(true);

		ApplyCustomParameters();

		// An offline start leaves isInit false; the handlers below are still subscribed, and a
		// later availability check or show completes the init.
		initAll();


		// Rewarded Video
		SupersonicEvents.onRewardedVideoInitSuccessEvent += RewardedVideoInitSuccessEvent;
		SupersonicEvents.onRewardedVideoInitFailEvent += RewardedVideoInitFailEvent;
		SupersonicEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
		SupersonicEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
		SupersonicEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
		SupersonicEvents.onVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
		SupersonicEvents.onVideoStartEvent += VideoStartEvent;
		SupersonicEvents.onVideoEndEvent += VideoEndEvent;
	}

    /// <summary>
    /// For example, when the object is started offline this call returns early; the first
    /// AreRewardedAdsAvailable after the connection returns then runs all three inits.
    /// </summary>
    private void initAll()
    {
        if(isInit)
        {
            return;
        }
        if(!iOSBasicPlugin.IsInternet())
        {
            return;
        }
        isInit = true;
        Supersonic.Agent.initOfferwall(appKey, userId);
		Supersonic.Agent.initRewardedVideo(appKey, userId);
		Supersonic.Agent.initInterstitial(appKey, userId);
		ConfigureSupersonicAdapters();
	}
    
	/// <summary>
	/// Rebuilds the dictionary from the parameters' current values each time, which is why
	/// ShowRewardedAdsIfAvailable calls it again before every show.
	/// </summary>
	private void ApplyCustomParameters()
	{
		// Supersonic Ad Custom Parameters
		System.Collections.Generic.Dictionary<string,string> superSonicParameters = customParameters.BuildForSuperSonicAds();
		SupersonicConfig.Instance.setRewardedVideoCustomParams(superSonicParameters);
	}
    
    private void ConfigureSupersonicAdapters()
    {
    }
    
    /// <summary>
    /// Returns without change while the flag is true; only a false flag clears the AdColony app id.
    /// </summary>
    private void ConfigureAdColonyAdaper()
    {
        if (isAdColonyAdapterEnabled)
        {
            return;
        }
        AdColonyConfig.Instance.setAppId(null);
    }

    private void ConfigureUnityAdsAdapter()
    {
        if (isUnityAdsAdapterEnabled)
        {
            return;
        }
        UnityAdsConfig.Instance.setGameId(null);
    }

    private void ConfigureVungleAdapter()
    {
        if (isVungleAdapterEnabled)
        {
            return;
        }
        VungleConfig.Instance.setAppId(null);
    }

    #region Rewarded Video Callbacks

		private void RewardedVideoPlacementDetails(string placementName)
    {
    }
    
    private void VideoAvailabilityChangedEvent(bool canShowAd)
	{
	}

	private void RewardedVideoInitSuccessEvent()
	{
	}

	private void RewardedVideoInitFailEvent(SupersonicError error)
	{
	}

	/// <summary>
	/// All game sounds are removed before the opened event goes out.
	/// </summary>
	private void RewardedVideoAdOpenedEvent()
	{
		MonoBehaviourSingleton<SndManager>.Instance.AllSndRemove();
		eventsHandler.onAdOpened();
	}

	/// <summary>
	/// The placement name, reward name and amount are copied from the SDK object into an
	/// AdControllerReward for listeners.
	/// </summary>
	private void RewardedVideoAdRewardedEvent(SupersonicPlacement ssp)
    {
        string placementName = ssp.getPlacementName();
        string rewardName = ssp.getRewardName();
        int rewardAmount = ssp.getRewardAmount();

		AdControllerReward rewardData = new AdControllerReward(placementName, rewardName, rewardAmount);

		eventsHandler.onAdRewarded(rewardData);
	}

	private void RewardedVideoAdClosedEvent()
	{
		eventsHandler.onAdClosed();
	}

	private void VideoStartEvent()
	{
	}

	private void VideoEndEvent()
	{
    }
    #endregion

    #endregion

	#region Ads Availability

    /// <summary>
    /// Retries init before asking the SDK.
    /// </summary>
    public bool AreRewardedAdsAvailable()
	{
        initAll();
		return Supersonic.Agent.isRewardedVideoAvailable();
	}

    /// <summary>
    /// A null placement uses the overload that takes no placement name; true only means a show was
    /// requested, not that a reward followed.
    /// </summary>
    public bool ShowRewardedAdsIfAvailable(string placement)
	{
        initAll();
        if (Supersonic.Agent.isRewardedVideoAvailable())
		{
			ApplyCustomParameters();

			if (placement != null) {
				Supersonic.Agent.showRewardedVideo (placement);
			} else {
				Supersonic.Agent.showRewardedVideo ();
			}

			return true;
		}

		return false;
	}
	#endregion
}
