using UnityEngine;

namespace StaticData
{
	public struct iItem
	{
		public int		ID; // item id
		public string	NameCode; // localzation need
		public string   IconName; // icon file path
		public string   PrefabsName; // need load file path
		public int      Type; // type
		
		/// <summary>
		/// Loads from Resources under Texture/Accessory; returns null when the asset is missing or
		/// is not a Texture.
		/// </summary>
		public Texture GetIcon()
		{
			return Resources.Load("Texture/Accessory/" + IconName) as Texture;
		}
	};
}
