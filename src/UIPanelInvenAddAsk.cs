/*
 * Asks the player to confirm a bag extension. Show must run first to fill in the cost label and
 * the message. Confirming spends the cost in stones and adds five slots, together with five empty
 * accessory entries. It then saves and refreshes the labels and the accessory scroll view before
 * the dialog closes.
 */
using UnityEngine;

public class UIPanelInvenAddAsk : UIPanelBasic 
{
	[SerializeField] private GameObject m_btnCancel;
	[SerializeField] private GameObject m_BtnOK;
	[SerializeField] private UILabel m_strCost;
	[SerializeField] private UILabel m_strContent;

	void Awake()
	{
		GameDefine.Define.Instance.AddClickEventListener( m_btnCancel, onClickExit );
		GameDefine.Define.Instance.AddClickEventListener( m_BtnOK, onClickExtend );
	}
	void Start()
	{
	}
	void Update()
	{
		UpdateBackSpaceKey();
	}
	public void Show()
	{
		m_strCost.text = "x" + AccessoryManager.Instance.GetBagExtendCost ();
		m_strContent.text = Localization.Get ("ExtendBag", AccessoryManager.Instance.GetBagExtendCost ());
	}
	void onClickExtend( GameObject go )
	{
		GameRuns.Instance.play_wave( "draw", false );
		
		GameDefine.Define._stoneCount.Int -= AccessoryManager.Instance.GetBagExtendCost ();
		GameDefine.Define._invenCount.Int += 5;

		// One blank entry is added per new slot, so the item list grows by the same 5 as the
		// inventory count.
		for (int i = 0; i < 5; ++i) {
			var item = new AccessoryManager.iAccessory ();

			AccessoryManager.Instance.GetItems.Add (item);
		}
		
		GameDefine.Define.Instance.save_information( GameDefine.eSaveType.None );
		GameRuns.Instance.SetLabelUpdate();
		// The accessory panel is rebuilt so the five new empty slots appear at once.
		UIPanelAccessory panel = GameRuns.Instance.GetPanel< UIPanelAccessory >("PanelAccessory", true);
		panel.InitializeScrollView ();
		OnOut();
	}
	void onClickExit( GameObject go )
	{
		OnOut();
	}
}
