// Stand-in for the Google Mobile Ads plug-in (interstitials): always loaded; Show opens on the next frame and closes 60 unscaled frames later.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {
	public class AdRequest {
		public class Builder {
			public Builder AddTestDevice(string deviceId) { return this; }
			public Builder TagForChildDirectedTreatment(bool on) { return this; }
			public Builder AddExtra(string key, string value) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs { public string Message { get; set; } }

	public class InterstitialAd {
		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		string unit;
		bool loaded;

		public InterstitialAd(string adUnitId) { unit = adUnitId; }
		public bool IsLoaded() { return loaded; }
		public void Destroy() { loaded = false; }

		/// <summary>
		/// Loading never fails here; the real plug-in loads over the network and can raise
		/// AdFailedToLoad, which this stub never raises.
		/// </summary>
		public void LoadAd(AdRequest request) {
			loaded = true;
			Engine.Later(1, () => { if (AdLoaded != null) AdLoaded(this, EventArgs.Empty); });
		}

		public void Show() {
			Console.WriteLine("ad shown: " + unit);
			loaded = false;
			Engine.Later(1, () => { if (AdOpened != null) AdOpened(this, EventArgs.Empty); });
			Engine.Later(60, () => {
				Console.WriteLine("ad closed: " + unit);
				if (AdClosing != null) AdClosing(this, EventArgs.Empty);
				if (AdClosed != null) AdClosed(this, EventArgs.Empty);
			});
		}
	}
}
