using System;
using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds;
using System.Xml.Serialization;

[System.Serializable]
public class AdSurfacePoint
{
    [NonSerialized]
    public const String AD_TYPE_REWARDED = "rewarded";
    [NonSerialized]
    public const String AD_TYPE_NONREWARDED = "nonrewarded";

    public String type;
    public int count;
    public String placement;
    public String adunit;
    public String adunit_fallback;

    /// <summary>
    /// Not part of the saved data, so it starts at zero.
    /// </summary>
    [NonSerialized]
    private int requestCount = 0;

    /// <summary>
    /// The enabled flag signals if the surface point will ever instruct an ad to be shown at any time.  This
    /// flag should only be used for testing purposes.
    /// </summary>
	public bool enabled = true;

    public void IncrementRequestCount()
    {
        // Capped at count + 1, so it stays there until ResetRequestCount runs.
        if (requestCount <= count)
            requestCount++;
    }

    public void ResetRequestCount()
    {
        requestCount = 0;
    }

    public bool CanBeDisplayed()
    {
        if (!enabled)
            return false;   // us it if we never want an ad to show

        // A non-rewarded point shows on request count + 1: with count 2, the third ShowAd call is
        // the first that can display.
        if (type.Equals(AD_TYPE_NONREWARDED) && requestCount <= count)
            return false;   // use if nonrewarded ads show based on counts of times Show assd was instructed to show

        return true;
    }
}
