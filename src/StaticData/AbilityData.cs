/*
 * Builds an iAbility for each Ability table row the first time Instance is read, and keeps them
 * for the rest of the run. Rows are added in file order, so the slot convention holds only if the
 * file lists IDs in order. If the asset is missing, the list is empty.
 */
using System.Collections.Generic;

namespace StaticData
{
	/// <summary>
	/// Ability rows in ID order from 0; the row index is the slot in Define._abilityLv.
	/// </summary>
	public class AbilityData
	{
		private static AbilityData m_instance = null;
		private List<iAbility> m_arrAbility = new List<iAbility>();

		public static AbilityData Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new AbilityData();
				}
				return m_instance;
			}
		}

		/// <summary>
		/// Returns the list itself, so any change a caller makes is seen by every later reader.
		/// </summary>
		public List<iAbility> GetArrAbility
		{
			get { return m_arrAbility; }
		}

		private AbilityData()
		{
			// Each field is read through the dictionary indexer, so a row that lacks any named
			// field throws KeyNotFoundException.
			foreach (Dictionary<string, string> row in DataTable.Load("Ability"))
			{
				iAbility data = new iAbility();
				data.ID = DataTable.ToInt(row, "ID");
				data.UseSealNumBase = DataTable.ToInt(row, "UseSealNumBase");
				data.UseSealNumUpgrade = DataTable.ToInt(row, "UseSealNumUpgrade");
				data.BasePoint = DataTable.ToInt(row, "BasePoint");
				data.UpdradePoint = DataTable.ToInt(row, "UpdradePoint");
				data.MaxPoint = DataTable.ToInt(row, "MaxPoint");
				data.GoldType = DataTable.ToInt(row, "GoldType");
				data.NameCode = row["NameCode"];
				data.DescCode = row["DescCode"];
				data.IconName = row["IconName"];
				m_arrAbility.Add(data);
			}
		}
	}
}
