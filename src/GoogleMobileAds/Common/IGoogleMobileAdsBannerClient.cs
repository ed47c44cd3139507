using GoogleMobileAds.Api;


namespace GoogleMobileAds.Common
{
    // Defines an interface which allows convenient mocking of the banner client.
    internal interface IGoogleMobileAdsBannerClient
    {
        // This method is called when the BannerView is created.
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // Loads an ad.
        void LoadAd(AdRequest request);

        // Shows the banner view on the screen.
        void ShowBannerView();

        // Hides the banner view from the screen.
        void HideBannerView();

        // Clean up resources associated with the native banner client.
        void DestroyBannerView();
    }
}
