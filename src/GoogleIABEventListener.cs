/*
 * Connects the Prime31 GoogleIABManager billing events to static events on this class, and runs a
 * server receipt check between a purchase and its consumption. Handlers are attached in OnEnable
 * and removed in OnDisable, so only an enabled listener reacts.
 * purchaseCompleteAwaitingVerificationEvent saves the signed data and signature in static fields.
 * purchaseSucceededEvent posts them with _ProductID and an order id to a verification URL. When
 * the decrypted reply says true, the coroutine asks GoogleIAB to consume _ProductID, and the
 * consume handlers then raise ConsumePurchaseSucceeded or ConsumePurchaseFailed.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;


public class GoogleIABEventListener : MonoBehaviour
{
	#region Vars

	/// <summary>
	/// Static events for other code to subscribe to; each one is raised only after a null check, so
	/// with no subscriber the outcome is dropped.
	/// </summary>
	public static event System.Action<List<GooglePurchase>, List<GoogleSkuInfo>> QueryInventorySucceeded;
	public static event System.Action<string> QueryInventoryFailed;
	public static event System.Action<string, int> PurchaseFailed;
	public static event System.Action<GooglePurchase> ConsumePurchaseSucceeded;
	public static event System.Action<string> ConsumePurchaseFailed;

	/// <summary>
	/// State shared across callbacks and instances through static fields; each new purchase
	/// overwrites it.
	/// </summary>
	public static string _ProductID 	= string.Empty;
	public static string _SignedData 	= string.Empty;
	public static string _Signature 	= string.Empty;
	public static string _OrderID		= string.Empty;

	#endregion

	#region MonoBehaviour

	/// <summary>
	/// Every handler added here is removed in OnDisable with the same method group, so a disabled
	/// listener is not called.
	/// </summary>
	void OnEnable()
	{
		// Listens to all the GoogleIAB events
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}
	
	
	void OnDisable()
	{
		// Remove all the GoogleIAB events
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

	void Start(){

	}

	#endregion

	#region Callbacks
	
	// Billing supported
	void billingSupportedEvent()
	{
	}
	
	// Billing not supported
	void billingNotSupportedEvent( string error )
	{
	}
	
	
	// Query inventory succeeded
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );

		if (QueryInventorySucceeded != null) {
			QueryInventorySucceeded (purchases, skus);		
		}
	}
	
	
	// Query inventory failed
	void queryInventoryFailedEvent( string error )
	{
		if (QueryInventoryFailed != null) {
			QueryInventoryFailed (error);
		}
	}

	/// <summary>
	/// The verification request sends whatever these two fields hold when purchaseSucceededEvent
	/// runs.
	/// </summary>
	void purchaseCompleteAwaitingVerificationEvent( string purchaseData,string signature ){

		_SignedData = purchaseData;
		_Signature = signature;
	}

	// Purchase succeeded
	void purchaseSucceededEvent (GooglePurchase purchase)
	{
		// When orderId is null or empty, the purchase token is sent in its place.
		string orderId = purchase.orderId;
		if (string.IsNullOrEmpty(orderId)) {
			orderId = purchase.purchaseToken;
		}

		// This class assigns _ProductID only after a consume succeeds, so the product being bought
		// has to be written to it before the purchase.
		var post = new Dictionary<string, string>();
		post.Add("os", "android");
		post.Add("productIdentifier", _ProductID);
		post.Add("signature", _Signature);
		post.Add("receipt", _SignedData);
		post.Add("appname", "HomelessDevil");
		post.Add("orderId", orderId);
		post.Add("language", Application.systemLanguage.ToString());
		
		// Recorded before the request starts, so _OrderID already holds this id while verification
		// is pending.
		_OrderID = orderId;
		VerifyInAppPurchase("http://verify-server.example/verifyinapppurchasenew",post);
	}
	
	
	// Purchase failed
	void purchaseFailedEvent( string error,int response )
	{
		if (PurchaseFailed != null) {
			PurchaseFailed (error, response);
		}
	}
	
	// Consume purchase succeeded
	void consumePurchaseSucceededEvent (GooglePurchase purchase)
	{
		string orderId = purchase.orderId;
		if (string.IsNullOrEmpty(orderId)) {
			orderId = purchase.purchaseToken;
		}

		_ProductID = purchase.productId;
		_OrderID = orderId;

		if (ConsumePurchaseSucceeded != null) {
			ConsumePurchaseSucceeded (purchase);
		}
	}

	void consumePurchaseFailedEvent( string error )
	{
		if (ConsumePurchaseFailed != null) {
			ConsumePurchaseFailed (error);
		}
	}
	#endregion

	#region etc
	/// <summary>
	/// Copies each pair into a WWWForm, which makes the WWW a POST. The same WWW object is returned
	/// and handed to the coroutine that waits for the reply.
	/// </summary>
	public WWW VerifyInAppPurchase(string url, Dictionary<string, string> post)
	{
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<String, String> post_arg in post)
		{
			form.AddField(post_arg.Key, post_arg.Value);
		}
		
		WWW www = new WWW(url, form);
		
		StartCoroutine(VerifyInAppPurchaseCallback(www));
		return www;
	}
	
	/// <summary>
	/// verify purchase receipt.
	/// </summary>
	IEnumerator VerifyInAppPurchaseCallback(WWW www)
	{
		// The coroutine resumes once the download finishes. A null error means the body arrived,
		// and it is then AES-decrypted before JSON parsing.
		yield return www;
		if (www.error == null)
		{
			
			string decode_txt = GameDefine.Define.AES_Decrypt(www.text);
			SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(decode_txt);
			
			// The result field is read as a string; "true" or "True" passes, a missing value
			// converts to false, and any other text makes Convert.ToBoolean throw.
			bool status = Convert.ToBoolean ((string)node["result"]);//
			if(status)
			{
			// The outcome of the consume arrives through the consume events subscribed in
			// OnEnable.
			Prime31.GoogleIAB.consumeProduct(_ProductID );
			}
			else{
				// A rejected receipt and a transport error both go out through PurchaseFailed with
				// code 100, so subscribers can tell them apart only by the message text.
				if(PurchaseFailed != null)
					PurchaseFailed( "suspicion hack!!!" , 100 );
			}

		}
		else{
			if(PurchaseFailed != null)
				PurchaseFailed( "VerifyInAppPurchaseCallback Failed - " + www.error , 100 );
		}
	}
	#endregion
}
