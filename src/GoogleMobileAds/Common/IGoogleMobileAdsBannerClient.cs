/*
 * Declares the calls a platform banner client provides: create a banner at a screen position, load
 * an ad request, and show, hide or destroy it.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    internal interface IGoogleMobileAdsBannerClient {
       void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

       void LoadAd(AdRequest request);

       void ShowBannerView();

       void HideBannerView();

       void DestroyBannerView();
    }    
}
