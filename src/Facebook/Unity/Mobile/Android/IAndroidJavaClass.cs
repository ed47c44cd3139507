namespace Facebook.Unity.Mobile.Android
{
	using UnityEngine;

	/// <summary>
	/// Wraps all the Calls to native android sdk
	/// </summary>
	internal interface IAndroidJavaClass
	{
		T CallStatic<T>(string methodName);

		/// <summary>
		/// Only this void overload forwards arguments; the generic one passes none.
		/// </summary>
		void CallStatic(string methodName, params object[] args);
	}
}
