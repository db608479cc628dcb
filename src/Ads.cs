/*
 * Creates a smart banner anchored to the top of the screen and an interstitial ad through the
 * Google Mobile Ads plugin. Every lifecycle event of each ad goes to a handler that only prints a
 * message. Both loads share one request built by createAdRequest. ShowInterstitial shows the
 * interstitial only once the plugin reports it loaded, so RequestInterstitial has to run first or
 * the interstitial field is still null.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api; 

public class Ads : MonoBehaviour {
	public BannerView bannerView;
    public InterstitialAd interstitial;

	public void RequestBanner () {
		string adUnitId = "unused";

		// SmartBanner lets the plugin size the banner to the screen width, and AdPosition.Top pins
		// it to the top edge.
		bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);

		// Handlers are attached before LoadAd so the loaded or failed event of this request is not
		// missed.
		bannerView.AdLoaded += HandleAdLoaded;
		bannerView.AdFailedToLoad += HandleAdFailedToLoad;
		bannerView.AdOpened += HandleAdOpened;
		bannerView.AdClosing += HandleAdClosing;
		bannerView.AdClosed += HandleAdClosed;
		bannerView.AdLeftApplication += HandleAdLeftApplication;

		bannerView.LoadAd (createAdRequest ());
	}

    public void RequestInterstitial () {
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

        // Each call replaces the field with a new InterstitialAd, and the handlers below are
        // attached only to that new instance.
        interstitial = new InterstitialAd(adUnitId);

        interstitial.AdLoaded += HandleInterstitialLoaded;
        interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.AdOpened += HandleInterstitialOpened;
        interstitial.AdClosing += HandleInterstitialClosing;
        interstitial.AdClosed += HandleInterstitialClosed;
        interstitial.AdLeftApplication += HandleInterstitialLeftApplication;

        interstitial.LoadAd (createAdRequest ());
    }

    /// <summary>
    /// The request marks the traffic as not child-directed and passes a color_bg extra to the ad
    /// network.
    /// </summary>
    AdRequest createAdRequest () {
        return new AdRequest.Builder ()
            .TagForChildDirectedTreatment (false)
            .AddExtra ("color_bg", "9B30FF")
            .Build ();
    }

    /// <summary>
    /// Throws a NullReferenceException if RequestInterstitial has not run yet; while loading is
    /// unfinished or has failed, only a message is printed.
    /// </summary>
    public void ShowInterstitial () {
        if (interstitial.IsLoaded ()) {
            interstitial.Show ();
        } else {
            print ("Interstitial is not ready yet.");
        }
    }

    /// <summary>
    /// Each banner handler only logs through MonoBehaviour.print, so they act as trace points; the
    /// failure handler also logs the plugin's error message.
    /// </summary>
    public void HandleAdLoaded(object sender, EventArgs args) {
        print ("HandleAdLoaded event received.");
    }

    public void HandleAdFailedToLoad (object sender, AdFailedToLoadEventArgs args) {
        print ("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened (object sender, EventArgs args) {
        print ("HandleAdOpened event received");
    }

    void HandleAdClosing (object sender, EventArgs args) {
        print ("HandleAdClosing event received");
    }

    public void HandleAdClosed (object sender, EventArgs args) {
        print ("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication (object sender, EventArgs args) {
        print ("HandleAdLeftApplication event received");
    }

    // Interstitial methods
    public void HandleInterstitialLoaded (object sender, EventArgs args) {
        print ("HandleInterstitialLoaded event received.");
    }

    /// <summary>
    /// The interstitial handlers mirror the banner ones; the failure handler appends args.Message,
    /// the reason the plugin reports.
    /// </summary>
    public void HandleInterstitialFailedToLoad (object sender, AdFailedToLoadEventArgs args) {
        print ("HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened (object sender, EventArgs args) {
        print ("HandleInterstitialOpened event received");
    }

    void HandleInterstitialClosing (object sender, EventArgs args) {
        print ("HandleInterstitialClosing event received");
    }

    public void HandleInterstitialClosed (object sender, EventArgs args) {
        print ("HandleInterstitialClosed event received");
    }

    public void HandleInterstitialLeftApplication (object sender, EventArgs args) {
        print ("HandleInterstitialLeftApplication event received");
    }
}
