/*
 * Runs the accessory mix screen. Show lists the other items of the same grade and kind as a chosen
 * item, cloning a template entry for each into a grid. Picked candidates fill material slots
 * through SelectedMixMaterialItem, and clicking a filled slot returns it. When at least five slots
 * are filled, the mix button consumes every slotted item and creates one item a grade higher,
 * which the accessory panel then selects.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanelAccessoryMix : UIPanelBasic
{
    [SerializeField]
    private GameObject 			m_btnExit;
    [SerializeField]
    private GameObject 			m_btnMixOK;
    [SerializeField]
    private ItemSlot[]			m_slotMaterial;
    [SerializeField]
    private UIGrid				m_grid;
    [SerializeField]
    private GameObject			m_obContent;
    [SerializeField]
    private UIScrollBar			m_scrollBar;
    
    /// <summary>
    /// Holds the clones made by Show; OnDisable destroys them.
    /// </summary>
    private List<UIPanelAccessoryMixContent>	m_arrContent = new List<UIPanelAccessoryMixContent>();
    
    // Use this for initialization
    void Awake() 
    {
        GameDefine.Define.Instance.AddClickEventListener(m_btnExit, onClickExit);
        GameDefine.Define.Instance.AddClickEventListener(m_btnMixOK, onClickMixOK);

        for (int i = 0; i < m_slotMaterial.Length; ++i)
        {
            GameDefine.Define.Instance.AddClickEventListener(m_slotMaterial[i].gameObject, onClickSelectSlotMaterial);
        }
    }
	
	void Start () 
    { 
		
	}
    
    void OnEnable()
    {
        // Mixing starts disabled; SelectedMixMaterialItem enables it once enough slots are filled.
        GameDefine.Define.Instance.SetButtonEnable(m_btnMixOK, false);
    }

    void OnDisable()
    {
        foreach (UIPanelAccessoryMixContent item in m_arrContent)
        {
            DestroyImmediate(item.gameObject);
        }
        m_arrContent.Clear();
    }

	void Update()
    {
        UpdateBackSpaceKey();
	}
    // function
    public void Show(int select)
    {
        m_arrContent.Clear();
        
        AccessoryManager am = AccessoryManager.Instance;
        StaticData.ItemData itemData = StaticData.ItemData.Instance;
        AccessoryManager.iAccessory self = am.GetItem(select);

        if( self.itemID == 0 )
        {
            return;
        }

        m_obContent.SetActive(true);

        // Candidates share the selected item's grade and item type, skipping equipped entries. The
        // selected item itself also qualifies.
        for (int i = 0; i < am.GetItems.Count; ++i)
        {
            AccessoryManager.iAccessory item = am.GetItems[i];
            if (item.grade.Int == self.grade.Int)
            {
                if (itemData.GetArrItem[item.itemID].Type == itemData.GetArrItem[self.itemID].Type)
                {
                    if (i + 1 == GameDefine.Define._pendant.Int || i + 1 == GameDefine.Define._ring.Int)
                        continue;
                    // The template is active while cloning so the copies start active, and it is
                    // hidden again after the loop.
                    GameObject go = Instantiate(m_obContent);
                    // Names are the inventory index zero-padded to four digits, so index 12
                    // becomes "0012".
                    go.name = i.ToString("D4");
                    go.transform.parent = m_grid.transform;    
                    go.transform.localScale = Vector3.one;
                    go.transform.localPosition = Vector3.zero;
                    
                    UIPanelAccessoryMixContent content = go.GetComponent<UIPanelAccessoryMixContent>();
                    
                    content.initialize(item, i);

                    m_arrContent.Add(content);
                }
            }
            
        }
        m_obContent.SetActive(false);
        m_grid.repositionNow = true;
        m_scrollBar.value = 0.0f;

        for (int i = 0; i < m_slotMaterial.Length; ++i)
        {
            // -1 marks an unused slot.
            m_slotMaterial[i].Identity = -1;
            m_slotMaterial[i].gameObject.SetActive(false);
        }
    }

    
    public bool SelectedMixMaterialItem(int index)
    {
        bool isSelected = false;
        for (int i = 0; i < m_slotMaterial.Length; ++i)
        {
            // Places the inventory index in the first inactive slot and returns false when every
            // slot is already in use. The mix button turns on once five or more slots are filled.
            if (m_slotMaterial[i].gameObject.activeSelf == false)
            {
                m_slotMaterial[i].Identity = index;
                m_slotMaterial[i].initialize(AccessoryManager.Instance.GetItem(index));
                m_slotMaterial[i].gameObject.SetActive(true);
                isSelected = true;
                break;
            }
        }

        int activeCount = 0;
        for (int i = 0; i < m_slotMaterial.Length; ++i)
        {
            if (m_slotMaterial[i].gameObject.activeSelf)
            {
                ++activeCount;
            }
        }

        GameDefine.Define.Instance.SetButtonEnable(m_btnMixOK, activeCount >= 5);

        return isSelected;
    }
    private void onClickExit(GameObject go)
    {
        OnOut();
        return;
    }

    void onClickSelectSlotMaterial(GameObject go)
    {
        for (int i = 0; i < m_slotMaterial.Length; ++i)
        {
            // A slot is emptied only when a listed candidate matches its index. That candidate is
            // unselected, and the mix button is turned off after any removal.
            if (go == m_slotMaterial[i].gameObject && m_slotMaterial[i].gameObject.activeSelf && m_slotMaterial[i].Identity > -1)
            {
                foreach (UIPanelAccessoryMixContent content in m_arrContent)
                {
                    if (content.IndexPath == m_slotMaterial[i].Identity)
                    {
                        content.UnSelected();
                        
                        m_slotMaterial[i].Identity = -1;
                        m_slotMaterial[i].empty();
                        m_slotMaterial[i].gameObject.SetActive(false);
                        GameDefine.Define.Instance.SetButtonEnable(m_btnMixOK, false);
                        break;
                    }
                }
                break;
            }
        }
        return;
    }

    void onClickMixOK(GameObject go)
    {
        
        // Slot 0's item sets the kind and grade of the result. The grade rises by one, and nothing
        // happens past 7.
        AccessoryManager.iAccessory item = AccessoryManager.Instance.GetItem(m_slotMaterial[0].Identity);
        if (item.itemID > 0)
        {
            int grade = item.grade.Int + 1;
            bool isNeck = StaticData.ItemData.Instance.GetArrItem[item.itemID].Type == (int)GameDefine.eItemKind.Neck ? true : false;
            if (grade > 7)
            {
                return;
            }
            
            // Every slot's item is removed, slot 0's included, before the new item is created.
            for (int i = 0; i < m_slotMaterial.Length; ++i)
            {
                AccessoryManager.Instance.ResetItem(m_slotMaterial[i].Identity);
            }
            
            AccessoryManager.iAccessory newItem = new AccessoryManager.iAccessory();
            int index = AccessoryManager.Instance.CreateItem(grade, isNeck, ref newItem);
            
            // The accessory panel selects the new item's index and refreshes its list and info.
            UIPanelAccessory acc = GameRuns.Instance.GetPanel<UIPanelAccessory>("PanelAccessory");
            acc.Selected = index;
            acc.RestoreScrollView();
            acc.UpdateItemInfo(newItem);
            // Results of grade 4 and above ask for a server save.
            if( grade >= 4 )
                UIPanelPause.ServerSaveAsk();
            GameDefine.Define.Instance.save_information();
            UIPanelAccessoryMixResult result = GameRuns.Instance.GetPanel<UIPanelAccessoryMixResult>("PanelAccessoryMixResult");
            result.Show(newItem);
            
            OnOut();
            
        }
        return;
    }
}
