/*
 * Shows a package's stone, seal and ticket contents from a shop record. On Buy it sends a purchase
 * event for the two package IDs it handles, then closes.
 */
using UnityEngine;

public class UIPanelShopPackage : UIPanelBasic 
{
	[SerializeField] private GameObject m_btnCancel;
	[SerializeField] private GameObject m_btnBuy;
	[SerializeField] private UILabel m_strStoneNum;
	[SerializeField] private UILabel m_strSealNum;
	[SerializeField] private UILabel m_strSuperRebirthTicket;
	[SerializeField] private UILabel m_strComment;
	
	private StaticData.iShop m_data;

	private void Awake()
	{
		GameDefine.Define.Instance.AddClickEventListener(m_btnCancel, onClickCancel);
		GameDefine.Define.Instance.AddClickEventListener(m_btnBuy, onClickBuy);
	}

	void Start() 
	{
	}

	void Update () 
	{
		UpdateBackSpaceKey();
	}

	public void Show(StaticData.iShop db)
	{
		// Show must run before Buy is clicked, because onClickBuy reads m_data.
		m_data = db;
		m_strStoneNum.text = "x " + db.UseStoneNum.Int;
		m_strSealNum.text = "x " + db.UseSealNum.Int;
		m_strSuperRebirthTicket.text = Localization.Get("RebirthTicket", db.SuperRebirthTicket.Int);
		m_strComment.text = "* " + Localization.Get("ShopDesc_013");
	}
	
	private void onClickCancel(GameObject go)
	{
		OnOut();
	}
	
	private void onClickBuy(GameObject go)
	{
		// ID 12 sends event 4 and ID 13 sends event 5. Any other ID closes the panel without
		// sending an event.
		if (m_data.ID == 12)
		{
			GameRuns.Instance.SendPurchaseEvent(4);
		}
		else if (m_data.ID == 13)
		{
			GameRuns.Instance.SendPurchaseEvent(5);
		}
		
		OnOut();
	}
}
