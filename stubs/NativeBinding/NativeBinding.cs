// Stands in for the game's native Android bridge NativeBinding: no other app is installed beside this program.
public static class NativeBinding
{
	public static bool AppInstalled(string packageName)
	{
		return false;
	}
}
