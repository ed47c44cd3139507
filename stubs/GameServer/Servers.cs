// Stands in for the game's remote servers: hooks the game server and the purchase-check server into the WWW stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GameServer
{
	public static class Servers
	{
		// The purchase-check URL is a literal inside GoogleIABEventListener.purchaseSucceededEvent.
		const string PurchaseCheckHost = "verify-server.example";

		// Called by the start program and the tests once the data folder is set.
		public static void Register()
		{
			UnityEngine.WWW.RegisterHost(new Uri(GameDefine.Define._HostURL).Host, GameService.Handle);
			UnityEngine.WWW.RegisterHost(PurchaseCheckHost, PurchaseCheck.Handle);
		}

		// Unity's WWWForm body: name=value pairs joined by '&', url-escaped, space as '+'.
		internal static Dictionary<string, string> ParseForm(byte[] postData)
		{
			var form = new Dictionary<string, string>();
			if (postData == null)
				return form;
			foreach (string pair in Encoding.UTF8.GetString(postData).Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string name = eq < 0 ? pair : pair.Substring(0, eq);
				string value = eq < 0 ? "" : pair.Substring(eq + 1);
				form[Unescape(name)] = Unescape(value);
			}
			return form;
		}

		static string Unescape(string s)
		{
			return Uri.UnescapeDataString(s.Replace('+', ' '));
		}

		internal static byte[] Encrypted(string json)
		{
			return Encoding.UTF8.GetBytes(GameDefine.Define.AES_Encrypt(json));
		}

		// The state file sits in the data folder, the parent of persistentDataPath.
		internal static string DataFile(string name)
		{
			string persistent = UnityEngine.Application.persistentDataPath.TrimEnd('/', '\\');
			return Path.Combine(Path.GetDirectoryName(persistent), name);
		}
	}
}
