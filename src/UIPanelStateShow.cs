/*
 * Fills a read-only sheet of the player's current combat stats from GPlayer and closes on Exit or
 * the back key.
 */
using UnityEngine;

public class UIPanelStateShow : UIPanelBasic
{
	[SerializeField] private GameObject m_btnExit;
	[SerializeField] private UILabel m_strName;
	[SerializeField] private UILabel m_strAttPoint;
	[SerializeField] private UILabel m_strHPPoint;
	[SerializeField] private UILabel m_strAttSpeed;
	[SerializeField] private UILabel m_strCriPercent;
	[SerializeField] private UILabel m_strCriDamage;
	[SerializeField] private UILabel m_strAutoHPRegen;
	[SerializeField] private UILabel m_strAVoidPercent;

	private void Awake()
	{
		GameDefine.Define.Instance.AddClickEventListener(m_btnExit, onClickExit);
	}

	// Use this for initialization
	void Start()
	{
	}

	void Update()
	{
		UpdateBackSpaceKey();
	}

	public void Show()
	{
		GPlayer player = GPlayer.Instance;
		// At ability level 0 the name is the plain title. Above that, the name entry is formatted
		// with level+1, so level 2 passes 3.
		m_strName.text = GameDefine.Define._abilityLv.At(0) == 0 ? Localization.Get("Title") : Localization.Get("PlayerName", GameDefine.Define._abilityLv.At(0)+1);
		// Scaled by 100 and rounded for a percent label, so 1.5 becomes 150%.
		int criDamage = Mathf.RoundToInt(player.GetLastCriticalDamagePoint()*100f);
		// Attack speed is truncated toward zero, while critical chance keeps two decimals.
		int attSpeed = (int)player.GetLastAttackSpeed(true);
		m_strAttPoint.text = Localization.Get("AttackPower")	+ ": " + player.GetLastAttackPoint(false);
		m_strHPPoint.text = Localization.Get("HealthPoint")		+ ": " + player.GetLastHealthPoint();
		m_strAttSpeed.text = Localization.Get("AttackSpeed") + ": " + attSpeed.ToString() + "%";
		m_strCriPercent.text = Localization.Get("CriticalPoint")	+ ": " + player.GetLastCriticalPoint().ToString("F2") + "%";
		m_strCriDamage.text = Localization.Get("CriticalPower")	+ ": " + criDamage.ToString() + "%";
    	m_strAutoHPRegen.text = Localization.Get("AutoRegen") + ": " + player.GetLastHealthRestorePoint();
		m_strAVoidPercent.text = Localization.Get("AvoidPoint")	+ ": " + player.GetLastAvoidPoint() + "%";
	}

	private void onClickExit(GameObject go)
	{
		OnOut();
	}
}
