/*
 * Drives one cell of the accessory bag scroll view, shown either as an item view (m_obType[0]) or
 * as the bag-extension view (m_obType[1]). The item view reads its entry from AccessoryManager by
 * index and marks it as equipped, focused or new. Clicking it selects the item on the accessory
 * panel, or starts the bag extension flow.
 */
using UnityEngine;

public class UIPanelAccessoryContent : UIScrollViewRecycleCell 
{
    [SerializeField]
    private GameObject[] 			m_obType;
    [SerializeField]
    private UILabel					m_strGrade;
    [SerializeField]
    private GameObject				m_obNormalGrade;
    [SerializeField]
    private GameObject				m_obSevenGrade;
    [SerializeField]
    private GameObject				m_obCheck;
    [SerializeField]
    private GameObject				m_obFocus;
    [SerializeField]
    private GameObject				m_obEnable;
    [SerializeField]
    private GameObject				m_obNew;

    /// <summary>
    /// Entry and index cached by the last initialize; onClickSelect passes them to the panel.
    /// </summary>
    private AccessoryManager.iAccessory	m_item;
    private int						m_indexPath;
    private bool					m_isNew;
    
    // Use this for initialization
    void Awake()
    {
        GameDefine.Define.Instance.AddClickEventListener(gameObject, onClickSelect);
    }

	void Start () 
    {
	
	}

    public override void RestoreUpdate()
    { 
	    // Only item cells are rebuilt on restore; the extension cell has nothing to refresh.
	    if(m_obType[0].activeSelf)
	        initialize(m_indexPath);
    }
    
    public void initializeAddType()
    {
        m_obType[0].SetActive(false);
        m_obType[1].SetActive(true);
    }

	public void initialize(int indexPath)
    {
        m_indexPath = indexPath;
        m_obType[0].SetActive(true);
        m_obType[1].SetActive(false);

        m_item = AccessoryManager.Instance.GetItems[indexPath];
        
        if (StaticData.ItemData.Instance.GetArrItem.ContainsKey(m_item.itemID) )
        {
            int grade = m_item.grade.Int;
            m_strGrade.text = grade.ToString();

            // Grades up to 6 show their number; grade 7 uses the separate seven-grade marker
            // instead.
            m_obNormalGrade.SetActive(grade <= 6);
            m_strGrade.gameObject.SetActive(m_obNormalGrade.activeSelf);
            m_obSevenGrade.SetActive(!m_obNormalGrade.activeSelf);
            m_profile.mainTexture = StaticData.ItemData.Instance.GetArrItem[m_item.itemID].GetIcon();
            m_obEnable.SetActive(true);
        }
        else
        {
            m_profile.mainTexture = null;
            m_obEnable.SetActive(false);
        }

        // Equipped slots store index plus one, so cell 4 is checked when the pendant or ring value
        // is 5.
        int select = m_indexPath + 1;
        m_obCheck.SetActive(select == GameDefine.Define._pendant.Int || select == GameDefine.Define._ring.Int);

        UIPanelAccessory acc = GameRuns.Instance.GetPanel<UIPanelAccessory>("PanelAccessory");
        m_obFocus.SetActive(m_indexPath == acc.Selected);

        // The new badge is tracked by a PlayerPrefs key per inventory index, which onClickSelect
        // deletes on first click.
        m_isNew = PlayerPrefs.HasKey("NewItem" + indexPath);
        m_obNew.SetActive(m_isNew);
        return;
    }

    // evnet handler 
    public void onClickSelect(GameObject go)
    {
        if (m_obType[1].activeSelf)
        {
            onClickAddSlot();
            return;
        }

        // Focus moves by scanning every cell in the scene and lighting only this one.
        UIPanelAccessoryContent[] items = FindObjectsOfType<UIPanelAccessoryContent>();
        foreach (UIPanelAccessoryContent content in items)
        {
            content.m_obFocus.SetActive(this == content);
        }

        UIPanelAccessory acc = GameRuns.Instance.GetPanel<UIPanelAccessory>("PanelAccessory");
        acc.Selected = m_indexPath;

        acc.UpdateItemInfo(m_item);

        if (m_isNew)
        {
            PlayerPrefs.DeleteKey("NewItem" + m_indexPath);
            m_obNew.SetActive(false);
            m_isNew = false;
        }
        return;
    }

    private void onClickAddSlot()
    {
        // If there are not enough stones, a message shows the required amount; otherwise the
        // extension confirmation panel opens.
        if( GameDefine.Define._stoneCount.Int < AccessoryManager.Instance.GetBagExtendCost() )
        {
            int Stone = AccessoryManager.Instance.GetBagExtendCost();
            GameRuns.Instance.ShowOneButtonMessagebox(Localization.Get("ExtendBagTitle"), Localization.Get("ExtendBag", Stone), null);
        }
        else
        {
            UIPanelInvenAddAsk ask = GameRuns.Instance.GetPanel<UIPanelInvenAddAsk>("PanelInvenAddAsk");
            ask.Show();
        }
    }
}
