/*
 * Reads the Quest table once, on first use of Instance, into a dictionary from quest ID to iQuest.
 * A repeated ID makes Add throw.
 */
using System.Collections.Generic;

namespace StaticData
{
	/// <summary>
	/// Quest rows keyed by quest ID; IDs 1-5 are the main chain, the rest side quests.
	/// </summary>
	public class QuestData
	{
		private static QuestData m_instance = null;
		private Dictionary<int, iQuest> m_arrQuest = new Dictionary<int, iQuest>();

		public static QuestData Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new QuestData();
				}
				return m_instance;
			}
		}

		public Dictionary<int, iQuest> GetArrQuest
		{
			get { return m_arrQuest; }
		}

		private QuestData()
		{
			foreach (Dictionary<string, string> row in DataTable.Load("Quest"))
			{
				iQuest data = new iQuest();
				// initialize is called before any field is filled, so every value read from the
				// row below is written after it.
				data.initialize();
				data.ID = DataTable.ToInt(row, "ID");
				data.MainType = DataTable.ToInt(row, "MainType");
				data.SubType = DataTable.ToInt(row, "SubType");
				data.TypeNum = DataTable.ToInt(row, "TypeNum");
				data.RewardType = DataTable.ToInt(row, "RewardType");
				data.RewardNum.Int = DataTable.ToInt(row, "RewardNum");
				data.Name = row["Name"];
				data.Desc = row["Desc"];
				data.OrderCode = row["OrderCode"];
				data.CompleteDesc = row["CompleteDesc"];
				data.IconName = row["IconName"];
				// Any value above 0 counts as main: for example, 1 gives true and 0 gives false.
				data.IsMainQuest = DataTable.ToInt(row, "IsMainQuest") > 0;
				data.AppearanceType = DataTable.ToInt(row, "AppearanceType");
				m_arrQuest.Add(data.ID, data);
			}
		}
	}
}
