/*
 * Callbacks an app supplies for purchases: a public key, a completion notice, and SKU validation.
 */
namespace GoogleMobileAds.Api
{
    public interface IInAppPurchaseHandler
    {
        string AndroidPublicKey { get; }

        void OnInAppPurchaseFinished(IInAppPurchaseResult result);

        bool IsValidPurchase(string sku);
    }
}
