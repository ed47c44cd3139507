// Stands in for the purchase-check server that GoogleIABEventListener posts receipts to; it accepts only receipts the billing stand-in issued.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace GameServer
{
	static class PurchaseCheck
	{
		public static byte[] Handle(string url, byte[] postData, Dictionary<string, string> headers)
		{
			if (new Uri(url).AbsolutePath.Trim('/') != "verifyinapppurchasenew")
				throw new InvalidOperationException("404 Not Found: " + url);
			string receipt;
			Servers.ParseForm(postData).TryGetValue("receipt", out receipt);
			// The receipt is Google Play's purchase data, a JSON object carrying the purchase token.
			JsonElement token;
			bool issued = receipt != null && receipt.StartsWith("{") && JsonDocument.Parse(receipt).RootElement.TryGetProperty("purchaseToken", out token)
				&& Prime31.GoogleIAB.IsIssued(token.GetString());
			// GoogleIABEventListener reads "result" as the text "true" or "false".
			return Servers.Encrypted(JsonSerializer.Serialize(new Dictionary<string, string> { { "result", issued ? "true" : "false" } }));
		}
	}
}
