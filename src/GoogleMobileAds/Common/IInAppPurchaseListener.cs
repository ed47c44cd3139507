/*
 * Internal hooks that take the same result and SKU as the handler's two methods.
 */
namespace GoogleMobileAds.Common
{
    internal interface IInAppPurchaseListener
    {
        void FireOnInAppPurchaseFinished(GoogleMobileAds.Api.IInAppPurchaseResult result);

        bool FireIsValidPurchase(string sku);
    }
}
