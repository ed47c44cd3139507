namespace Facebook.Unity
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE,
	}

	public enum FacebookUnityPlatform
	{
		Unknown,
		Android,
		IOS,
		WebGL,
		WebPlayer,
	}

	public enum OGActionType
	{
		SEND,
		ASKFOR,
		TURN,
	}

	// ShareDialog mode

	public enum ShareDialogMode
	{
		/// <summary>
		/// Value zero, so an uninitialized ShareDialogMode reads as AUTOMATIC.
		/// </summary>
		AUTOMATIC,
		NATIVE,    // Attempt to show the native FBAndroid app
		WEB,    // Show in facebook.com through the local browser
		FEED    // Show in facebook.com feed dialog
	}
}
