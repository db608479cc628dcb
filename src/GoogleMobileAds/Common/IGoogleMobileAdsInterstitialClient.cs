using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Defines interstitial client interface.
    internal interface IGoogleMobileAdsInterstitialClient
    {
        // Creates an interstitial ad.
        void CreateInterstitialAd(string adUnitId);

        // Loads an interstitial ad.
        void LoadAd(AdRequest request);

        // Returns true if an ad has loaded.
        bool IsLoaded();

        // Show the loaded interstitial ad.
        void ShowInterstitial();

        // Destroys the interstitial ad.    
        void DestroyInterstitial();
    }
}
