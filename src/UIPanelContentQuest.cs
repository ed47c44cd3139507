using UnityEngine;
using GameDefine;
using StaticData;

/// <summary>
/// One row of the quest list: the quest held by the player, its progress, and the reward claimed
/// once the progress reaches the target.
/// </summary>
public class UIPanelContentQuest : MonoBehaviour
{
	[SerializeField] private UITexture m_texPortrait;
	[SerializeField] private UILabel m_strName;
	[SerializeField] private UILabel m_strCondition;
	[SerializeField] private UILabel m_strProgress;
	[SerializeField] private UISprite m_sprReward;
	[SerializeField] private UILabel m_strReward;
	[SerializeField] private GameObject m_btnComplete;

	private int m_idnr;
	private int m_lastProgress;

	public int Idnr
	{
		get { return m_idnr; }
	}

	void Awake()
	{
		Define.Instance.AddClickEventListener(m_btnComplete, onClickComplete);
	}

	// Kills and quest items move the progress on while the row is shown.
	void Update()
	{
		if (m_lastProgress != GameRuns.Instance.m_panelMain.GetMissionProgress(m_idnr))
		{
			initialize();
		}
	}

	public void initialize()
	{
		initialize(m_idnr);
	}

	/// <summary>
	/// The reward is shown as UIPanelQuestComfirm shows it.
	/// </summary>
	public void initialize(int idnr)
	{
		m_idnr = idnr;
		iQuest data = QuestData.Instance.GetArrQuest[idnr];
		m_lastProgress = GameRuns.Instance.m_panelMain.GetMissionProgress(idnr);
		int progress = Mathf.Min(m_lastProgress, data.TypeNum);

		m_texPortrait.mainTexture = data.GetIcon();
		m_strName.text = Localization.Get(data.Name);
		m_strCondition.text = Localization.Get(data.CompleteDesc);
		m_strProgress.text = string.Format("{0}/{1}", progress, data.TypeNum);

		string[] strIcon = { "item_gold", "item_soul", "item_holystone", "item_seal" };
		m_sprReward.spriteName = strIcon[data.RewardType];
		m_sprReward.MakePixelPerfect();
		if (data.RewardType == (int)eRewardType.GoldPercent)
		{
			m_strReward.text = "x" + GetRewardGold(data);
		}
		else if (data.RewardType == (int)eRewardType.CharacterGacha)
		{
			m_strReward.text = "x" + Localization.Get("RewardGachaName");
		}
		else
		{
			m_strReward.text = "x" + data.RewardNum.Int;
		}

		Define.Instance.SetButtonEnable(m_btnComplete, progress >= data.TypeNum);
	}

	static int GetRewardGold(iQuest data)
	{
		int gold = data.RewardNum.Int;
		float ratio = GPlayer.Instance.GetLastQuestRewardGoldIncrease();
		if (ratio > 0)
		{
			gold += (int)(gold * ratio);
		}
		return gold;
	}

	/// <summary>
	/// A claimed main quest makes way for the next one of the chain; a side quest leaves the list.
	/// </summary>
	void onClickComplete(GameObject go)
	{
		UIPanelMain panelMain = GameRuns.Instance.m_panelMain;
		iQuest data = QuestData.Instance.GetArrQuest[m_idnr];
		if (panelMain.GetMissionProgress(m_idnr) < data.TypeNum)
		{
			return;
		}

		switch ((eRewardType)data.RewardType)
		{
			case eRewardType.GoldPercent:
				Define.Instance.AddCoin(GetRewardGold(data));
				break;
			case eRewardType.CharacterGacha:
			{
				// A colleague not owned yet joins at level 1, as a summon does.
				int idnr = UIPanelContentColleague.SummonCrew();
				if (idnr > 0)
				{
					Define._armyLv.SetAt(idnr - 1, 1);
					GameRuns.Instance.GetPanel<UIPanelSummonResult>("PanelSummonResult", true).Show(idnr, true);
				}
				break;
			}
			case eRewardType.Stone:
				Define._stoneCount.Int += data.RewardNum.Int;
				break;
			case eRewardType.Seal:
				Define._sealCount.Int += data.RewardNum.Int;
				break;
		}

		GameRuns.Instance.play_wave("button_upgrade", false);
		if (data.IsMainQuest)
		{
			panelMain.NextMainMission(this);
		}
		else
		{
			panelMain.RemoveMission(m_idnr);
		}
		panelMain.StartCoroutine("UpdateQuestMenu", true);

		UIPanelMain._isNeedLabelUpdate = true;
		Define.Instance.save_information();
	}
}
