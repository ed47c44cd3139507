/*
 * Holds one skill's static values and builds its icon and its level-dependent description text.
 */
using UnityEngine;

namespace StaticData
{
	public struct iSkill
	{
		public int		ID;
		public int		BuffType;
		public int		NormalPoint;
		public int		UpgradePoint;
		public int		MaxLv;
		public int      CoolTime;
		public int      CoolTimeUp;         // per lv
		public int      KeepTime;
		public int      KeepTimeUp;
		public string   NameCode;           // localization
		public string   IconName;
		public string	DescCode;
		public Color    BlendColor;
		
		public Texture GetIcon()
		{
			return Resources.Load("Texture/Skill/" + IconName) as Texture;
		}

		public string GetDesc(int lv)
		{
			// Level is clamped to 1..5 and turned into an upgrade count of 0..4, so lv 3 adds two
			// upgrade steps and lv 0 or below adds none.
			if (lv >= 5) lv = 5;
			lv--; if (lv < 0) lv = 0;

			string strDesc = string.Empty;
			switch ((GameDefine.eBuffType)BuffType)
			{
				case GameDefine.eBuffType.Heal:
				case GameDefine.eBuffType.Meteo:
				case GameDefine.eBuffType.RobCoin:
					var np = NormalPoint;
					if( lv > 0 && UpgradePoint > 0)
						np = NormalPoint + (UpgradePoint * lv);
					strDesc = Localization.Get(DescCode, np);
					break;
				case GameDefine.eBuffType.EnemySwoon:
				case GameDefine.eBuffType.StormSword:
					var kt = KeepTime;
					if( lv > 0 && KeepTimeUp > 0)
						kt = KeepTime + (KeepTimeUp * lv);
					// Milliseconds become seconds by integer division: with KeepTime 2000,
					// KeepTimeUp 500 and lv 3, kt is 3000 and the text gets 3.
					strDesc = Localization.Get(DescCode, kt/1000);
					break;
				default:
					var ktime = KeepTime;
					if( lv > 0 && KeepTimeUp > 0)
						ktime = KeepTime + (KeepTimeUp * lv);
					var point = NormalPoint;
					if( lv > 0 && UpgradePoint > 0)
						point = NormalPoint + (UpgradePoint * lv);
					// Other buff types pass the scaled time first and the scaled point second to
					// the format.
					strDesc = Localization.Get(DescCode, ktime/1000, point);
					break;
			}
			return strDesc;
		}
}
};
