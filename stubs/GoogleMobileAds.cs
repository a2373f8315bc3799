// Stand-in for the interstitial ads service: no network. Loading makes the ad ready and showing it
// prints one line naming the ad unit. Only the members Settings calls.
using System;

namespace GoogleMobileAds.Api {

	public class AdRequest {
		public class Builder {
			public AdRequest Build() {
				return new AdRequest();
			}
		}
	}

	public class InterstitialAd {
		string unitId;
		bool loaded;

		public InterstitialAd(string unitId) {
			this.unitId = unitId;
		}

		public void LoadAd(AdRequest request) {
			loaded = true;
		}

		public bool IsLoaded() {
			return loaded;
		}

		public void Show() {
			Console.WriteLine("Interstitial ad shown: " + unitId);
		}

		public void Destroy() {
			loaded = false;
		}
	}
}
