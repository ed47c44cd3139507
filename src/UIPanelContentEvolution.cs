using UnityEngine;
using GameDefine;
using StaticData;

/// <summary>
/// One of the four rows placed in the evolution list: the attack, health and attack-skill levels
/// bought with gold, and the evolution paid with souls and gold.
/// </summary>
public class UIPanelContentEvolution : MonoBehaviour
{
	public enum eType
	{
		Attack = 0,
		Health,
		AttackSkill,
		Evolution,
	}

	[SerializeField] private eType m_type;
	[SerializeField] private UILabel m_strLevel;
	[SerializeField] private UILabel m_strPoint;
	[SerializeField] private UILabel m_strCost;
	[SerializeField] private GameObject m_btnUpgrade;

	// -1 until the button state is first set.
	private int m_isEnable = -1;

	void Awake()
	{
		Define.Instance.AddClickEventListener(m_btnUpgrade, onClickUpgrade);
	}

	// The button follows the gold and souls, which every pickup changes.
	void Update()
	{
		int enable = isEnableUpgrade() ? 1 : 0;
		if (m_isEnable != enable)
		{
			m_isEnable = enable;
			Define.Instance.SetButtonEnable(m_btnUpgrade, enable == 1);
		}
	}

	public void initialize()
	{
		m_isEnable = -1;
		if (m_type == eType.Evolution)
		{
			m_strLevel.text = Localization.Get("Evolution") + " " + Define._evolutionLv.Int;
			if (!isLastEvolution())
			{
				iEvolution next = EvolutionData.Instance.GetArrEvolution[Define._evolutionLv.Int + 1];
				m_strPoint.text = Localization.Get(next.NameCode);
				m_strCost.text = next.GetRebirthCost().ToString("#,##0");
			}
			else
			{
				m_strCost.text = "MAX";
			}
			return;
		}

		int lv = GetLevel();
		m_strLevel.text = "Lv " + lv;
		m_strPoint.text = string.Format("{0} (+{1})", GetPoint(lv), GetPoint(lv + 1) - GetPoint(lv));
		m_strCost.text = (lv >= Define.MAX_UPGRADELV) ? "MAX" : GetLvUpCost(lv).ToString("#,##0");
	}

	int GetLevel()
	{
		switch (m_type)
		{
			case eType.Attack: return Define._attackLv.Int;
			case eType.Health: return Define._healthLv.Int;
			default: return Define._attSklLv.Int;
		}
	}

	long GetPoint(int lv)
	{
		switch (m_type)
		{
			case eType.Attack: return GameRuns.Instance.GetAttackPowerFromLv(lv);
			case eType.Health: return GameRuns.Instance.GetHealthPointFromLv(lv);
			default: return GameRuns.Instance.GetActionSkillPowerFromLv(lv);
		}
	}

	/// <summary>
	/// The gold to go from lv to lv + 1 is that of four coins of floor lv + 1
	/// (GameRuns.GetCoinValue), so it keeps pace with the gold the floors give.
	/// </summary>
	static long GetLvUpCost(int lv)
	{
		return 4L * GameRuns.Instance.GetCoinValue(lv);
	}

	bool isLastEvolution()
	{
		return Define._evolutionLv.Int + 1 >= EvolutionData.Instance.GetArrEvolution.Count;
	}

	/// <summary>
	/// An evolution needs every soul count of the next level (an unused slot costs 0) and its gold.
	/// </summary>
	bool isEnableUpgrade()
	{
		if (m_type != eType.Evolution)
		{
			return GetLevel() < Define.MAX_UPGRADELV && Define._coin.Long >= GetLvUpCost(GetLevel());
		}
		if (isLastEvolution())
		{
			return false;
		}

		iEvolution next = EvolutionData.Instance.GetArrEvolution[Define._evolutionLv.Int + 1];
		return Define._seoulCount.At(0) >= next.Soul1Cost
			&& Define._seoulCount.At(1) >= next.Soul2Cost
			&& Define._seoulCount.At(2) >= next.Soul3Cost
			&& Define._coin.Long >= next.GetRebirthCost();
	}

	void onClickUpgrade(GameObject go)
	{
		// Checked again, since the button is refreshed only on the next frame.
		if (!isEnableUpgrade())
		{
			return;
		}

		if (m_type == eType.Evolution)
		{
			Evolve();
			return;
		}

		Define._coin.Long -= GetLvUpCost(GetLevel());
		GPlayer player = GPlayer.Instance;
		switch (m_type)
		{
			case eType.Attack:
				Define._attackLv.Int += 1;
				player.attPoint = player.GetLastAttackPoint(false);
				break;
			case eType.Health:
				Define._healthLv.Int += 1;
				player.UpdateMaxHealthPoint();
				break;
			case eType.AttackSkill:
				Define._attSklLv.Int += 1;
				break;
		}

		GameRuns.Instance.play_wave("button_upgrade", false);
		initialize();
		UIPanelMain._isNeedLabelUpdate = true;
		Define.Instance.save_information(eSaveType.LvUp);
	}

	/// <summary>
	/// The souls are spent with the gold, so the next level's souls are collected from zero, as
	/// after a rebirth. The hero changes skin, and the photo panel offers its one-time reward.
	/// </summary>
	void Evolve()
	{
		iEvolution next = EvolutionData.Instance.GetArrEvolution[Define._evolutionLv.Int + 1];
		Define._coin.Long -= next.GetRebirthCost();
		Define._evolutionLv.Int += 1;
		Define._seoulCount.SetAt(0, 0);
		Define._seoulCount.SetAt(1, 0);
		Define._seoulCount.SetAt(2, 0);

		GameRuns.Instance.play_wave("inherit", false);
		GPlayer.Instance.ChangeAnimation();
		GameRuns.Instance.m_panelMain.EnableSoulGage();
		UIPanelForeground.Instance.obNoticEvolution.SetActive(false);

		initialize();
		UIPanelMain._isNeedLabelUpdate = true;
		Define.Instance.save_information();

		UIPanelPhotograph panel = GameRuns.Instance.GetPanel<UIPanelPhotograph>("PanelPhotograph", true);
		panel.Show(UIPanelPhotograph.eType.Evolution, Define._evolutionLv.Int);
	}
}
