/*
 * Loads texture layout records from the Data/HLTexCenter text resource, decrypted with
 * PushEncryptor and read as XML, into a dictionary keyed by file name that a lazily created single
 * instance holds. GetInfo starts the load on first use, and SetTextureInfo looks a record up to
 * give a UITexture its texture from Texture/Army, its size and its position.
 */
using System;
using System.Xml;
using System.Text;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace StaticData
{
	public class iTexInfo
	{
		public int		index;		// index
		public int		width;
		public int		height;
		public int		cx;
		public int		cy;
		public string	strName;
	};

	public class TextureInfo 
	{
		private static TextureInfo	m_instance = null;
		private Dictionary<string, iTexInfo>	m_dicInfo = new Dictionary<string, iTexInfo>();

		public static TextureInfo Instance
		{
		get{
		    if (m_instance == null) 
		    {
		        m_instance = new TextureInfo();
		    }
			return m_instance;
			}
		}

		public Dictionary<string, iTexInfo> GetInfo
		{
			get
			{
				// An empty dictionary means nothing is loaded yet, so if the resource is missing
				// or holds no Table1 records, every access tries the load again.
				if (m_dicInfo.Count == 0)
				{
					LoadTexInfoData();
				}
				return m_dicInfo;
			}
		}

		public void LoadTexInfoData()
		{
			if (m_dicInfo.Count > 0)
			{
				return;
			}

			TextAsset textAsset = (TextAsset)Resources.Load("Data/HLTexCenter", typeof(TextAsset));
			if (textAsset != null)
			{
				iTexInfo data = new iTexInfo();
				bool bAdd = false;

				string strDecrypt = PushEncryptor.Decrypt(textAsset.text);
				MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(strDecrypt));
				XmlReader xml = XmlReader.Create(ms);
				while (xml.Read())
				{
					// Each Table1 start element begins a new record and turns on field capture.
					// Its end element stores the record under strName, so a repeated FileName
					// makes Add throw.
					if (xml.Name == "Table1")
					{
						if (xml.NodeType == XmlNodeType.Element)
						{
							bAdd = true;
							data = new iTexInfo();
						}
						else if (xml.NodeType == XmlNodeType.EndElement)
						{
							bAdd = false;
							m_dicInfo.Add(data.strName, data);
						}
					}

					if (bAdd == true && xml.NodeType == XmlNodeType.Element)
					{
						switch (xml.Name)
						{
							case "Index":		// index
								// Read moves onto the element's text node, whose Value holds the
								// field content.
								if (xml.Read())
									data.index = Convert.ToInt32(xml.Value);
								break;
							case "FileName":	// Texture Name
								if (xml.Read())
									data.strName = xml.Value;
								break;
							case "Width":       // width
								if (xml.Read())
									data.width = Convert.ToInt32(xml.Value);
								break;
							case "Height":      // height
								if (xml.Read())
									data.height = Convert.ToInt32(xml.Value);
								break;
							case "CX":      // Center X
								if (xml.Read())
									data.cx = Convert.ToInt32(xml.Value);
								break;
							case "CY":      // Center Y
								if (xml.Read())
									data.cy = Convert.ToInt32(xml.Value);
								break;
						}
					}
				}
			}
		}

		public void SetTextureInfo(string filename, ref UITexture texDest)
		{
			Texture2D	texRes = Resources.Load("Texture/Army/" + filename) as Texture2D;
			// The indexer throws KeyNotFoundException when filename has no loaded record.
			iTexInfo	info = GetInfo[filename];

			texDest.mainTexture = texRes;
			texDest.width = info.width;
			texDest.height = info.height;

			Vector3		vecPos = texDest.transform.localPosition;
			// The center is applied with x negated, so a record with CX 40 and CY 30 places the
			// texture at (-40, 30).
			vecPos.x = -info.cx;
			vecPos.y = info.cy;
			texDest.transform.localPosition = vecPos;
		}
	}
}
