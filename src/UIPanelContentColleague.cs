/*
 * Drives the colleague screen, where the player summons, upgrades, hires, dismisses and transcends
 * allies, and buys extra team slots. One instance serves as the header: initializeHead fills the
 * team slots and the summon cost. Other instances show one colleague: initialize(data) fills in
 * its portrait, stats and upgrade cost. Every purchase spends the shared seal or stone counters in
 * GameDefine.Define, writes the new level or slot state back there and saves. Update polls those
 * counters every 0.05 seconds so the buttons follow balance changes made anywhere else.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDefine;
using LitJson;

public class UIPanelContentColleague : MonoBehaviour
{
	[SerializeField] GameObject m_btnSummon;
	[SerializeField] GameObject m_btnUpgrade;
	[SerializeField] GameObject m_btnOutMember;
	[SerializeField] GameObject m_btnGetMember;
	[SerializeField] GameObject m_btnState;
	[SerializeField] GameObject m_btnTranscendent;
	
	[SerializeField] UILabel m_strSummonCost;
	[SerializeField] UILabel m_strUpgradeCost;
	
	[SerializeField] UITexture m_texPortrait;		// 초상화 아이콘
	[SerializeField] UILabel m_strName;				// 아군 명칭
	[SerializeField] UILabel m_strDesc1;
	[SerializeField] UILabel m_strDesc2;
	[SerializeField] GameObject[] m_btnSlot;
	[SerializeField] GameObject[] m_obSlotCost;
	[SerializeField] UISprite[] m_sprSlotCost;
	
	[SerializeField] UITexture[] m_texTeam;		// 아군 Team 아이콘
	[SerializeField] UILabel[] m_strTeamCost;		// 아군 Team size Cost
	
	/// <summary>
	/// Holds whatever the last initialize(data) call stored, and stays null on a header instance
	/// that only ever ran initializeHead.
	/// </summary>
	public StaticData.iColleague GetData
	{
		get
		{
			return m_data;
		}
	}
	
	private StaticData.iColleague	m_data;
	/// <summary>
	/// Stone price per team slot index, refilled by initArray on every initialize.
	/// </summary>
	private AntiHackIntArray	m_slotcost = new AntiHackIntArray(4);
	/// <summary>
	/// Seal price to raise a level, indexed by current level minus one. Level 1 costs 100 and level
	/// 3 costs 400, so ten entries cover levels 1 to 10.
	/// </summary>
	private AntiHackIntArray	m_upgradecost = new AntiHackIntArray(10);
	/// <summary>
	/// Number of owned colleagues, cached by ResetSummonCost. The summon price and the MAX check
	/// read it.
	/// </summary>
	private int m_armycount;
	/// <summary>
	/// Slot chosen in onClickSlot and read later by onBuySlotConfirm, once the message box is
	/// confirmed.
	/// </summary>
	private int m_buyslotIndex;
	
	[SerializeField] GameObject m_obIcon;
	[SerializeField] UILabel m_strUpgradeName;
	
	/// <summary>
	/// ResetSummonCost stores the summon price here and initialize stores the upgrade price, so its
	/// meaning depends on which init path the instance used.
	/// </summary>
	int m_cost;
	
	/// <summary>
	/// These two cache the last balances seen, so the buttons are only refreshed when the seal or
	/// stone count changes.
	/// </summary>
	int m_lastSealNum;
	int m_lastStoneNum;
	float m_timer;
	
	void Awake()
	{
		GameDefine.Define.Instance.AddClickEventListener(m_btnSummon, onClickSummon);
		GameDefine.Define.Instance.AddClickEventListener(m_btnUpgrade, onClickUpgrade);
		GameDefine.Define.Instance.AddClickEventListener(m_btnOutMember, onClickOutMember);
		GameDefine.Define.Instance.AddClickEventListener(m_btnGetMember, onClickGetMember);
		GameDefine.Define.Instance.AddClickEventListener(m_btnState, onClickShowState);
		GameDefine.Define.Instance.AddClickEventListener(m_btnTranscendent, onClickTranscendent);
		
		// Every slot button shares one handler, which finds the slot index by comparing the
		// clicked object.
		for( int i = 0; i < m_btnSlot.Length; ++i ) GameDefine.Define.Instance.AddClickEventListener(m_btnSlot[i], onClickSlot);
	}
	
	void OnEnable()
	{
		// Setting these to -1 makes the next UpdateUpgradeButton refresh the buttons even if the
		// balances did not change while the panel was hidden.
		m_lastSealNum = -1;
		m_lastStoneNum = -1;
		
		if( UIPanelForeground.Instance.obNoticColleague.activeSelf ) UIPanelForeground.Instance.obNoticColleague.SetActive(false);
	}
	
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Time builds up across frames, and the button check runs at most once per 0.05 seconds.
		m_timer += Time.deltaTime;
		if( m_timer >= 0.05f )
		{
			m_timer = 0.0f;
			UpdateUpgradeButton();
		}
	}
	
	void UpdateUpgradeButton()
	{
		if( m_lastSealNum != GameDefine.Define._sealCount.Int )
		{
			m_lastSealNum = GameDefine.Define._sealCount.Int;
			if( m_btnSummon != null )
			{
				// Summoning needs enough seals and at least one colleague not yet owned. When
				// every colleague is owned, the button stays disabled.
				GameDefine.Define.Instance.UpdateButtonEnable(m_btnSummon, GameDefine.Define._sealCount.Int >= m_cost && m_armycount < StaticData.ColleagueData.Instance.GetArrColleague.Count );
			}
			else
			if( m_btnUpgrade != null && m_btnUpgrade.activeSelf )
			{
				GameDefine.Define.Instance.SetButtonEnable(m_btnUpgrade, GameDefine.Define._sealCount.Int >= m_cost);
			}
		}
		
		if( m_lastStoneNum != GameDefine.Define._stoneCount.Int )
		{
			m_lastStoneNum = GameDefine.Define._stoneCount.Int;
			if( m_btnTranscendent != null && m_btnTranscendent.activeSelf )
			{
				// Transcendence costs a flat 300 stones, the same threshold that initialize uses.
				GameDefine.Define.Instance.SetButtonEnable(m_btnTranscendent, m_lastStoneNum >= 300);
			}
		}
	}
	
	/// <summary>
	/// Linear price. With three colleagues owned the next summon costs 300 seals, and the first one
	/// is free.
	/// </summary>
	private int GetSummonCost()
	{
		return m_armycount * 100;
	}
	
	public void SetTeamIcon(int i, Texture tex)
	{
		m_texTeam[i].gameObject.SetActive(tex != null );
		m_texTeam[i].mainTexture = tex;
	}
	
	private void initArray()
	{
		// Slots 0 and 1 cost nothing. Only slots 2 and 3 show a price label.
		int [] slotCost = { 0, 0, 200, 500 };
		int [] upgradeCost = { 100, 200, 400, 600, 800, 1000, 1200, 1400, 1600, 1800 };
		
		m_slotcost.SetAt(slotCost);
		m_upgradecost.SetAt(upgradeCost);
	}
	
	private void ResetSummonCost()
	{
		m_armycount = GetCrewCount();
		m_cost = GetSummonCost();
		// Once every colleague in the static table is owned, the label shows MAX and no price.
		if( m_armycount < StaticData.ColleagueData.Instance.GetArrColleague.Count ) m_strSummonCost.text = "x" + m_cost;
		else m_strSummonCost.text = "MAX";
	}
	
	public void initializeHead()
	{
		initArray();
		// A non-zero purchase marker means the slot is owned: its button is shown with a plain
		// background and no price.
		for( int i = 0; i < GameDefine.Define._armyslotbuy.GetSize(); ++i )
		{
			m_btnSlot[i].SetActive( GameDefine.Define._armyslotbuy.At(i) > 0 );
			if( m_btnSlot[i].activeSelf )
			{
				m_sprSlotCost[i].spriteName = "black";
				m_obSlotCost[i].SetActive(false);
			}
		}
		// Slots unlock in order. Slot 3 is offered for sale only after slot 2 is bought.
		if( GameDefine.Define._armyslotbuy.At(2) == 0 )
		{
			m_btnSlot[2].SetActive(true);
			m_sprSlotCost[2].spriteName = "play_button_normal03";
			m_obSlotCost[2].SetActive(true);
		}
		else
		if( GameDefine.Define._armyslotbuy.At(3) == 0 )
		{
			m_btnSlot[3].SetActive(true);
			m_sprSlotCost[3].spriteName = "play_button_normal03";
			m_obSlotCost[3].SetActive(true);
		}
		
		m_strTeamCost[2].text = "x" + m_slotcost.At(2);
		m_strTeamCost[3].text = "x" + m_slotcost.At(3);
		
		ResetSummonCost();
		
		for( int i = 0; i < GameDefine.Define._armyslotidnr.GetSize(); ++i )
		{
			int idnr = GameDefine.Define._armyslotidnr.At(i);
			m_texTeam[i].gameObject.SetActive(idnr > 0);
			if( idnr > 0 )
			{
				// A colleague above level 5 gets the alternate icon set. The file index is the ID
				// minus one in two digits, so ID 3 loads index 02 from Resources.
				string image = ( GameDefine.Define._armyLv.At(idnr-1) > 5 ? "play_armyx_icon" : "play_army_icon") + ((idnr - 1).ToString("D2"));
				SetTeamIcon(i, Resources.Load(string.Format("Texture/Army/{0}", image)) as Texture);
			}
		}
		
		// Sets the first state directly, because Update only refreshes once the seal count differs
		// from its cached value.
		GameDefine.Define.Instance.SetButtonEnable(m_btnSummon, GameDefine.Define._sealCount.Int >= m_cost);
	}
	
	/// <summary>
	/// Rebuilds the view from the stored data, so initialize(data) must have run before.
	/// </summary>
	public void initialize()
	{
		initialize(m_data);
	}
	
	public void initialize(StaticData.iColleague data)
	{
		initArray();
		m_data = data;
		
		// Levels are stored per colleague at index ID-1, and 0 means not owned. The bonus level
		// from GPlayer only affects the text and the stats, not the costs.
		int baseLv = GameDefine.Define._armyLv.At(data.ID-1);
		int addLv = GPlayer.Instance.GetLastColleagueLvAdd();
		
		m_texPortrait.mainTexture = m_data.GetIcon(baseLv > GameDefine.Define.MAX_ARMYLV);
		// A base level of 4 with a bonus of 2 shows as "-Name- Lv4(+2)".
		if( addLv > 0 ) m_strName.text = string.Format("-{0}- Lv{1}(+{2})", Localization.Get(m_data.NameCode), baseLv, addLv);
		else m_strName.text = string.Format("-{0}- Lv{1}", Localization.Get(m_data.NameCode), baseLv);
		m_strName.color = (baseLv > GameDefine.Define.MAX_ARMYLV ? Color.green : Color.white);
		m_strDesc1.text = GetDesc1(m_data, baseLv + addLv);
		m_strDesc2.text = GetDesc2(m_data, baseLv + addLv);
		
		// Only the first four team slots are checked. The hire button appears when this colleague
		// is in none of them, and the dismiss button takes its place otherwise.
		int [] teamIdnr = GameDefine.Define._armyslotidnr.ToIntArray();
		
		m_btnGetMember.SetActive(teamIdnr[0] != m_data.ID
								&& teamIdnr[1] != m_data.ID
								&& teamIdnr[2] != m_data.ID
								&& teamIdnr[3] != m_data.ID);
		m_btnOutMember.SetActive(!m_btnGetMember.activeSelf);
		
		// Transcend replaces upgrade only at exactly MAX_ARMYLV. Above it, the upgrade button
		// comes back.
		m_btnTranscendent.SetActive(baseLv == GameDefine.Define.MAX_ARMYLV);
		m_btnUpgrade.SetActive(!m_btnTranscendent.activeSelf);
		
		if( m_btnTranscendent.activeSelf ) GameDefine.Define.Instance.SetButtonEnable(m_btnTranscendent, GameDefine.Define._stoneCount.Int >= 300);
		
		// This is the price to reach the next level, and UpdateUpgradeButton compares it with the
		// seal count.
		m_cost = m_upgradecost.At(baseLv-1);
		m_strUpgradeCost.text = "x" + m_upgradecost.At(baseLv-1);
		m_strUpgradeName.text = Localization.Get("Reinforce");
		
		// At MaxLv the price and icon are hidden and the label turns into MAX. The moved position
		// and larger font are not undone by a later initialize on the same instance.
		if(baseLv > 0 &&  baseLv >= m_data.MaxLv )
		{
			// Hide
			m_strUpgradeCost.gameObject.SetActive(false);
			m_obIcon.SetActive(false);
			m_strUpgradeName.text = "MAX";
			m_strUpgradeName.transform.localPosition = new Vector3(0, -8.0f, 0);
			m_strUpgradeName.fontSize = 45;
		}
	}
	
	/// <summary>
	/// Appends one localized buff line to the buffer. Point types show a plain number and percent
	/// types add "%". A buff type with no case adds nothing.
	/// </summary>
	static void GetDescText(ref string strBuf, GameDefine.eBuffType type, int point)
	{
		switch (type) {
		case GameDefine.eBuffType.Attack_Point:
			strBuf += string.Format("{0} +{1}", Localization.Get("AttackPower"), point);
			break;
		case GameDefine.eBuffType.Attack_Percent:
			strBuf += string.Format("{0} +{1}%", Localization.Get("AttackPower"), point);
			break;
		case GameDefine.eBuffType.Health_Point:
			strBuf += string.Format("{0} +{1}", Localization.Get("HealthPoint"), point);
			break;
		case GameDefine.eBuffType.Health_Percent:
			strBuf += string.Format("{0} +{1}%", Localization.Get("HealthPoint"), point);
			break;
		case GameDefine.eBuffType.Critical_Percent:
			strBuf += string.Format("{0} +{1}%", Localization.Get("CriticalPoint"), point);
			break;
		case GameDefine.eBuffType.Critical_Damage:
			strBuf += string.Format("{0} +{1}%", Localization.Get("CriticalPower"), point);
			break;
		case GameDefine.eBuffType.Avoid_Percent:
			strBuf += string.Format("{0} +{1}%", Localization.Get("AvoidPoint"), point);
			break;
		case GameDefine.eBuffType.EnemyHealth_Percent:
			strBuf += string.Format("{0} +{1}% {2}", Localization.Get("EnemyHealth"), point, Localization.Get("Decrease"));
			break;
		case GameDefine.eBuffType.ObtainGold_Percent:
			strBuf += string.Format("{0} +{1}%", Localization.Get("ObtainGold"), point);
			break;
		case GameDefine.eBuffType.ArmyAttackSpeed:
			strBuf += string.Format("{0} +{1}%", Localization.Get("ColleagueAttSpeed"), point);
			break;
		case GameDefine.eBuffType.AttackSpeed:
			strBuf += string.Format("{0} +{1}%", Localization.Get("AttackSpeed"), point);
			break;
		case GameDefine.eBuffType.HealthRegen:
			strBuf += string.Format("{0} +{1}", Localization.Get("AutoRegen"), point);
			break;
		}
	}
	
	/// <summary>
	/// Level 1 gives the base AttackPower, and each further level adds AttackPowerUP. Level 3 gives
	/// AttackPower + 2 × AttackPowerUP. Level 0 is treated like level 1.
	/// </summary>
	public static string GetDesc2(StaticData.iColleague data, int lv)
	{
		// 레벨 1은 basepoint 나머지는 basePoint + (lv-1) * UpPoint
		if( lv > 0 ) lv--;
		int point = data.AttackPower + lv * data.AttackPowerUP;
		
		return Localization.Get("AttackState", point);
	}
	
	public static string GetDesc1(StaticData.iColleague data, int lv)
	{
		string desc = string.Empty;
		int point1 = data.Attribute1Point;
		int point2 = data.Attribute2Point;
		
		if( lv > 0 ) lv--;
		// Growth uses the same level-minus-one rule as GetDesc2. A BuffType2 of 0 means the
		// colleague has a single buff, and then no separator is added.
		if( lv > 0 )
		{
			point1 += lv * data.AtrributeUP1;
			point2 += lv * data.AtrributeUP2;
		}
		
		GetDescText(ref desc, (GameDefine.eBuffType)data.BuffType1, point1);
		if( data.BuffType2 > 0 )
		{
			desc += ", ";
			GetDescText(ref desc, (GameDefine.eBuffType)data.BuffType2, point2);
		}
		
		return desc;
	}
	
	private void onBuySlotConfirm()
	{
		GameRuns.Instance.play_wave("draw");
		GameDefine.Define._stoneCount.Int -= m_slotcost.At(m_buyslotIndex);
		// Any value from 1 to 99 marks the slot as bought, since Random.Range with integers
		// excludes its upper bound.
		GameDefine.Define._armyslotbuy.SetAt(m_buyslotIndex, Random.Range(1,100));
		m_sprSlotCost[m_buyslotIndex].spriteName = "black";
		m_obSlotCost[m_buyslotIndex].SetActive(false);
		
		// Buying slot 2 puts slot 3 up for sale, the same rule initializeHead applies on rebuild.
		if( m_buyslotIndex == 2 )
		{
			m_btnSlot[3].SetActive(true);
			m_sprSlotCost[3].spriteName = "play_button_normal03";
			m_obSlotCost[3].SetActive(true);
		}
		
		UIPanelMain._isNeedLabelUpdate = true;
		GameDefine.Define.Instance.save_information (GameDefine.eSaveType.None);
	}
	
	private void onClickSlot(GameObject go)
	{
		for( int i = 0; i < 4; ++i )
		{
			if( m_btnSlot[i] == go )
			{
				// A slot that is already bought ignores clicks. Otherwise the price is checked
				// here, but the stones are only spent in onBuySlotConfirm after the dialog is
				// confirmed.
				if( GameDefine.Define._armyslotbuy.At(i) > 0 ) return;
				if( GameDefine.Define._stoneCount.Int >= m_slotcost.At(i) )
				{
					m_buyslotIndex = i;
					UIPanelMessageBox panel = GameRuns.Instance.GetPanel<UIPanelMessageBox>("PanelMessageBox");
					panel.Show(UIPanelMessageBox.eType.TowButto, Localization.Get("OK"), Localization.Get("BuyArmySlotAsk", m_slotcost.At(i)), onBuySlotConfirm, null);
				}
				else
				{
					GameRuns.Instance.ShowOneButtonMessagebox( Localization.Get("OK"), Localization.Get("NotEnoughStone"), null);
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Draws one random colleague whose level is still 0, skipping exception_idnr. Returns 0 when
	/// every colleague is owned or excluded.
	/// </summary>
	public static int SummonCrew(int exception_idnr = -1)
	{				
		List<int> crewNoArray = new List<int>();
		foreach( StaticData.iColleague data in StaticData.ColleagueData.Instance.GetArrColleague )
		{
			bool found = false;
			// The table entry counts as owned only if its ID maps to index ID-1 with a level above
			// 0.
			for( int i = 0; i < GameDefine.Define._armyLv.GetSize(); ++i )
			{
				if( GameDefine.Define._armyLv.At(i) > 0 && data.ID == (i+1) )
				{
					found = true;
					break;
				}
			}
			if( !found && exception_idnr != data.ID ) crewNoArray.Add( data.ID );
		}
		
		if( crewNoArray.Count > 0 )
		{
			int index = Random.Range(0,crewNoArray.Count);			
			return crewNoArray[index];
		}
		return 0;
	}
	
	/// <summary>
	/// Counts colleagues whose level is above 0, which is how summon pricing measures ownership.
	/// </summary>
	public static int GetCrewCount()
	{
		int count = 0;
		for( int i = 0; i < GameDefine.Define._armyLv.GetSize(); ++i )
		{
			if( GameDefine.Define._armyLv.At(i) > 0 ) count++;
		}
		return  count;
	}
	
	private void onClickSummon(GameObject go)
	{
		int idnr = SummonCrew();
		if( idnr > 0 )
		{
			int lv = 1;
			GameDefine.Define._armyLv.SetAt(idnr-1, lv);
			
			// m_armycount still holds the count from before this summon, so the charge matches the
			// price that was shown. ResetSummonCost below then raises it.
			GameDefine.Define._sealCount.Int -= GetSummonCost();
			
			UIPanelPause.ServerSaveAsk();
			GameDefine.Define.Instance.save_information (GameDefine.eSaveType.None);
			
			UIPanelSummonResult panel = GameRuns.Instance.GetPanel<UIPanelSummonResult>("PanelSummonResult");
			panel.Show(idnr, false);
			ResetSummonCost();
			// The cost rises even when a free summon left the seals as they were, so the next
			// UpdateUpgradeButton refreshes the button.
			m_lastSealNum = -1;
		}
	}
	
	private void onClickUpgrade(GameObject go)
	{
		int lv = GameDefine.Define._armyLv.At(m_data.ID-1);
		
		// Upgrading from level lv costs the entry at lv-1, so level 2 to 3 costs 200. Seals are
		// checked here, not only through the button state.
		if( lv < m_data.MaxLv && GameDefine.Define._sealCount.Int >= m_upgradecost.At(lv-1) )
		{
			GameRuns.Instance.play_wave("button_upgrade");
			GameDefine.Define._sealCount.Int -= m_upgradecost.At(lv-1);
			GameDefine.Define._armyLv.SetAt(m_data.ID-1, lv+1);
			// Re-running initialize refreshes the level text and the stats, and sets m_cost to the
			// next level's price.
			initialize(m_data);
			GameDefine.Define.Instance.save_information(GameDefine.eSaveType.None);

			foreach( GColleague member in GameRuns.Instance.GetColleague )
			{
				if( member.Idnr == m_data.ID )
				{
					GameRuns.Instance.CreateLvUpEffect( member.gameObject );
					break;
				}
			}
			
			// Each colleague at or above MAX_ARMYLV is counted, and the total goes to the
			// achievement manager on every successful upgrade.
			int count = 0;
	        for (int i = 0; i < GameDefine.Define._armyLv.GetSize(); ++i)
	        {
				if( GameDefine.Define._armyLv.At(i) >= GameDefine.Define.MAX_ARMYLV ) count++;
			}
			if( count > 0 ) AchievementManager.Instance.IncrementAchievement("ACHIEVEMENT_ID_PLACEHOLDER", count);

			UIPanelMain._isNeedLabelUpdate = true;
		}
	}
	
	void onClickOutMember(GameObject go)
	{
		StaticData.iSkill data = StaticData.SkillData.Instance.GetArrSkill[m_data.ID-1];
		// The colleague's skill sits at index ID-1, the same as its level. Setting its keep time
		// to 0.01 makes its buff end almost at once.
		SkillManager.Instance.SetKeepTimeForced((GameDefine.eBuffType)data.BuffType, 0.01f);
		
		GameRuns.Instance.m_panelMain.TeamOutMember(m_data);
		
		// UI 관련 초기화.
		string name = string.Format("Colleague{0:00}", m_data.ID-1);
		// Scene objects are matched by name. ID 5 looks for "Colleague04". The loop breaks right
		// after RemoveAt, so the shifted indexes are never visited.
		for( int i = 0; i < GameRuns.Instance.GetColleague.Count; ++i )
		{
			GColleague obj = GameRuns.Instance.GetColleague[i];
			if( obj.name.Contains(name) )
			{
				GameRuns.Instance.GetColleague.RemoveAt(i);
				Object.DestroyImmediate(obj.gameObject);
				break;
			}
		}
		
		m_btnGetMember.SetActive(true);
		m_btnOutMember.SetActive(!m_btnGetMember.activeSelf);
	}
	
	void onClickGetMember(GameObject go)
	{
		foreach( GColleague obj in GameRuns.Instance.GetColleague )
		{
			StaticData.iColleague hateData = StaticData.ColleagueData.Instance.GetArrColleague[obj.Idnr-1];
			// Hiring is refused when any colleague already in the scene is the one this
			// colleague's HateID names, and that colleague's name goes into the message.
			if( m_data.HateID == hateData.ID )
			{
				string name = Localization.Get(hateData.NameCode);
				GameRuns.Instance.ShowOneButtonMessagebox( Localization.Get("OK"), Localization.Get("ArmyHateMsg", name), null);
				return;
			}
		}
		
		
		// The buttons switch and the game saves only when the main panel reports that the hire
		// succeeded.
		if( GameRuns.Instance.m_panelMain.EmployMember(m_data) )
		{
			m_btnGetMember.SetActive(false);
			m_btnOutMember.SetActive(!m_btnGetMember.activeSelf);
			GameDefine.Define.Instance.save_information(GameDefine.eSaveType.None);
		}
	}
	
	/// <summary>
	/// The state and transcendence panels each receive the colleague this instance is showing.
	/// </summary>
	void onClickShowState(GameObject go)
	{
		UIPanelColleagueState panel = GameRuns.Instance.GetPanel<UIPanelColleagueState>("PanelColleagueState");
		panel.Show(m_data);
	}
	
	void onClickTranscendent(GameObject go)
	{
		UIPanelTranscendence panel = GameRuns.Instance.GetPanel<UIPanelTranscendence>("PanelTranscendence");
		panel.Show(m_data);
	}
}
