using System.Collections.Generic;

namespace StaticData
{
	/// <summary>
	/// Evolution rows indexed by evolution level from 0; row n+1 holds what level n needs to
	/// evolve (its soul types and counts and its cost).
	/// </summary>
	public class EvolutionData
	{
		private static EvolutionData m_instance = null;
		private List<iEvolution> m_arrEvolution = new List<iEvolution>();

		public static EvolutionData Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new EvolutionData();
				}
				return m_instance;
			}
		}

		public List<iEvolution> GetArrEvolution
		{
			get { return m_arrEvolution; }
		}

		private EvolutionData()
		{
			foreach (Dictionary<string, string> row in DataTable.Load("Evolution"))
			{
				iEvolution data = new iEvolution();
				data.ID = DataTable.ToInt(row, "ID");
				data.Soul1Type = DataTable.ToInt(row, "Soul1Type");
				data.Soul2Type = DataTable.ToInt(row, "Soul2Type");
				data.Soul3Type = DataTable.ToInt(row, "Soul3Type");
				data.Soul1Cost = DataTable.ToInt(row, "Soul1Cost");
				data.Soul2Cost = DataTable.ToInt(row, "Soul2Cost");
				data.Soul3Cost = DataTable.ToInt(row, "Soul3Cost");
				data.Cost.Long = System.Convert.ToInt64(row["Cost"]);
				data.AttackPoint.Int = DataTable.ToInt(row, "AttackPoint");
				data.AttackSpeed.Int = DataTable.ToInt(row, "AttackSpeed");
				data.CriticalPoint.Int = DataTable.ToInt(row, "CriticalPoint");
				data.CriticalDamage.Int = DataTable.ToInt(row, "CriticalDamage");
				data.NameCode = row["NameCode"];
				data.IconName = row["IconName"];
				m_arrEvolution.Add(data);
			}
		}

		/// <summary>
		/// Hands out the row for the level after the current one; false at the last level.
		/// </summary>
		public bool NextEvolution(ref iEvolution next)
		{
			int idnr = GameDefine.Define._evolutionLv.Int + 1;
			if (idnr >= m_arrEvolution.Count)
			{
				return false;
			}
			next = m_arrEvolution[idnr];
			return true;
		}
	}
}
