// Stands in for the game's native Android bridge NativeBinding: the apps installed beside this program are the two whose stand-ins are built in (Facebook, Twitter).
public static class NativeBinding
{
	static readonly string[] m_installed = { "com.facebook.katana", "com.twitter.android" };

	public static bool AppInstalled(string packageName)
	{
		return System.Array.IndexOf(m_installed, packageName) >= 0;
	}
}
