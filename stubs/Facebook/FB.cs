// Stands in for the Facebook SDK for Unity's FB class and the SDK types src/Facebook names: there is no Facebook account here, so nobody is ever logged in.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public static class FB
	{
		// The SDK's InitDelegate, HideUnityDelegate and FacebookDelegate<ILoginResult> are declared in src/Facebook,
		// the game's own assembly, which this library cannot name; the callers pass no callback.
		public static void Init(Action onInitComplete = null, Action<bool> onHideUnity = null, string authResponse = null)
		{
			if (onInitComplete != null) onInitComplete();
		}

		public static bool IsLoggedIn
		{
			get { return false; }
		}

		// No login page can be shown here; the player stays logged out.
		public static void LogInWithPublishPermissions(IEnumerable<string> permissions, Delegate callback) { }
	}

	public class AccessToken { }

	// Internal in the SDK; public here because src's internal IMobileFacebookCallbackHandler extends it from another assembly.
	public interface IFacebookCallbackHandler { }
}
