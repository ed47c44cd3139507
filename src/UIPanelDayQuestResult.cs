/*
 * Awards the daily quest box prize and reveals it after a short delay. Show rolls the prize, adds
 * it, marks the quest claimed and saves. OpenGacha then shows the name and icon and refreshes open
 * shop rows.
 */
using UnityEngine;
using System.Collections;

public class UIPanelDayQuestResult : UIPanelBasic
{
	[SerializeField] private GameObject m_btnExit;
	
	[SerializeField] private UILabel m_strName;
	[SerializeField] private UITexture m_tex;

	[SerializeField] private UIViewport m_viewport;
	[SerializeField] private SkeletonAnimation m_anim;

	// Use this for initialization
	void Awake()
	{
		GameDefine.Define.Instance.AddClickEventListener(m_btnExit, onClickExit);
	}
	
	// Use this for initialization
	void Start()
	{
		
	}
	// Update is called once per frame
	void Update()
	{
		UpdateBackSpaceKey();
	}
	
	//Start Call
	public void Show()
	{
		GameRuns.Instance.m_panelMain.m_obDayQuestNotic.SetActive(false);
		//뽑기연출
		m_viewport.sourceCamera = GameRuns.Instance.m_camera[0];

		m_anim.gameObject.SetActive(GameDefine.Define._enablequality);
		if (m_anim.gameObject.activeSelf)
		{
			m_anim.Reset();
		}
		m_strName.gameObject.SetActive(false);
		m_tex.mainTexture = null;

		int index = 0;
		// Values 0-9 add an item to slot 0, 10-19 to slot 2 and 20-29 to slot 3, each a 10%
		// chance; the other 70% gives 25 stones.
		int rand = UnityEngine.Random.Range(0,100);
		if(rand < 10)
		{
			index = 1;
			GameDefine.Define._stoneItemCount.AddValue(0, 1);
		}
		else if(rand < 20)
		{
			index = 2;
			GameDefine.Define._stoneItemCount.AddValue(2, 1);
		}
		else if(rand < 30)
		{
			index = 3;
			GameDefine.Define._stoneItemCount.AddValue(3, 1);
		}
		else
		{
			GameDefine.Define._stoneCount.Int += 25;
		}
		
		UIPanelDayQuest.IncreaseDayQuest(UIPanelDayQuest.eType.isPrize);
		// Saved with the flag, or a restart would keep the box claimed and lose its reward.
		GameDefine.Define.Instance.save_information();

		StartCoroutine(OpenGacha(index));
	}

	IEnumerator OpenGacha(int index)
	{
		float delayTime = 0.6f;
		if(m_anim.gameObject.activeSelf == false)
		{
			// Without the draw animation the reveal comes after 0.1 seconds instead of 0.6.
			delayTime = 0.1f;
		}
		yield return new WaitForSeconds(delayTime);

		// Indexed by the rolled index: entry 0 is the stones prize, and entries 1 to 3 follow the
		// item slots in Show.
		string[] strNameCode = new string[] {"ItemName_0003", "ShopName_002", "ShopName_004", "ShopName_005" };
		string[] strIconCode = new string[] { "play_shop_icon00", "play_shop_icon02", "play_shop_icon04", "play_shop_icon05" };

		m_strName.gameObject.SetActive(true);
		m_strName.text = Localization.Get(strNameCode[index]);
		m_tex.mainTexture = Resources.Load("Texture/Shop/" + strIconCode[index]) as Texture;
		if(index == 0)
		{
			m_strName.text += " x25";
		}
		else
		{
			UIPanelForeground.Instance.obNoticShopItem.SetActive(true);
		}
		UIPanelMain._isNeedLabelUpdate = true;

		if (GameRuns.Instance.m_panelMain.CurrentTab == UIPanelMain.eContentsType.Shop)
		{
			// Shop rows pick their buttons from item counts, so they are refreshed to show the new
			// item at once.
			UIPanelContentShop[] panels = FindObjectsOfType<UIPanelContentShop>();
			for (int i = 0; i < panels.Length; ++i)
				panels[i].SetEnableStoneButton();
		}
	}
	#region Button_Click
	void onClickExit(GameObject go)
	{
		// Show clears the texture and OpenGacha sets it, so exit is ignored until the reward is
		// revealed.
		if(m_tex.mainTexture == null)
			return;
		
		OnOut();
	}
	#endregion
}
