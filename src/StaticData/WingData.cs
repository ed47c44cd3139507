using System.Collections.Generic;

namespace StaticData
{
	/// <summary>
	/// Wing rows in ID order from 1; Define._useWing holds the equipped wing's ID, 0 for none.
	/// </summary>
	public class WingData
	{
		private static WingData m_instance = null;
		private List<iWing> m_arrWings = new List<iWing>();

		public static WingData Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new WingData();
				}
				return m_instance;
			}
		}

		public List<iWing> GetArrWings
		{
			get { return m_arrWings; }
		}

		private WingData()
		{
			foreach (Dictionary<string, string> row in DataTable.Load("Wing"))
			{
				iWing data = new iWing();
				data.ID = DataTable.ToInt(row, "ID");
				data.CostType = DataTable.ToInt(row, "CostType");
				data.Cost.Int = DataTable.ToInt(row, "Cost");
				data.NameCode = row["NameCode"];
				data.Icon = row["Icon"];
				// BuffType and BuffPoint are "[a, b, c, d, e]", five slots read by the same index.
				data.BuffType = DataTable.ToIntArray(row, "BuffType");
				data.BuffPoint.SetAt(DataTable.ToIntArray(row, "BuffPoint"));
				m_arrWings.Add(data);
			}
		}

		/// <summary>
		/// The equipped wing's points for one buff type, summed over its slots; 0 with no wing.
		/// </summary>
		public int GetBuffPoint(GameDefine.eBuffType type)
		{
			int point = 0;
			int idnr = GameDefine.Define._useWing.Int;
			if (idnr > 0 && idnr <= m_arrWings.Count)
			{
				iWing data = m_arrWings[idnr - 1];
				for (int i = 0; i < data.BuffType.Length; i++)
				{
					if (data.BuffType[i] == (int)type)
					{
						point += data.BuffPoint.At(i);
					}
				}
			}
			return point;
		}
	}
}
