// Stands in for Prime31's Google Play billing plug-in (GoogleIAB, GooglePurchase, GoogleSkuInfo): nothing is sold here, so a purchase is cancelled unless a test sets it paid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Prime31
{
	public static class GoogleIAB
	{
		// Set only by a test's own call: true makes a purchase go through as paid.
		public static bool testPaid;

		static readonly byte[] m_signingKey = RandomNumberGenerator.GetBytes(32);
		static readonly HashSet<string> m_issued = new HashSet<string>();
		static readonly JsonSerializerOptions m_fields = new JsonSerializerOptions { IncludeFields = true };

		// Paid and not yet consumed: Play keeps them for the account, so they outlive the program (a file beside the Play Games id).
		static string OwnedFile() { return Path.Combine(Path.GetDirectoryName(UnityEngine.Application.persistentDataPath), "playbilling.json"); }
		static List<GooglePurchase> Owned()
		{
			return File.Exists(OwnedFile()) ? JsonSerializer.Deserialize<List<GooglePurchase>>(File.ReadAllText(OwnedFile()), m_fields) : new List<GooglePurchase>();
		}
		static void Keep(List<GooglePurchase> owned) { File.WriteAllText(OwnedFile(), JsonSerializer.Serialize(owned, m_fields)); }

		// True only for a purchase token this stand-in issued; the purchase-check server stand-in asks it.
		public static bool IsIssued(string purchaseToken)
		{
			return purchaseToken != null && m_issued.Contains(purchaseToken);
		}

		public static void init(string publicKey)
		{
			AbstractManager.Later(GoogleIABManager.billingSupported);
		}

		public static void queryInventory(string[] skus)
		{
			List<GooglePurchase> purchases = Owned();
			List<GoogleSkuInfo> infos = skus.Select(sku => new GoogleSkuInfo { productId = sku }).ToList();
			AbstractManager.Later(() => GoogleIABManager.queryInventorySucceeded(purchases, infos));
		}

		public static void purchaseProduct(string sku, string developerPayload = "")
		{
			// Response codes of Play billing: 1 user cancelled, 7 item already owned.
			if (!testPaid)
			{
				AbstractManager.Later(() => GoogleIABManager.purchaseFailed("User canceled.", 1));
				return;
			}
			List<GooglePurchase> owned = Owned();
			if (owned.Exists(p => p.productId == sku))
			{
				AbstractManager.Later(() => GoogleIABManager.purchaseFailed("Item Already Owned", 7));
				return;
			}

			GooglePurchase purchase = new GooglePurchase { orderId = "GPA." + Guid.NewGuid().ToString("N"), productId = sku, purchaseToken = Guid.NewGuid().ToString("N") };
			purchase.originalJson = JsonSerializer.Serialize(new Dictionary<string, object> {
				{ "orderId", purchase.orderId }, { "productId", sku }, { "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
				{ "purchaseState", 0 }, { "developerPayload", developerPayload }, { "purchaseToken", purchase.purchaseToken } });
			purchase.signature = Convert.ToBase64String(HMACSHA256.HashData(m_signingKey, Encoding.UTF8.GetBytes(purchase.originalJson)));
			m_issued.Add(purchase.purchaseToken);
			owned.Add(purchase);
			Keep(owned);
			AbstractManager.Later(() => GoogleIABManager.purchaseSucceeded(purchase));
		}

		public static void consumeProduct(string sku)
		{
			List<GooglePurchase> owned = Owned();
			GooglePurchase purchase = owned.Find(p => p.productId == sku);
			if (purchase == null)
			{
				AbstractManager.Later(() => GoogleIABManager.consumePurchaseFailed("Item not owned: " + sku));
				return;
			}
			owned.Remove(purchase);
			Keep(owned);
			AbstractManager.Later(() => GoogleIABManager.consumePurchaseSucceeded(purchase));
		}
	}

	public class GooglePurchase
	{
		public string orderId;
		public string productId;
		public string purchaseToken;
		public string originalJson;   // the signed purchase data
		public string signature;
	}

	public class GoogleSkuInfo
	{
		public string productId;
	}
}
