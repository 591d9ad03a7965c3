// Stand-in for the mobile ad SDK (not the SDK's code): ads load at once, and showing one prints a
// line instead of reaching an ad network. Each Show uses up the loaded ad.
using System;

namespace GoogleMobileAds {
	/// <summary>Placeholder: the scripts name this namespace and use none of its types.</summary>
	public static class MobileAds {
	}
}

namespace GoogleMobileAds.Api {
	public class AdRequest {
		public class Builder {
			public AdRequest Build () {
				return new AdRequest ();
			}
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs {
	}

	public class Reward : EventArgs {
	}

	public class InterstitialAd {
		readonly string adUnitId;
		bool loadedFlag;

		public InterstitialAd (string adUnitId) {
			this.adUnitId = adUnitId;
		}

		public void LoadAd (AdRequest request) {
			loadedFlag = true;
		}

		public bool IsLoaded () {
			return loadedFlag;
		}

		public void Show () {
			if (!loadedFlag) return;
			loadedFlag = false;
			UnityEngine.Engine.print ("ad: interstitial " + adUnitId);
		}
	}

	public class RewardBasedVideoAd {
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd ();
		string adUnitId;
		bool loadedFlag;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public void LoadAd (AdRequest request, string adUnitId) {
			this.adUnitId = adUnitId;
			loadedFlag = true;
			OnAdLoaded?.Invoke (this, EventArgs.Empty);
		}

		public bool IsLoaded () {
			return loadedFlag;
		}

		/// <summary>Plays the loaded video to its end: opened, started, rewarded, closed.</summary>
		public void Show () {
			if (!loadedFlag) return;
			loadedFlag = false;
			OnAdOpening?.Invoke (this, EventArgs.Empty);
			OnAdStarted?.Invoke (this, EventArgs.Empty);
			UnityEngine.Engine.print ("ad: rewarded video " + adUnitId);
			OnAdRewarded?.Invoke (this, new Reward ());
			OnAdClosed?.Invoke (this, EventArgs.Empty);
		}
	}
}
