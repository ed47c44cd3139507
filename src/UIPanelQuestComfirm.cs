/*
 * Quest dialog with two modes: Ask shows Accept and Refuse, and Confirm shows only OK. Show looks
 * up the quest's static data by index, fills the localized description, completion condition,
 * requester, reward icon and amount, and portrait, then calls OnIn. Accept registers the mission
 * on the main panel and starts its UpdateQuestMenu coroutine before closing, while OK and Refuse
 * only close the dialog.
 */
using UnityEngine;

public class UIPanelQuestComfirm : UIPanelBasic
{
	public enum eType : int
	{
		Ask = 0,
		Confirm,
	}

	[SerializeField] GameObject m_btnOK = null;
	[SerializeField] GameObject m_btnAccept = null;
	[SerializeField] GameObject m_btnRefuse = null;

	// 설명
	[SerializeField] UILabel m_strContents = null;

	// 완료조건
	[SerializeField] UILabel m_strCondition = null;

	// 보상
	[SerializeField] UILabel m_strPrize = null;

	// 부탁
	[SerializeField] UILabel m_strOrderWho = null;

	[SerializeField] UISprite m_sprIcon = null;

	// 의뢰인 초상화
	[SerializeField] UITexture m_portrait = null;

	// 퀘스트
	int m_missionIdnr = 0;

    void Awake()
	{
		GameDefine.Define.Instance.AddClickEventListener( m_btnOK, this.onClickOK );
		GameDefine.Define.Instance.AddClickEventListener( m_btnAccept, this.onClickAccept );
		GameDefine.Define.Instance.AddClickEventListener( m_btnRefuse, this.onClickRefuse );
	}

    void OnEnable()
	{
    }

    void OnDisable()
	{
    }

    // Update is called once per frame
    void Update()
	{
		UpdateBackSpaceKey();
    }

    // Use this for initialization
    void Start()
	{
    }

	public void Show( eType type, int mission )
	{
		m_missionIdnr = mission;

		m_btnOK.SetActive( type == eType.Confirm );
		m_btnAccept.SetActive( type == eType.Ask );
		m_btnRefuse.SetActive( type == eType.Ask );
		
		// The mission value is used directly as an index into the quest data, so an index outside
		// that range throws.
		StaticData.iQuest data = StaticData.QuestData.Instance.GetArrQuest[ mission ];

		// 내용
		m_strContents.text = Localization.Get( data.Desc );

		// 완료조건
		m_strCondition.text = Localization.Get( data.CompleteDesc );

        // 부탁인
        m_strOrderWho.text = Localization.Get(data.OrderCode);

        // 리워드!
        if (data.RewardType == (int)GameDefine.eRewardType.GoldPercent)
		{
			int iGold = data.RewardNum.Int;

			// 보상 증가치가 있으면 증가한다.
			float fRatio = GPlayer.Instance.GetLastQuestRewardGoldIncrease();
			if (fRatio > 0)
			{
				// The gold bonus is added and truncated; 100 gold with a ratio of 0.25 shows x125.
				iGold += (int)(iGold * fRatio);
			}
			
            m_sprIcon.spriteName = "item_gold";
            m_strPrize.text = "x" + iGold;
        }
        else if(data.RewardType == (int)GameDefine.eRewardType.CharacterGacha)
        {
            m_sprIcon.spriteName = "item_soul";
            // A gacha reward shows its localized name instead of a count.
            m_strPrize.text = "x" + Localization.Get("RewardGachaName");
        }
        else if( data.RewardType == (int)GameDefine.eRewardType.Stone )
		{
			m_sprIcon.spriteName = "item_holystone";
			m_strPrize.text = "x" + data.RewardNum.Int;
		}
		else if( data.RewardType == (int)GameDefine.eRewardType.Seal )
		{
			m_sprIcon.spriteName = "item_seal";
			m_strPrize.text = "x" + data.RewardNum.Int;
		}

		// Resizes the icon to the sprite just chosen. For a reward type that matches none of the
		// branches, the icon and prize text keep their values from the previous Show.
		m_sprIcon.MakePixelPerfect();

		// 의뢰인 초상화.
		m_portrait.mainTexture = data.GetIcon();

		this.OnIn();
	}

	// OK버튼!
	void onClickOK( GameObject go )
	{
		this.OnOut();
	}

	// 퀘스트 수락
	void onClickAccept( GameObject go )
	{
		GameRuns.Instance.m_panelMain.CreateMissionData( this.m_missionIdnr, true );
		// The coroutine is started by name on the main panel, so it runs on that object rather
		// than on this dialog.
		GameRuns.Instance.m_panelMain.StartCoroutine("UpdateQuestMenu", true );
		this.OnOut();
	}
	
	// 퀘스트 거절
	void onClickRefuse( GameObject go )
	{
		this.OnOut();
	}
}
