namespace Facebook.Unity.Mobile
{
	/// <summary>
	/// Mobile specific interface for Callback handling
	/// </summary>
	internal interface IMobileFacebookCallbackHandler : IFacebookCallbackHandler
	{
		/// <summary>
		/// Each mobile callback receives its whole result as a single string message.
		/// </summary>
		void OnAppInviteComplete(string message);

		void OnFetchDeferredAppLinkComplete(string message);

		void OnRefreshCurrentAccessTokenComplete(string message);
	}
}
