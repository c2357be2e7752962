// Stand-in for the Supersonic rewarded-video SDK and its adapter configs: available once initialised; a show raises opened, rewarded, closed on later frames.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SupersonicError { }

public class SupersonicPlacement {
	string placement, reward;
	int amount;
	public SupersonicPlacement(string placement, string reward, int amount) { this.placement = placement; this.reward = reward; this.amount = amount; }
	public string getPlacementName() { return placement; }
	public string getRewardName() { return reward; }
	public int getRewardAmount() { return amount; }
}

public static class SupersonicEvents {
	public static Action onRewardedVideoInitSuccessEvent, onRewardedVideoAdOpenedEvent, onRewardedVideoAdClosedEvent, onVideoStartEvent, onVideoEndEvent;
	public static Action<SupersonicError> onRewardedVideoInitFailEvent;
	public static Action<SupersonicPlacement> onRewardedVideoAdRewardedEvent;
	public static Action<bool> onVideoAvailabilityChangedEvent;
	static SupersonicEvents() { StandIn.ClearOnReset(typeof(SupersonicEvents)); }
}

public class Supersonic {
	static Supersonic agent;
	static Supersonic() { Engine.Resetting += () => agent = null; }
	public static Supersonic Agent { get { if (agent == null) agent = new Supersonic(); return agent; } }

	bool inited;
	public void start() { }
	public void validateIntegration() { }
	public void onPause() { }
	public void onResume() { }
	public void initOfferwall(string appKey, string userId) { }
	public void initInterstitial(string appKey, string userId) { }
	public void initRewardedVideo(string appKey, string userId) {
		inited = true;
		Engine.Later(1, () => {
			if (SupersonicEvents.onRewardedVideoInitSuccessEvent != null) SupersonicEvents.onRewardedVideoInitSuccessEvent();
			if (SupersonicEvents.onVideoAvailabilityChangedEvent != null) SupersonicEvents.onVideoAvailabilityChangedEvent(true);
		});
	}
	/// <summary>
	/// Here availability only means initRewardedVideo was called; the real SDK reports it from
	/// loaded ad inventory, and it can become false.
	/// </summary>
	public bool isRewardedVideoAvailable() { return inited; }
	public void showRewardedVideo() { showRewardedVideo("DefaultRewardedVideo"); }
	/// <summary>
	/// The reward is always granted here, even before any init; the real SDK grants it only after a
	/// completed view.
	/// </summary>
	public void showRewardedVideo(string placementName) {
		Console.WriteLine("rewarded video shown: " + placementName);
		Engine.Later(1, () => { if (SupersonicEvents.onRewardedVideoAdOpenedEvent != null) SupersonicEvents.onRewardedVideoAdOpenedEvent(); });
		Engine.Later(58, () => { if (SupersonicEvents.onRewardedVideoAdRewardedEvent != null) SupersonicEvents.onRewardedVideoAdRewardedEvent(new SupersonicPlacement(placementName, "reward", 1)); });
		Engine.Later(60, () => {
			Console.WriteLine("rewarded video closed: " + placementName);
			if (SupersonicEvents.onRewardedVideoAdClosedEvent != null) SupersonicEvents.onRewardedVideoAdClosedEvent();
		});
	}
}

public class SupersonicConfig {
	public static readonly SupersonicConfig Instance = new SupersonicConfig();
	public void setClientSideCallbacks(bool on) { }
	public void setRewardedVideoCustomParams(Dictionary<string, string> customParams) { }
}

public class AdColonyConfig {
	public static readonly AdColonyConfig Instance = new AdColonyConfig();
	public void setAppId(string id) { }
}

public class UnityAdsConfig {
	public static readonly UnityAdsConfig Instance = new UnityAdsConfig();
	public void setGameId(string id) { }
}

public class VungleConfig {
	public static readonly VungleConfig Instance = new VungleConfig();
	public void setAppId(string id) { }
}
