// Stands in for PlayerPrefsX (the community ArrayPrefs2 script): an int array kept in one PlayerPrefs string.
using System;
using UnityEngine;

public static class PlayerPrefsX
{
	public static bool SetIntArray(string key, int[] intArray)
	{
		byte[] bytes = new byte[intArray.Length * 4];
		Buffer.BlockCopy(intArray, 0, bytes, 0, bytes.Length);
		PlayerPrefs.SetString(key, Convert.ToBase64String(bytes));
		return true;
	}

	// A key never written gives an empty array, as in ArrayPrefs2.
	public static int[] GetIntArray(string key)
	{
		byte[] bytes = Convert.FromBase64String(PlayerPrefs.GetString(key, string.Empty));
		int[] values = new int[bytes.Length / 4];
		Buffer.BlockCopy(bytes, 0, values, 0, values.Length * 4);
		return values;
	}
}
