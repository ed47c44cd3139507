using System;
using System.Xml;
using System.Text;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace StaticData
{
	/// <summary>
	/// Reads Resources/Data/HL&lt;name&gt; the way TextureInfo reads HLTexCenter: the text is
	/// decrypted with PushEncryptor, each Table1 element is one row, and each child element's
	/// text is stored under the child's name.
	/// </summary>
	public static class DataTable
	{
		public static List<Dictionary<string, string>> Load(string name)
		{
			List<Dictionary<string, string>> arrRow = new List<Dictionary<string, string>>();

			TextAsset textAsset = (TextAsset)Resources.Load("Data/HL" + name, typeof(TextAsset));
			if (textAsset != null)
			{
				Dictionary<string, string> data = null;

				string strDecrypt = PushEncryptor.Decrypt(textAsset.text);
				MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(strDecrypt));
				XmlReader xml = XmlReader.Create(ms);
				while (xml.Read())
				{
					if (xml.Name == "Table1")
					{
						if (xml.NodeType == XmlNodeType.Element)
						{
							data = new Dictionary<string, string>();
						}
						else if (xml.NodeType == XmlNodeType.EndElement)
						{
							arrRow.Add(data);
							data = null;
						}
					}
					else if (data != null && xml.NodeType == XmlNodeType.Element)
					{
						// As in TextureInfo, Read moves onto the text node, so every field needs a
						// value.
						string key = xml.Name;
						if (xml.Read())
							data[key] = xml.Value;
					}
				}
			}
			return arrRow;
		}

		public static int ToInt(Dictionary<string, string> row, string key)
		{
			return Convert.ToInt32(row[key]);
		}

		/// <summary>
		/// Parses a list such as "[1, 3, 5]", the text form AccessoryManager reads for its ranges.
		/// </summary>
		public static int[] ToIntArray(Dictionary<string, string> row, string key)
		{
			string[] sep = row[key].Replace("[", string.Empty).Replace("]", string.Empty).Replace(" ", string.Empty).Split(',');
			int[] result = new int[sep.Length];
			for (int i = 0; i < sep.Length; i++)
			{
				result[i] = int.Parse(sep[i]);
			}
			return result;
		}
	}
}
