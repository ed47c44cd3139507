/*
 * Reads the Skill table once, on first use of Instance, into a list in file order, and turns each
 * row's colour text into a Unity Color.
 */
using System.Collections.Generic;
using UnityEngine;

namespace StaticData
{
	/// <summary>
	/// One skill row per colleague, in ID order, so a colleague's skill is GetArrSkill[ID-1].
	/// </summary>
	public class SkillData
	{
		private static SkillData m_instance = null;
		private List<iSkill> m_arrSkill = new List<iSkill>();

		public static SkillData Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new SkillData();
				}
				return m_instance;
			}
		}

		public List<iSkill> GetArrSkill
		{
			get { return m_arrSkill; }
		}

		private SkillData()
		{
			foreach (Dictionary<string, string> row in DataTable.Load("Skill"))
			{
				iSkill data = new iSkill();
				data.ID = DataTable.ToInt(row, "ID");
				data.BuffType = DataTable.ToInt(row, "BuffType");
				data.NormalPoint = DataTable.ToInt(row, "NormalPoint");
				data.UpgradePoint = DataTable.ToInt(row, "UpgradePoint");
				data.MaxLv = DataTable.ToInt(row, "MaxLv");
				data.CoolTime = DataTable.ToInt(row, "CoolTime");
				data.CoolTimeUp = DataTable.ToInt(row, "CoolTimeUp");
				data.KeepTime = DataTable.ToInt(row, "KeepTime");
				data.KeepTimeUp = DataTable.ToInt(row, "KeepTimeUp");
				data.NameCode = row["NameCode"];
				data.IconName = row["IconName"];
				data.DescCode = row["DescCode"];
				// BlendColor is "[r, g, b]" in 0-255.
				int[] rgb = DataTable.ToIntArray(row, "BlendColor");
				// Each channel is divided by 255f so it falls in 0-1: "[255, 128, 0]" gives (1,
				// about 0.502, 0), and the three-argument constructor leaves alpha at 1. A list
				// with fewer than three entries throws IndexOutOfRangeException.
				data.BlendColor = new Color(rgb[0] / 255f, rgb[1] / 255f, rgb[2] / 255f);
				m_arrSkill.Add(data);
			}
		}
	}
}
