// Stand-in for the Google Mobile Ads plug-in, an ad service that is not rebuilt: there is no ad network, a loaded ad is ready at once.
namespace GoogleMobileAds.Api {

	public class AdRequest {
		public class Builder {
			public AdRequest Build () { return new AdRequest (); }
		}
	}

	public class InterstitialAd {
		bool loaded;
		public InterstitialAd (string adUnitId) { }
		public event System.EventHandler<System.EventArgs> OnAdLoaded;
		public void LoadAd (AdRequest request) { loaded = true; OnAdLoaded?.Invoke (this, System.EventArgs.Empty); }
		public bool IsLoaded () { return loaded; }
		public void Show () { loaded = false; UnityEngine.Debug.Log ("Interstitial shown"); }
	}
}
