using System.Collections.Generic;

namespace StaticData
{
	/// <summary>
	/// Enemy rows keyed by enemy ID. Type 0 is a normal enemy, 1 the boss of every 10th stage and
	/// 2 the big boss of every 100th, 3 a ranking battle mob (Rm00-Rm05; 62 is its boss, GEnemy
	/// counts 15 points for it); AppearanceType0 99 marks the day quest's enemy and 100000 the lucky one.
	/// </summary>
	public class EnemyData
	{
		private static EnemyData m_instance = null;
		private Dictionary<int, iEnemy> m_arrEnemy = new Dictionary<int, iEnemy>();

		public static EnemyData Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new EnemyData();
				}
				return m_instance;
			}
		}

		public Dictionary<int, iEnemy> GetArrEnemy
		{
			get { return m_arrEnemy; }
		}

		private EnemyData()
		{
			foreach (Dictionary<string, string> row in DataTable.Load("Enemy"))
			{
				iEnemy data = new iEnemy();
				data.ID = DataTable.ToInt(row, "ID");
				data.attPoint = DataTable.ToInt(row, "attPoint");
				data.HPPoint = DataTable.ToInt(row, "HPPoint");
				data.DropItemID = DataTable.ToInt(row, "DropItemID");
				data.AppearanceType0 = DataTable.ToInt(row, "AppearanceType0");
				data.Type = DataTable.ToInt(row, "Type");
				data.NameCode = row["NameCode"];
				data.PrefabsName = row["PrefabsName"];
				data.AssetID = row["AssetID"];
				m_arrEnemy.Add(data.ID, data);
			}
		}
	}
}
