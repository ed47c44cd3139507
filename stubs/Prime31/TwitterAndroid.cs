// Stands in for Prime31's Twitter plug-in for Android: there is no Twitter account here, so nobody is ever logged in.
namespace Prime31
{
	public static class TwitterAndroid
	{
		public static void init(string consumerKey, string consumerSecret, string callbackUrlScheme) { }

		public static bool isLoggedIn()
		{
			return false;
		}

		// No login page can be shown here; the player stays logged out.
		public static void showLoginDialog() { }
	}
}
