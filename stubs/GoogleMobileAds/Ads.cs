// Stand-in for the Google Mobile Ads plug-in: an ad service can't be had here, so every load fails with a
// message that no ad network is present, no ad is ever loaded and Show shows nothing.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api {
	public class AdSize {
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest {
		public class Builder {
			public Builder TagForChildDirectedTreatment(bool tag) {
				return this;
			}

			public Builder AddExtra(string key, string value) {
				return this;
			}

			public AdRequest Build() {
				return new AdRequest();
			}
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs {
		public string Message { get; set; }
	}

	/// <summary>
	/// The six events of an ad; only AdFailedToLoad is ever raised here.
	/// </summary>
	public class Ad {
		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;

		public void LoadAd(AdRequest request) {
			if (AdFailedToLoad != null) {
				AdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No ad network is present" });
			}
		}
	}

	public class BannerView : Ad {
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) {
		}
	}

	public class InterstitialAd : Ad {
		public InterstitialAd(string adUnitId) {
		}

		public bool IsLoaded() {
			return false;
		}

		public void Show() {
		}
	}
}
