// Stands in for Prime31's GoogleIABManager: the billing events, raised by the GoogleIAB stand-in.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public class GoogleIABManager : AbstractManager
	{
		public static event Action billingSupportedEvent;
#pragma warning disable 67   // never raised: billing is supported here and an inventory query cannot fail
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
#pragma warning restore 67
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void billingSupported()
		{
			if (billingSupportedEvent != null) billingSupportedEvent();
		}

		internal static void queryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
		{
			if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
		}

		// As from Play: the signed data and its signature first, then the purchase itself.
		internal static void purchaseSucceeded(GooglePurchase purchase)
		{
			if (purchaseCompleteAwaitingVerificationEvent != null) purchaseCompleteAwaitingVerificationEvent(purchase.originalJson, purchase.signature);
			if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
		}

		internal static void purchaseFailed(string error, int response)
		{
			if (purchaseFailedEvent != null) purchaseFailedEvent(error, response);
		}

		internal static void consumePurchaseSucceeded(GooglePurchase purchase)
		{
			if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
		}

		internal static void consumePurchaseFailed(string error)
		{
			if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error);
		}
	}
}
