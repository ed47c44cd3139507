/*
 * Offers to transcend one crew member. Show loads the before and after portraits. The transcend
 * button spends 300 stones, raises the crew's level by one and replaces the live colleague object
 * with its evolved prefab. It then updates that crew's team-slot portrait, saves, and opens the
 * summon result panel in transcendence mode.
 */
using System;
using UnityEngine;

public class UIPanelTranscendence : UIPanelBasic
{
	[SerializeField] private GameObject m_btnCancel;
	[SerializeField] private GameObject m_btnTranscendence;
	[SerializeField] private UITexture m_texBefore;
	[SerializeField] private UITexture m_texAfter;

	private StaticData.iColleague m_data;

	// Use this for initialization
	void Awake()
	{
		GameDefine.Define.Instance.AddClickEventListener(m_btnCancel, onClickCancel);
		GameDefine.Define.Instance.AddClickEventListener(m_btnTranscendence, onClickTranscendence);
	}
	
	void Start() 
	{
	}
	
	void OnEnable()
	{
	}

	void OnDisable()
	{
	}

	void Update () 
	{
		UpdateBackSpaceKey();
	}
	
	public void Show(StaticData.iColleague data)
	{
		m_data = data;
		
		// For ID 3 the index is 2, giving play_army_img02 and play_armyx_img02.
		int index = m_data.ID - 1;
		
		string path1 = "play_army_img" + index.ToString("D2");
		string path2 = "play_armyx_img" + index.ToString("D2");
		
		StaticData.TextureInfo.Instance.SetTextureInfo(path1, ref m_texBefore);
		StaticData.TextureInfo.Instance.SetTextureInfo(path2, ref m_texAfter);
	}

	private void onClickCancel(GameObject go)
	{
		OnOut();
	}

	void SendAnalytics()
	{
		int count = 0;
		for (int i = 0; i < GameDefine.Define._armyLv.GetSize(); i++)
		{
			// The level is raised before SendAnalytics runs, so the count includes this crew once
			// its new level passes MAX_ARMYLV.
			if (GameDefine.Define._armyLv.At(i) > GameDefine.Define.MAX_ARMYLV)
			{
				count++;
			}
		}
		
		GoogleAnalytics.SendEvent("GameAction", "SuperCrew", string.Format("{0}T", count));
	}

	private void onClickTranscendence(GameObject go)
	{
		if (GameDefine.Define._stoneCount.Int < 300)
		{
			return;
		}
		
		GameDefine.Define._stoneCount.Int -= 300;
		GameDefine.Define._armyLv.AddValue((m_data.ID-1), 1);
		
		for (int i = 0; i < GameRuns.Instance.GetColleague.Count; i++)
		{
			GColleague old = GameRuns.Instance.GetColleague[i];
			if (old.Idnr == m_data.ID)
			{
				// The old object is destroyed at once, and the new component goes into the same
				// list slot, which keeps the colleague order for UpdateColleagueSequence.
				UnityEngine.Object.DestroyImmediate(old.gameObject);
				
				// ID 3 loads Prefabs/Colleague02_Evo.
				string path = string.Format("Prefabs/Colleague{0:00}_Evo", m_data.ID-1);
				GameObject ob = Instantiate(Resources.Load(path)) as GameObject;
				GColleague gc = ob.GetComponent<GColleague>();
				gc.initialize(m_data.ID);
				
				GameRuns.Instance.GetColleague[i] = gc;
				GameRuns.Instance.UpdateColleagueSequence();
				
				int[] idArr = GameDefine.Define._armyslotidnr.ToIntArray();
				for (int j = 0; j < idArr.Length; j++)
				{
					if (idArr[j] == m_data.ID)
					{
						// The evolved icon is used once the crew level is above 5.
						Texture t = m_data.GetIcon(GameDefine.Define._armyLv.At(m_data.ID-1) > 5);
						GameRuns.Instance.m_panelMain.GetPanelMainList((int)UIPanelMain.eContentsType.Colleague).SetTeamEditorPortrait(j, t);
						break;
					}
				}
				
				SendAnalytics();
				
				break;
			}
		}
		
		GameDefine.Define.Instance.save_information(GameDefine.eSaveType.None);
		
		UIPanelSummonResult panel = GameRuns.Instance.GetPanel<UIPanelSummonResult>("PanelSummonResult", true);
		panel.ShowTranscendence(m_data.ID);
		
		UIPanelMain._isNeedLabelUpdate = true;
		OnOut();
	}
}
