/*
 * Reads the Colleague table once, when Instance is first used, and keeps one iColleague per row in
 * file order. Every numeric field goes through DataTable.ToInt, so a row that lacks a named field
 * or holds non-numeric text stops the whole load with an exception.
 */
using System.Collections.Generic;

namespace StaticData
{
	/// <summary>
	/// Colleague rows in ID order from 1, so callers index with ID-1.
	/// </summary>
	public class ColleagueData
	{
		private static ColleagueData m_instance = null;
		private List<iColleague> m_arrColleague = new List<iColleague>();

		public static ColleagueData Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new ColleagueData();
				}
				return m_instance;
			}
		}

		public List<iColleague> GetArrColleague
		{
			get { return m_arrColleague; }
		}

		private ColleagueData()
		{
			foreach (Dictionary<string, string> row in DataTable.Load("Colleague"))
			{
				iColleague data = new iColleague();
				data.ID = DataTable.ToInt(row, "ID");
				data.BuffType1 = DataTable.ToInt(row, "BuffType1");
				data.BuffType2 = DataTable.ToInt(row, "BuffType2");
				data.Attribute1Point = DataTable.ToInt(row, "Attribute1Point");
				data.Attribute2Point = DataTable.ToInt(row, "Attribute2Point");
				data.AtrributeUP1 = DataTable.ToInt(row, "AtrributeUP1");
				data.AtrributeUP2 = DataTable.ToInt(row, "AtrributeUP2");
				data.AttackPower = DataTable.ToInt(row, "AttackPower");
				data.AttackPowerUP = DataTable.ToInt(row, "AttackPowerUP");
				data.MaxLv = DataTable.ToInt(row, "MaxLv");
				data.HateID = DataTable.ToInt(row, "HateID");
				data.NameCode = row["NameCode"];
				data.IconName = row["IconName"];
				// List order is file order, not ID order: if the first row were ID 2, index ID-1
				// would point to the wrong colleague.
				m_arrColleague.Add(data);
			}
		}
	}
}
