/// <summary>
/// Encryption of the data tables under Resources/Data and of the stored mission list: the AES of
/// Define.
/// </summary>
public static class PushEncryptor {

	public static string Encrypt(string data)
	{
		return GameDefine.Define.AES_Encrypt(data);
	}

	public static string Decrypt(string data)
	{
		return GameDefine.Define.AES_Decrypt(data);
	}
}
