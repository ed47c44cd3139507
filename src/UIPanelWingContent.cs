/*
 * One row of the wing list, bound by initialize to the wing table entry at m_index. Clicking the
 * row selects its wing in the wing panel. Buy checks and deducts the seal or stone cost, marks the
 * wing owned and saves. Equip and UnEquip change the saved equipped wing, then refresh the panel
 * and the player's wing sprite. UpdateButton works out from ownership and the equipped wing which
 * action button is shown.
 */
using UnityEngine;

public class UIPanelWingContent : MonoBehaviour 
{
	[SerializeField] private UILabel m_strName;
	[SerializeField] private UISprite m_sprWing;
	[SerializeField] private UILabel m_strCost;
	[SerializeField] private UISprite m_costIcon;
	[SerializeField] private GameObject m_btnBuy;
	[SerializeField] private GameObject m_btnEquip;
	[SerializeField] private GameObject m_btnUnEquip;
	[SerializeField] private GameObject m_obSelected;
	
	private StaticData.iWing m_data;
	/// <summary>
	/// 0-based table index; the panel and the saved equipped wing use m_index+1.
	/// </summary>
	private int m_index;
	
	// Use this for initialization
	void Awake() 
	{
		GameDefine.Define.Instance.AddClickEventListener(gameObject, onClickSelect);
		GameDefine.Define.Instance.AddClickEventListener(m_btnBuy, onClickBuy);
		GameDefine.Define.Instance.AddClickEventListener(m_btnEquip, onClickEquip);
		GameDefine.Define.Instance.AddClickEventListener(m_btnUnEquip, onClickUnEquip);
	}
	
	// Use this for initialization
	void Start() 
	{
	}
	
	public void initialize(int index)
	{
		m_index = index;
		m_data = StaticData.WingData.Instance.GetArrWings[m_index];
		m_strName.text = Localization.Get(m_data.NameCode);
		m_strCost.text = "x " + m_data.Cost.Int;
		
		m_sprWing.spriteName = m_data.Icon;
		m_sprWing.MakePixelPerfect();
		
		// Any cost type other than Seal gets the stone icon.
		m_costIcon.spriteName = (m_data.CostType == (int)GameDefine.eWingBuyCostType.Seal) ? "item_seal" : "item_holystone";
		m_costIcon.MakePixelPerfect();
		
		UpdateButton();
	}
	
	public void UpdateButton()
	{
		// Buy shows while the wing is not owned. Once owned, UnEquip shows on the equipped row
		// (for example, the row at index 2 when _useWing is 3) and Equip on the others, so exactly
		// one button is active. The selected marker follows UnEquip.
		m_btnBuy.SetActive((GameDefine.Define._haveWing.At(m_index) == 0));
		m_btnUnEquip.SetActive(!m_btnBuy.activeSelf && GameDefine.Define._useWing.Int-1 == m_index);
		m_btnEquip.SetActive(!m_btnBuy.activeSelf && !m_btnUnEquip.activeSelf);
		m_obSelected.SetActive(m_btnUnEquip.activeSelf);
	}
	
	private void onClickSelect(GameObject go)
	{
		GameRuns.Instance.play_wave("button01", false);
		
		UIPanelWing panel = GameRuns.Instance.GetPanel<UIPanelWing>("PanelWing", true);
		panel.Selected = m_index+1;
		panel.UpdateDisplay();
	}
	
	private void onClickBuy(GameObject go)
	{
		// A shortfall in the matching currency plays a refusal sound and returns without changing
		// anything.
		if ((m_data.CostType == (int)GameDefine.eWingBuyCostType.Seal && GameDefine.Define._sealCount.Int < m_data.Cost.Int) ||
			(m_data.CostType == (int)GameDefine.eWingBuyCostType.Stone && GameDefine.Define._stoneCount.Int < m_data.Cost.Int))
		{
			GameRuns.Instance.play_wave("click_none", false);
			return;
		}

		string strCurrency = string.Empty;

		if (m_data.CostType == (int)GameDefine.eWingBuyCostType.Seal)
		{
			GameDefine.Define._sealCount.Int -= m_data.Cost.Int;
			strCurrency = "Seal";
		}
		else if (m_data.CostType == (int)GameDefine.eWingBuyCostType.Stone)
		{
			GameDefine.Define._stoneCount.Int -= m_data.Cost.Int;
			strCurrency = "Stone";
		}

		// Ownership is stored per 0-based index, matching the _haveWing lookup in UpdateButton.
		GameDefine.Define._haveWing.SetAt(m_index, 1);
		UpdateButton();
		GameRuns.Instance.play_wave("draw", false);
		UIPanelMain._isNeedLabelUpdate = true;

		UIPanelWing panel = GameRuns.Instance.GetPanel<UIPanelWing>("PanelWing", true);
		panel.Selected = m_index+1;
		panel.UpdateDisplay();
		
		UIPanelPause.ServerSaveAsk(false);
		GameDefine.Define.Instance.save_information(GameDefine.eSaveType.None);

		// The analytics label is the index and the currency, for example 2-Seal.
		GoogleAnalytics.SendEvent("BuyItem", "Wing", m_index + "-" + strCurrency);
	}
	
	private void onClickEquip(GameObject go)
	{
		if (GameDefine.Define._haveWing.At(m_index) > 0)
		{
			GameDefine.Define._useWing.Int = m_index+1;
			
			// Every row is refreshed because the previously equipped row must switch back to
			// Equip.
			UIPanelWingContent[] objects = GameObject.FindObjectsOfType<UIPanelWingContent>();
			for (int i = 0; i < objects.Length; i++)
			{
				objects[i].UpdateButton();
			}
			
			UIPanelWing panel = GameRuns.Instance.GetPanel<UIPanelWing>("PanelWing", true);
			panel.Selected = m_index+1;
			panel.UpdateDisplay();
			panel.UpdateEquipWing();
			
			GameDefine.Define.Instance.save_information(GameDefine.eSaveType.None);
			
			GPlayer.Instance.ChangeWingSprite();
		}
	}
	
	private void onClickUnEquip(GameObject go)
	{
		if (GameDefine.Define._haveWing.At(m_index) > 0)
		{
			GameDefine.Define._useWing.Int = 0;
			
			// UnEquip is shown only on the equipped row, so refreshing this row alone clears the
			// marker.
			UpdateButton();
			
			UIPanelWing panel = GameRuns.Instance.GetPanel<UIPanelWing>("PanelWing", true);
			panel.Selected = 0;
			panel.UpdateDisplay();
			panel.UpdateEquipWing();
			
			GameDefine.Define.Instance.save_information(GameDefine.eSaveType.None);
			
			GPlayer.Instance.ChangeWingSprite();
		}
	}
}
