/*
 * Wing shop and equip screen. On its first Start it clones one template row per wing and lays the
 * rows out in a grid. Show loads the equipped wing into m_selected; the rows also set m_selected,
 * then call UpdateDisplay to show that wing's buffs. m_selected and the saved equipped wing are
 * both 1-based, with 0 meaning no wing. UpdateEquipWing draws the selected wing's image, and
 * UpdateDisplay shows the currency counts and up to five buff lines. The game stays paused while
 * the panel is enabled.
 */
using UnityEngine;

public class UIPanelWing : UIPanelBasic 
{
	[SerializeField] private GameObject m_btnExit;
	[SerializeField] private UILabel m_strStoneNum;
	[SerializeField] private UILabel m_strSealNum;
	[SerializeField] private UILabel m_strWingName;
	[SerializeField] private UISprite m_sprWing;
	[SerializeField] private UILabel[] m_strOption;
	[SerializeField] private UIScrollView m_scrollView;
	[SerializeField] private UIGrid m_grid;
	[SerializeField] private GameObject m_content;
	
	/// <summary>
	/// 1-based wing index, 0 for none; the wing table is read at m_selected-1.
	/// </summary>
	private int m_selected = 0;
	
	public int Selected
	{
		get { return m_selected; }
		set { m_selected = value; }
	}
	
	private void Awake()
	{
		GameDefine.Define.Instance.AddClickEventListener(m_btnExit, onClickExit);
	}
	
	void Start() 
	{
		CreateChildContent();
	}
	
	void OnEnable()
	{
		GameRuns.Instance.SetGamePause(true);
	}
	
	void OnDisable()
	{
		GameRuns.Instance.SetGamePause(false);
	}
	
	private void CreateChildContent()
	{
		UIPanelWingContent[] contents = GameObject.FindObjectsOfType<UIPanelWingContent>();
		// Rows are built only when at most one row exists, so reopening the panel does not clone
		// them again. FindObjectsOfType counts active rows only.
		if (contents.Length <= 1)
		{
			// Clones cover wings 1 to Count-1, and the template itself becomes wing 0. For
			// example, 6 wings give five clones plus the template.
			for (int i = 1; i < StaticData.WingData.Instance.GetArrWings.Count; i++)
			{
				GameObject ob = GameObject.Instantiate(m_content);
				ob.name = "Content" + i.ToString("D2");
				ob.transform.parent = m_content.transform.parent;
				ob.transform.localScale = Vector3.one;
				ob.transform.localPosition = Vector3.zero;

				UIPanelWingContent content = ob.GetComponent<UIPanelWingContent>();
				content.initialize(i);
			}
			
			UIPanelWingContent firstContent = m_content.GetComponent<UIPanelWingContent>();
			firstContent.initialize(0);
		}
		
		// Makes the grid lay out the newly parented rows on its next update.
		m_grid.repositionNow = true;
	}
	
	void Update () 
	{
		UpdateBackSpaceKey();
	}
	
	public void Show()
	{
		m_selected = GameDefine.Define._useWing.Int;
		UpdateEquipWing();
		UpdateDisplay();
	}
	
	public void UpdateEquipWing()
	{
		m_sprWing.gameObject.SetActive(m_selected > 0);
		if (m_sprWing.gameObject.activeSelf)
		{
			// Selected 3 shows the sprite wingimg02.
			m_sprWing.spriteName = "wingimg" + (m_selected-1).ToString("D2");
			m_sprWing.MakePixelPerfect();
		}
	}

	public void UpdateDisplay()
	{
		m_strStoneNum.text = GameDefine.Define._stoneCount.Int.ToString();
		m_strSealNum.text = GameDefine.Define._sealCount.Int.ToString();
		
		int idnr = m_selected;
		m_strWingName.gameObject.SetActive(idnr > 0);
		// m_strOption needs at least five labels. All of them are shown when a wing is selected
		// and hidden for none; the loop below then hides lines whose point is zero or less.
		for (int i = 0; i < 5; i++)
		{
			m_strOption[i].gameObject.SetActive(idnr > 0);
		}
		
		if (idnr > 0)
		{
			StaticData.iWing data = StaticData.WingData.Instance.GetArrWings[idnr-1];
			m_strWingName.text = Localization.Get(data.NameCode);
			
			for (int i = 0; i < 5; i++)
			{
				int point = data.BuffPoint.At(i);
				if (point > 0)
				{
					// Point buffs show a plain number and percent buffs add %. The crew attack
					// speed and boss health lines also append an increase or decrease word.
					GameDefine.eBuffType type = (GameDefine.eBuffType)data.BuffType[i];
					switch (type)
					{
					case GameDefine.eBuffType.Attack_Point:
						m_strOption[i].text = string.Format("{0} {1}", Localization.Get("AttackPower"), point);
						break;
					case GameDefine.eBuffType.Attack_Percent:
						m_strOption[i].text = string.Format("{0} {1}%", Localization.Get("AttackPower"), point);
						break;
					case GameDefine.eBuffType.Health_Point:
						m_strOption[i].text = string.Format("{0} {1}", Localization.Get("HealthPoint"), point);
						break;
					case GameDefine.eBuffType.Health_Percent:
						m_strOption[i].text = string.Format("{0} {1}%", Localization.Get("HealthPoint"), point);
						break;
					case GameDefine.eBuffType.Critical_Percent:
						m_strOption[i].text = string.Format("{0} {1}%", Localization.Get("CriticalPoint"), point);
						break;
					case GameDefine.eBuffType.Critical_Damage:
						m_strOption[i].text = string.Format("{0} {1}%", Localization.Get("CriticalPower"), point);
						break;
					case GameDefine.eBuffType.Avoid_Percent:
						m_strOption[i].text = string.Format("{0} {1}%", Localization.Get("AvoidPoint"), point);
						break;
					case GameDefine.eBuffType.ObtainGold_Percent:
						m_strOption[i].text = string.Format("{0} {1}%", Localization.Get("ObtainGoldKill"), point);
						break;
					case GameDefine.eBuffType.AttackSpeed:
						m_strOption[i].text = string.Format("{0} {1}%", Localization.Get("AttackSpeed"), point);
						break;
					case GameDefine.eBuffType.HealthRegen:
						m_strOption[i].text = string.Format("{0} {1}", Localization.Get("AutoRegen"), point);
						break;
					case GameDefine.eBuffType.ArmyAttackSpeed:
						m_strOption[i].text = string.Format("{0} {1}% {2}", Localization.Get("ColleagueAttSpeed"), point, Localization.Get("Increase"));
						break;
					case GameDefine.eBuffType.BossHPDecrease:
						m_strOption[i].text = string.Format("{0} {1}% {2}", Localization.Get("BossHealth"), point, Localization.Get("Decrease"));
						break;
					case GameDefine.eBuffType.DamageBuff:
						m_strOption[i].text = string.Format("{0} {1}%", Localization.Get("DamageDrain"), point);
						break;
					}
				}
				else
				{
					m_strOption[i].gameObject.SetActive(false);
				}
			}
		}
	}
	
	private void onClickExit(GameObject go)
	{
		OnOut();
	}
}
