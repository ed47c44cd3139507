/*
 * Reads the Shop table once, on first use of Instance, into a list in file order. The index
 * convention holds only if the rows are listed by ID starting at 0.
 */
using System.Collections.Generic;

namespace StaticData
{
	/// <summary>
	/// Shop rows in ID order from 0; the row index is the ID UIPanelContentShop switches on.
	/// </summary>
	public class ShopData
	{
		private static ShopData m_instance = null;
		private List<iShop> m_arrShop = new List<iShop>();

		public static ShopData Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new ShopData();
				}
				return m_instance;
			}
		}

		public List<iShop> GetArrShop
		{
			get { return m_arrShop; }
		}

		private ShopData()
		{
			foreach (Dictionary<string, string> row in DataTable.Load("Shop"))
			{
				iShop data = new iShop();
				data.initialize();
				data.ID = DataTable.ToInt(row, "ID");
				// The prices are stored through .Int on wrapper values. initialize runs before
				// them, so the numbers from the table are the last values written.
				data.UseStoneNum.Int = DataTable.ToInt(row, "UseStoneNum");
				data.UseSealNum.Int = DataTable.ToInt(row, "UseSealNum");
				data.SuperRebirthTicket.Int = DataTable.ToInt(row, "SuperRebirthTicket");
				data.NameCode = row["NameCode"];
				data.DescCode = row["DescCode"];
				data.IconName = row["IconName"];
				m_arrShop.Add(data);
			}
		}
	}
}
