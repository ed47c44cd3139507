using System.Collections.Generic;

namespace StaticData
{
	/// <summary>
	/// Drop tables by grade: 0 a normal stage, 1 every 10th stage, 2 every 100th. One row per
	/// grade, its Grade field giving the index.
	/// </summary>
	public class DropData
	{
		private static DropData m_instance = null;

		public int[] minCount = new int[3];
		public int[] maxCount = new int[3];
		public int[] perCoin = new int[3];
		public int[] perAccessory = new int[3];
		public int[] perSeal = new int[3];
		public int[] perStone = new int[3];
		public int[] maxSoul = new int[3];
		/// <summary>
		/// Per grade, the weights of soul types 1 to 7.
		/// </summary>
		private int[][] m_soulRate = new int[3][];

		public static DropData Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new DropData();
				}
				return m_instance;
			}
		}

		private DropData()
		{
			foreach (Dictionary<string, string> row in DataTable.Load("Drop"))
			{
				int grade = DataTable.ToInt(row, "Grade");
				minCount[grade] = DataTable.ToInt(row, "MinCount");
				maxCount[grade] = DataTable.ToInt(row, "MaxCount");
				perCoin[grade] = DataTable.ToInt(row, "PerCoin");
				perAccessory[grade] = DataTable.ToInt(row, "PerAccessory");
				perSeal[grade] = DataTable.ToInt(row, "PerSeal");
				perStone[grade] = DataTable.ToInt(row, "PerStone");
				maxSoul[grade] = DataTable.ToInt(row, "MaxSoul");
				m_soulRate[grade] = DataTable.ToIntArray(row, "SoulRate");
			}
		}

		/// <summary>
		/// A soul type from 1 to 7, drawn by the grade's weights.
		/// </summary>
		public int RandomEvolutionSoulType(int grade)
		{
			int[] rate = m_soulRate[grade];
			int total = 0;
			for (int i = 0; i < rate.Length; i++)
			{
				total += rate[i];
			}

			int r = UnityEngine.Random.Range(0, total);
			for (int i = 0; i < rate.Length; i++)
			{
				if (r < rate[i])
				{
					return i + 1;
				}
				r -= rate[i];
			}
			return rate.Length;
		}
	}
}
