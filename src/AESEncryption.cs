/// <summary>
/// The local save's encryption: the AES of Define, which the server traffic uses too.
/// </summary>
public static class AESEncryption {

	public static string AES_encrypt(string data)
	{
		return GameDefine.Define.AES_Encrypt(data);
	}

	public static string AES_decrypt(string data)
	{
		return GameDefine.Define.AES_Decrypt(data);
	}
}
