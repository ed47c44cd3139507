/*
 * Reveals a newly summoned or transcended crew member. Show and ShowTranscendence play a sound and
 * reset the skeleton animation when quality mode is on. They then hide the name and portrait, fill
 * the skill panel, and schedule InvokeFunc, which loads the portrait and shows the name. OK is
 * ignored until that portrait exists; after that it adds or upgrades the crew entry through the
 * main panel. Retry spends 100 stones to swap the summon for another and re-enters Show in retry
 * mode.
 */
using UnityEngine;

public class UIPanelSummonResult : UIPanelBasic 
{
	[SerializeField] private UILabel m_strName;
	[SerializeField] private UITexture m_texPort;
	[SerializeField] private GameObject m_btnOK;
	[SerializeField] private UIViewport m_viewport;
	[SerializeField] private SkeletonAnimation m_anim;

	[SerializeField] private GameObject m_btnRetry;
	[SerializeField] private UILabel m_strPassive;
	[SerializeField] private UILabel m_strSkillName;
	[SerializeField] private UILabel m_strSkillDesc;
	[SerializeField] private UITexture m_texSkill;
	
	/// <summary>
	/// 1-based crew ID; table lookups use m_armyID-1.
	/// </summary>
	private int m_armyID;
	private bool m_isTranscendence = false;
	
	private void Awake()
	{
		GameDefine.Define.Instance.AddClickEventListener(m_btnOK, onClickOK);
		GameDefine.Define.Instance.AddClickEventListener(m_btnRetry, onClickRetry);
	}

	// Use this for initialization
	void Start() 
	{
	}

	void Update () 
	{
		UpdateBackSpaceKey();
	}
	
	public void Show(int armyID, bool isRetry)
	{
		m_armyID = armyID;
		m_isTranscendence = false;
		
		GameRuns.Instance.play_wave("draw", false);
		
		float invokeTime = 0.6f;
		m_viewport.sourceCamera = GameRuns.Instance.m_camera[0];
		
		int count = UIPanelContentColleague.GetCrewCount();
		
		// Retry is hidden after a retry, and whenever the crew count exceeds the table size minus
		// 2. For example, with 20 entries it hides from 19 crews up.
		if (isRetry || count > StaticData.ColleagueData.Instance.GetArrColleague.Count-2)
			m_btnRetry.SetActive(false);
		else
			m_btnRetry.SetActive(true);
		
		// Retry can be visible but disabled while fewer than 100 stones are held.
		GameDefine.Define.Instance.SetButtonEnable(m_btnRetry, GameDefine.Define._stoneCount.Int >= 100);
		
		m_anim.gameObject.SetActive(GameDefine.Define._enablequality);
		if (m_anim.gameObject.activeSelf)
		{
			m_anim.Reset();
		}
		else
		{
			// Without the animation, the reveal comes after 0.1 s instead of 0.6 s.
			invokeTime = 0.1f;
		}
	
		m_strName.color = Color.white;
		m_strName.gameObject.SetActive(false);
		m_texPort.mainTexture = null;
		
		// Normal summons describe the skill at level 1; ShowTranscendence uses level 6.
		ShowSkillState(1);
		
		Invoke("InvokeFunc", invokeTime);
	}

	public void ShowTranscendence(int armyID)
	{
		m_armyID = armyID;
		m_isTranscendence = true;

		GameRuns.Instance.play_wave("draw", false);

		float invokeTime = 0.6f;
		m_viewport.sourceCamera = GameRuns.Instance.m_camera[0];
		
		int count = UIPanelContentColleague.GetCrewCount();

		m_btnRetry.SetActive(false);
	
		m_anim.gameObject.SetActive(GameDefine.Define._enablequality);
		if (m_anim.gameObject.activeSelf)
		{
			m_anim.Reset();
		}
		else
		{
			invokeTime = 0.1f;
		}

		m_strName.color = Color.green;
		m_strName.gameObject.SetActive(false);
		m_texPort.mainTexture = null;

		ShowSkillState(6);

		Invoke("InvokeFunc", invokeTime);
	}
	
	private void ShowSkillState(int lv)
	{
		int index = m_armyID - 1;
		StaticData.iColleague dataCol = StaticData.ColleagueData.Instance.GetArrColleague[index];
		// The skill table is indexed by the crew ID minus 1, pairing crew n with skill n.
		StaticData.iSkill dataSk = StaticData.SkillData.Instance.GetArrSkill[dataCol.ID - 1];
		
		m_texSkill.mainTexture = dataSk.GetIcon();
		m_strPassive.text = UIPanelContentColleague.GetDesc1(dataCol, lv) + "\n" + UIPanelContentColleague.GetDesc2(dataCol, lv);
		m_strSkillName.text = Localization.Get(dataSk.NameCode);
		m_strSkillDesc.text = dataSk.GetDesc(lv);
	}
	
	private void InvokeFunc()
	{
		int index = m_armyID - 1;
		StaticData.iColleague dataCol = StaticData.ColleagueData.Instance.GetArrColleague[index];
		
		// For ID 5 the index is 4, so the path is play_army_img04, or play_armyx_img04 after
		// transcendence.
		string path = (!m_isTranscendence ? "play_army_img" : "play_armyx_img") + index.ToString("D2");
		
		StaticData.TextureInfo.Instance.SetTextureInfo(path, ref m_texPort);
		
		m_strName.gameObject.SetActive(true);
		m_strName.text = Localization.Get(dataCol.NameCode);
	}
	
	private void onClickOK(GameObject go)
	{
		// An empty portrait means InvokeFunc has not run yet, so early clicks are dropped.
		if (m_texPort.mainTexture == null)
		{
			return;
		}
		
		if (m_isTranscendence)
			GameRuns.Instance.m_panelMain.ChangeColleagueData(m_armyID);
		else
		{
			GameRuns.Instance.m_panelMain.CreateColleagueData(m_armyID);
			
			int count = UIPanelContentColleague.GetCrewCount();
			
			AchievementManager.Instance.IncrementAchievement("ACHIEVEMENT_ID_PLACEHOLDER", count, true);
		}
		
		OnOut();
	}

	private void onClickRetry(GameObject go)
	{
		if (GameDefine.Define._stoneCount.Int < 100)
		{
			return;
		}

		// The current crew's level is set back to 0 before summoning. Stones are spent only when
		// SummonCrew returns a positive ID.
		GameDefine.Define._armyLv.SetAt((m_armyID-1), 0);
		
		int idArmy = UIPanelContentColleague.SummonCrew(m_armyID);
		if (idArmy > 0)
		{
			GameDefine.Define._armyLv.SetAt((idArmy-1), 1);
		
			GameDefine.Define._stoneCount.Int -= 100;
			UIPanelPause.ServerSaveAsk(false);
			GameDefine.Define.Instance.save_information(GameDefine.eSaveType.None);
			
			m_anim.Reset();
			
			// Passing true hides the retry button, so a result can be retried only once.
			Show(idArmy, true);
			
			UIPanelMain._isNeedLabelUpdate = true;
		}
	}
}
