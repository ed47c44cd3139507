/*
 * Reads the Item table once, on first use of Instance, into a dictionary from ID to iItem, so
 * callers look items up by ID rather than by position.
 */
using System.Collections.Generic;

namespace StaticData
{
	/// <summary>
	/// Accessory rows keyed by the item ID that AccessoryManager gives an item (13-24 rings,
	/// 26-37 necks).
	/// </summary>
	public class ItemData
	{
		private static ItemData m_instance = null;
		private Dictionary<int, iItem> m_arrItem = new Dictionary<int, iItem>();

		public static ItemData Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new ItemData();
				}
				return m_instance;
			}
		}

		public Dictionary<int, iItem> GetArrItem
		{
			get { return m_arrItem; }
		}

		private ItemData()
		{
			foreach (Dictionary<string, string> row in DataTable.Load("Item"))
			{
				iItem data = new iItem();
				data.ID = DataTable.ToInt(row, "ID");
				data.NameCode = row["NameCode"];
				data.IconName = row["IconName"];
				data.PrefabsName = row["PrefabsName"];
				data.Type = DataTable.ToInt(row, "Type");
				// Add throws ArgumentException when a second row has the same ID, so each ID must
				// appear only once in the table.
				m_arrItem.Add(data.ID, data);
			}
		}
	}
}
