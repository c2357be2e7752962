/*
 * Keeps one Google interstitial per endpoint string, starts loading each one as soon as it is
 * created, and replaces it after it closes. AddEndpoint registers an endpoint with an optional
 * "dcn" extra. CreateInterstitial wires the shared event handlers and starts a load.
 * ShowAdsIfAvailable shows a loaded unit and records it in currentAd, and the closed event clears
 * that record and builds a fresh unit.
 */
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;

public class GoogleAdIntegration
{
	/// <summary>
	/// Every ad request marks these devices as test devices; the constructor adds "SIMULATOR".
	/// </summary>
	private List<string> testDevices = new List<string>();
	private AdCustomParameters customParameters;
	//map of endpoints to ad units
	private Dictionary<string,InterstitialAd> interstitialAds = new Dictionary<string, InterstitialAd>();
	/// <summary>
	/// Maps an endpoint to its "dcn" extra; only non-empty values are stored, and the first value
	/// for an endpoint wins.
	/// </summary>
	private Dictionary<string, string> nexageDCNMap = new Dictionary<string, string>();
	/// <summary>
	/// Endpoint of the interstitial on screen, or null; while it is set, ShowAdsIfAvailable refuses
	/// to show another.
	/// </summary>
	private string currentAd;
	private AdControllerEvents eventsHandler = new AdControllerEvents();

	public GoogleAdIntegration(AdCustomParameters customParameters)
	{
		this.customParameters = customParameters;
		AddTestDevice ("SIMULATOR");
	}

	#region Properties
	public AdControllerEvents EventsHandler { get { return eventsHandler; } }
	#endregion

	#region Public methods
	public void AddTestDevice(string testDevice)
	{
		testDevices.Add(testDevice);
	}

	/// <summary>
	/// The dcn must be stored before CreateInterstitial runs, because the first load reads it from
	/// the map; a repeated endpoint keeps its existing unit and value.
	/// </summary>
	public void AddEndpoint(string endpoint, string nexageDCN)
	{
		if (nexageDCN != null && nexageDCN.Length > 0) {
			if (!nexageDCNMap.ContainsKey (endpoint)) {
				nexageDCNMap.Add (endpoint, nexageDCN);
			}
		}
		if (!interstitialAds.ContainsKey(endpoint)) {
			InterstitialAd interstitial = CreateInterstitial (endpoint);
			interstitialAds.Add(endpoint, interstitial);
		}
	}
	#endregion

	#region Private methods
	/// <summary>
	/// Every unit shares the same handlers, so the events do not say which endpoint fired;
	/// currentAd supplies that.
	/// </summary>
	private InterstitialAd CreateInterstitial(string endpoint)
	{
		InterstitialAd interstitial = new InterstitialAd(endpoint);

		interstitial.AdLoaded += HandleInterstitialLoaded;
		interstitial.AdFailedToLoad +=  HandleInterstitialFailedToLoad;
		interstitial.AdOpened += HandleInterstitialOpened;
		interstitial.AdClosing += HandleInterstitialClosing;
		interstitial.AdClosed += HandleInterstitialClosed;
		interstitial.AdLeftApplication += HandleInterstitialLeftApplication;

		string nexageDCN = null;
		if (nexageDCNMap.ContainsKey (endpoint))
        {
			nexageDCN = nexageDCNMap[endpoint];
		}
		LoadAdIfRequired (interstitial, nexageDCN);
		return interstitial;
	}

	private void LoadAdIfRequired(InterstitialAd interstitial, string nexageDCN)
	{
		if (!interstitial.IsLoaded ()) {
			AdRequest request = BuildAdRequest(nexageDCN);
			interstitial.LoadAd (request);
		}
	}

	private void RecreateInterstital(string endpoint)
	{
		// The old ad is destroyed first, so its native object does not stay behind.
		if (interstitialAds [endpoint] != null)
			interstitialAds [endpoint].Destroy ();
		interstitialAds [endpoint] = CreateInterstitial (endpoint);
	}

	/// <summary>
	/// Keys are copied to a list first so the dictionary can be written while looping.
	/// </summary>
	public void ReloadAdUnits()
	{
		foreach (string endpoint in new List<string> (interstitialAds.Keys)) {
			this.RecreateInterstital(endpoint);
		}
	}

	/// <summary>
	/// Entries become null but keep their keys; IsAdAvailable and ShowInterstitial then report
	/// false until ReloadAdUnits rebuilds them.
	/// </summary>
	public void UnloadAllAdUnits()
	{
		foreach (string endpoint in new List<string> (interstitialAds.Keys)) {
			interstitialAds[endpoint] = null;
		}
	}

	private AdRequest BuildAdRequest(string nexageDCN)
	{
		AdRequest.Builder requestBuilder = new AdRequest.Builder ();

		foreach (string testDevice in testDevices) {
			requestBuilder = requestBuilder.AddTestDevice (testDevice);
		}

		// Requests are tagged child-directed unless the parameters mark the user as overage.
		requestBuilder = requestBuilder.TagForChildDirectedTreatment (!customParameters.IsOverage);

		if (nexageDCN != null) {
			requestBuilder = requestBuilder.AddExtra ("dcn", nexageDCN);
		}

		// Parameter-specific settings are applied last, after the test devices, the child flag and
		// the dcn extra.
		requestBuilder = customParameters.BuildForGoogleAds (requestBuilder);

        // xperia live Redmi 3 Note
        return requestBuilder.AddTestDevice("SIMULATOR").AddTestDevice("5dd859d878458fa2765f0059ffa11cd0").Build();
	}

    /// <summary>
    /// False for an unknown endpoint, a null unloaded entry, or an ad still loading.
    /// </summary>
    public bool IsAdAvailable(string endpoint)
    {
		InterstitialAd interstitial = null;
		return interstitialAds.TryGetValue (endpoint, out interstitial) && interstitial != null && interstitial.IsLoaded ();
    }

    /// <summary>
    /// Only one interstitial at a time: returns false while currentAd is set, until the closed
    /// event clears it.
    /// </summary>
    public bool ShowAdsIfAvailable(string endpoint)
    {
		if (this.currentAd != null) {
			UnityEngine.Debug.Log("Already displaying ad: " + this.currentAd);
			return false;
		}

		return ShowInterstitial (endpoint);
	}

	/// <summary>
	/// Returns true only after Show has been called; each failed check logs its reason.
	/// </summary>
	private bool ShowInterstitial(string endpoint)
	{
		if (!interstitialAds.ContainsKey (endpoint)) {
			UnityEngine.Debug.Log ("No interstitial key found with id: " + endpoint);
			return false;
		}
		InterstitialAd interstitial = null;
		if (!interstitialAds.TryGetValue (endpoint, out interstitial)) {
			UnityEngine.Debug.Log("Failed to retrieve value for key: " + endpoint);
			return false;
		}
		// An unloaded unit keeps its key with no ad until ReloadAdUnits.
		if (interstitial == null || !interstitial.IsLoaded ()) {
			UnityEngine.Debug.Log ("Interstitial isn't loaded yet: " + endpoint);
			return false;
		}
		UnityEngine.Debug.Log ("Showing interstitial: " + endpoint);
		interstitial.Show ();
		this.currentAd = endpoint;
		return true;
	}
	#endregion

	#region Events handlers
	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		UnityEngine.Debug.Log ("HandleInterstitialLoaded event received");
	}
		
	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		UnityEngine.Debug.Log ("HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}

	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		UnityEngine.Debug.Log ("HandleInterstitialOpened event received");
		eventsHandler.onAdOpened ();
	}

	void HandleInterstitialClosing(object sender, EventArgs args)
	{
		UnityEngine.Debug.Log ("HandleInterstitialClosing event received");
	}

	/// <summary>
	/// A close with no recorded endpoint still raises onAdClosed but rebuilds nothing.
	/// </summary>
	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		if (this.currentAd==null)
        {
            // some unknown ad
            eventsHandler.onAdClosed ();
			return;
		}
		UnityEngine.Debug.Log ("HandleInterstitialClosed event received");
		eventsHandler.onAdClosed ();
		// Recreating starts loading a fresh ad for the same endpoint before currentAd is cleared
		// for the next show.
		RecreateInterstital (this.currentAd);
		this.currentAd = null;
	}

	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		UnityEngine.Debug.Log ("HandleInterstitialLeftApplication event received");
	}


	#endregion
}
