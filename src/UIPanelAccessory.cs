/*
 * Runs the accessory bag screen. It lists AccessoryManager's items in a recycling scroll view,
 * shows the selected item's grade and buffs, and lets the player sell, equip into the pendant or
 * ring slot, unequip, sort, draw random items with seals or stones, or open the mix panel. State
 * is shared through GameDefine.Define counters (_pendant, _ring, _sealCount, _stoneCount) and the
 * Selected index. Show picks the first filled entry and fills the equip slots. The scroll view is
 * built a moment later, and its first cell layout clicks the preselected cell so the info box
 * matches the selection.
 */
using UnityEngine;

public class UIPanelAccessory : UIPanelBasic
{
    [SerializeField]
    private GameObject					m_btnExit;
    [SerializeField]
    private GameObject					m_btnSell;
    [SerializeField]					 
    private GameObject					m_btnMix;
    [SerializeField]					 
    private GameObject					m_btnUnEquip;
    [SerializeField]					 
    private GameObject					m_btnEquip;

    [SerializeField]					 
    private GameObject					m_btnSlotPendant;
    [SerializeField]					 
    private GameObject					m_btnSlotRing;
    [SerializeField]					 
    private GameObject[]				m_btnGacha;
                                         
    [SerializeField]					 
    private GameObject					m_btnBagSort;

    [SerializeField]
    private GameObject					m_obItemInfo;
    [SerializeField]
    private GameObject[]				m_obGrade;
    [SerializeField]
    private UILabel						m_strItemName;
    [SerializeField]
    private UILabel[]					m_strItemInfo;
    [SerializeField]
    private UILabel						m_strSellCost;
    [SerializeField]
    private UILabel						m_strStoneNum;
    [SerializeField]
    private UILabel						m_strSealNum;
    [SerializeField]
    private ItemSlot					m_slotPendant;
    [SerializeField]
    private ItemSlot					m_slotRing;
                                         
    [SerializeField]					 
    private UIScrollViewRecycle			m_scrollView;

    /// <summary>
    /// Index into AccessoryManager's item list for the shown item; -1 means nothing is chosen. The
    /// setter also switches between the Equip and UnEquip buttons, so assigning it keeps them in
    /// step.
    /// </summary>
    private int							m_selected;
    public int Selected
    {
        get { return m_selected; }
        set 
        {
            m_selected = value;
            // Equipped slots are stored as inventory index plus one, so zero means nothing
            // equipped; that is why Selected is compared with value minus one. With Selected of -1
            // nothing is chosen, so UnEquip stays hidden even when a slot is empty.
            m_btnUnEquip.SetActive(m_selected > -1 && (m_selected + 1 == GameDefine.Define._ring.Int || m_selected + 1 == GameDefine.Define._pendant.Int));
            m_btnEquip.SetActive(!m_btnUnEquip.activeSelf);
        }
    }
    /// <summary>
    /// Draw prices: seal draws cost 50 or 200 and stone draws cost 25 or 100. onClickGacha checks
    /// the balance against these and onGachaItem deducts them, keyed by button index 0 to 3.
    /// </summary>
    private AntiHackInt			m_GachaSealCost1 = new AntiHackInt(50);
    private AntiHackInt			m_GachaSealCost2 = new AntiHackInt(200);
    private AntiHackInt			m_GachaStoneCost1 = new AntiHackInt(25);
    private AntiHackInt			m_GachaStoneCost2 = new AntiHackInt(100);

    /// <summary>
    /// Seal refund for each grade, indexed by grade minus one. Start fills all seven entries.
    /// </summary>
    private AntiHackIntArray	m_sellCost = new AntiHackIntArray(7);
    /// <summary>
    /// True from OnEnable until the first cell layout auto-selects the chosen item, so that happens
    /// once per opening and not on every later cell refresh.
    /// </summary>
    private bool m_first;
    // Use this for initialization

    void Awake()
    {
        GameDefine.Define.Instance.AddClickEventListener(m_btnExit, onClickExit);
        GameDefine.Define.Instance.AddClickEventListener(m_btnSell, onClickSell);
        GameDefine.Define.Instance.AddClickEventListener(m_btnMix, onClickMix);
        GameDefine.Define.Instance.AddClickEventListener(m_btnUnEquip, onClickUnEquip);
        GameDefine.Define.Instance.AddClickEventListener(m_btnEquip, onClickEquip);

        GameDefine.Define.Instance.AddClickEventListener(m_btnSlotPendant, onClickSlotPendant);
        GameDefine.Define.Instance.AddClickEventListener(m_btnSlotRing, onClickSlotRing);
        GameDefine.Define.Instance.AddClickEventListener(m_btnBagSort, onClickBagSort);
        
        // Only the first four draw buttons get a listener. onClickGacha maps indices 0 and 1 to
        // seals and 2 and 3 to stones.
        for (int i = 0; i < 4; ++i)
        {
            GameDefine.Define.Instance.AddClickEventListener(m_btnGacha[i], onClickGacha);
        }

        // The scroll view calls back into this panel to build cells. Only cell layout does any
        // work; the other callbacks are empty.
        m_scrollView.getProfileImage = GetProfileImage;
        m_scrollView.cellForRowAtIndexPath = CellForRowAtIndexPathDelegate;
        m_scrollView.removeCellContents = RemoveCellContentsDelegate;
        m_scrollView.requestNextInformation = RequestNextInformationDelegate;
        m_scrollView.requestPrevInformation = RequestPrevInformationDelegate;
        m_scrollView.onDragFinished = onDragFinishedDelegate;
        m_scrollView.onCompleteAsyncInitialize = onCompleteAsyncInitializeDelegate;
        
        return;
    }

    void Start()
    {
        // For example, a grade 3 item reads index 2, so selling it returns 5 seals; a grade 7 item
        // returns 128.
        m_sellCost.SetAt(0, 2);
        m_sellCost.SetAt(1, 4);
        m_sellCost.SetAt(2, 5);
        m_sellCost.SetAt(3, 16);
        m_sellCost.SetAt(4, 32);
        m_sellCost.SetAt(5, 64);
        m_sellCost.SetAt(6, 128);
    }

    void OnEnable()
    {
        // Each opening starts with nothing selected and re-arms the one-time auto-selection. The
        // game stays paused for as long as the panel is enabled.
        Selected = -1;
        m_first = true;
        GameRuns.Instance.SetGamePause(true);
        return;
    }

    void OnDisable()
    {
        GameRuns.Instance.SetGamePause(false);
        return;
    }
    // Update is called once per frame
    void Update()
    {
        // Back closes this panel only when neither the mix panel nor the mix result is active, so
        // it never closes underneath them.
        if (isClickBackSpaceKey())
        {
            UIPanelAccessoryMix mix = FindObjectOfType<UIPanelAccessoryMix>();
            UIPanelAccessoryMixResult mixResult = FindObjectOfType<UIPanelAccessoryMixResult>();
            
            if (mix == null || !mix.gameObject.activeSelf)
            {
                if (mixResult == null || !mixResult.gameObject.activeSelf)
                {
                    OnOut();
                }
            }
        }
        return;
    }

    public void InitializeScrollView()
    {
        // One extra cell past the inventory count is added while the bag is below SLOTMAX.
        // CellForRowAtIndexPathDelegate turns any index past the item list into the bag-extension
        // cell, so 20 slots with a larger maximum give 21 cells.
        int numCells = GameDefine.Define._invenCount.Int;
        if (numCells < GameDefine.Define.SLOTMAX)
            numCells += 1;

        m_scrollView.initialize(numCells);
        m_scrollView.isRemoveAllWhenDisable = false;
        SetLabelUpdate();
    }

    public void Show()
    {
        // Preselects the first inventory index whose itemID is above zero. If there is none,
        // Selected stays at the -1 set in OnEnable.
        for (int i = 0; i < AccessoryManager.Instance.GetItems.Count; ++i)
        {
            if (AccessoryManager.Instance.GetItems[i].itemID > 0)
            {
                Selected = i;
                break;
            }
        }

        m_obItemInfo.SetActive(AccessoryManager.Instance.GetItemCount() > 0);

        // Equipped values are inventory index plus one. A value of zero hides the slot, and any
        // other value loads the item at value minus one.
        m_slotPendant.gameObject.SetActive(GameDefine.Define._pendant.Int > 0);
        if (m_slotPendant.gameObject.activeSelf)
            m_slotPendant.initialize(AccessoryManager.Instance.GetItem(GameDefine.Define._pendant.Int - 1));

        m_slotRing.gameObject.SetActive(GameDefine.Define._ring.Int > 0);
        if (m_slotRing.gameObject.activeSelf)
            m_slotRing.initialize(AccessoryManager.Instance.GetItem(GameDefine.Define._ring.Int - 1));
        
        // The scroll view is built 0.1 seconds later through Unity's by-name Invoke, so the string
        // must stay equal to the method name.
        Invoke("InitializeScrollView", 0.1f);
        return;
    }

    public void RestoreScrollView()
    {
        m_scrollView.RestoreItems(false);
        return;
    }

    private int GetItemSellCost(AccessoryManager.iAccessory item)
    {
        // Empty entries (itemID zero or below) are worth nothing. Other items look up m_sellCost
        // at grade minus one, so grades must lie between 1 and 7.
        return item.itemID > 0 ? m_sellCost.At(item.grade.Int - 1) : 0;
    }

    private void SetLabelUpdate()
    {
        m_strStoneNum.text = GameDefine.Define._stoneCount.Int.ToString();
        m_strSealNum.text = GameDefine.Define._sealCount.Int.ToString();
        // The sell price label changes only when an item is selected; otherwise it keeps its
        // previous text.
        if( Selected > -1)
        {
            AccessoryManager.iAccessory item = AccessoryManager.Instance.GetItem(Selected);
            m_strSellCost.text = "x" + GetItemSellCost(item);
        }
        return;
    }

    /// <summary>
    /// True when the selected index is the equipped ring or pendant, using the same index-plus-one
    /// encoding as the Selected setter.
    /// </summary>
    private bool isCurEquipAccessory()
    {
        if (Selected + 1 == GameDefine.Define._ring.Int)
            return true;

        if (Selected + 1 == GameDefine.Define._pendant.Int)
            return true;

        return false;
    }

    public void UpdateItemInfo(AccessoryManager.iAccessory item)
    {
        // Items whose ID is missing from the static item table, empty entries included, hide the
        // info box instead.
        if( StaticData.ItemData.Instance.GetArrItem.ContainsKey(item.itemID))
        {
            m_obItemInfo.SetActive(true);
            
            int grade = item.grade.Int;
            // Grade 7 lights only the grade markers from index 6 on. Lower grades light the first
            // markers, so grade 3 lights markers 0, 1 and 2.
            if( grade == 7)
            {
                for(int i = 0; i < m_obGrade.Length; ++i)
                    m_obGrade[i].SetActive(i >= 6);
            }
            else
            {
                for(int i = 0; i < m_obGrade.Length; ++i)
                    m_obGrade[i].SetActive(i < item.grade.Int);
            }   
            
            StaticData.iItem data = StaticData.ItemData.Instance.GetArrItem[item.itemID];
            
            m_strItemName.text = Localization.Get(data.NameCode);

            // An equipped item can be neither sold nor equipped again.
            GameDefine.Define.Instance.SetButtonEnable(m_btnSell, !isCurEquipAccessory());            
            GameDefine.Define.Instance.SetButtonEnable(m_btnEquip, !isCurEquipAccessory());
            
            for (int i = 0; i < m_strItemInfo.Length; ++i)
            {
                // Buff line i shows only when i is below the grade and the buff type is set. A
                // grade 2 item therefore shows at most two lines, even if later buff entries hold
                // values.
                m_strItemInfo[i].gameObject.SetActive(i < item.grade.Int && item.buff[i] > 0);
                
                if( m_strItemInfo[i].gameObject.activeSelf )
                {
                    // Each buff type picks its localized label and whether the value gets a
                    // percent sign. Types without a case keep the label's earlier text.
                    switch ((GameDefine.eBuffType)item.buff[i] )
                    {
				    case GameDefine.eBuffType.Attack_Point:	 m_strItemInfo[i].text = string.Format("{0} {1}", Localization.Get("AttackPower"), item.point.At(i));	break;
				    case GameDefine.eBuffType.Attack_Percent:m_strItemInfo[i].text = string.Format("{0} {1}%", Localization.Get("AttackPower"), item.point.At(i));	break;
				    case GameDefine.eBuffType.Health_Point:	 m_strItemInfo[i].text = string.Format("{0} {1}", Localization.Get("HealthPoint"), item.point.At(i));	break;
				    case GameDefine.eBuffType.Health_Percent:m_strItemInfo[i].text = string.Format("{0} {1}%", Localization.Get("HealthPoint"), item.point.At(i));	break;
				    case GameDefine.eBuffType.Critical_Percent:m_strItemInfo[i].text = string.Format("{0} {1}%", Localization.Get("CriticalPoint"), item.point.At(i)); break;
				    case GameDefine.eBuffType.Critical_Damage:m_strItemInfo[i].text = string.Format("{0} {1}%", Localization.Get("CriticalPower"), item.point.At(i)); break;
				    case GameDefine.eBuffType.Avoid_Percent:m_strItemInfo[i].text = string.Format("{0} {1}%", Localization.Get("AvoidPoint"), item.point.At(i)); break;
				    case GameDefine.eBuffType.ObtainGold_Percent: m_strItemInfo[i].text = string.Format("{0} {1}%", Localization.Get("ObtainGoldKill"), item.point.At(i)); break;
				    case GameDefine.eBuffType.AttackSpeed:	 m_strItemInfo[i].text = string.Format("{0} {1}%", Localization.Get("AttackSpeed"), item.point.At(i)); break;
				    case GameDefine.eBuffType.HealthRegen:	 m_strItemInfo[i].text = string.Format("{0} {1}", Localization.Get("AutoRegen"), item.point.At(i)); break;
				    case GameDefine.eBuffType.ColleagueLvAdd:m_strItemInfo[i].text = string.Format("{0} +{1}", Localization.Get("ColleagueLvUP"), item.point.At(i)); break;
                    }
                }
            }
            SetLabelUpdate();
        }
        else
        {
            m_obItemInfo.SetActive(false);
            return;
        }   
    }

    /// <summary>
    /// Carries out a paid draw. i is the button index from onClickGacha, which has already checked
    /// the balance and chosen the grade and kind.
    /// </summary>
    private void onGachaItem(int i, int grade, bool isNeck)
    {
        int cost = 0;
        switch (i)
        {
        case 0: cost = m_GachaSealCost1.Int;	GameDefine.Define._sealCount.Int -= cost; break;
        case 1: cost = m_GachaSealCost2.Int;	GameDefine.Define._sealCount.Int -= cost; break;
        case 2: cost = m_GachaStoneCost1.Int;	GameDefine.Define._stoneCount.Int -= cost; break;
        case 3: cost = m_GachaStoneCost2.Int;	GameDefine.Define._stoneCount.Int -= cost; break;
        }
        // Both counts are clamped at zero after the deduction.
        if (GameDefine.Define._sealCount.Int < 0) GameDefine.Define._sealCount.Int = 0;
        if (GameDefine.Define._stoneCount.Int < 0) GameDefine.Define._stoneCount.Int = 0;

        UIPanelMain._isNeedLabelUpdate = true;

        AccessoryManager.iAccessory item = new AccessoryManager.iAccessory();
        // The index returned by CreateItem is not used; item is filled through ref and shown
        // below.
        if (AccessoryManager.Instance.CreateItem(grade, isNeck, ref item) > -1)
        {

        }
        // Only the 200-seal and 100-stone draws reach a cost of 100, so only they ask for a server
        // save.
        if (cost >= 100) UIPanelPause.ServerSaveAsk();
        GameDefine.Define.Instance.save_information();
        RestoreScrollView();
        SetLabelUpdate();
        GameRuns.Instance.play_wave("draw", false);
        UIPanelAccessoryMixResult result = GameRuns.Instance.GetPanel<UIPanelAccessoryMixResult>("PanelAccessoryMixResult");
        result.Show(item);
        UpdateItemInfo(item);
		
        // Button indices 0 and 1 are reported as seal purchases, and 2 and 3 as stone purchases.
        GoogleAnalytics.SendEvent ("BuyItem", "Accessory", i == 0 || i == 1 ? "Seal" : "Stone", cost);// sending event
        return;
    }

    /// <summary>
    /// Confirm callback of the sell message box. It re-reads the item at Selected when confirmed
    /// and acts only if that entry still holds an item. The sale adds the grade's seal value,
    /// clears the entry and drops the selection.
    /// </summary>
    private void onItemSellOK()
    {
        AccessoryManager.iAccessory item = AccessoryManager.Instance.GetItem(Selected);
        if (item.itemID > 0)
        {
            GameRuns.Instance.play_wave("sell", false);
            GameDefine.Define._sealCount.Int += GetItemSellCost(item);
            AccessoryManager.Instance.ResetItem(Selected);
            
            RestoreScrollView();
            Selected = -1;

            GameDefine.Define.Instance.save_information();

            SetLabelUpdate();
            UIPanelMain._isNeedLabelUpdate = true;
        }
    }

    /// <summary>
    /// Both buttons are turned on first so the Selected setter decides which one stays visible. The
    /// cell's click handler then moves focus and fills the info box.
    /// </summary>
    public void onSelectItem(int indexPath, UIPanelAccessoryContent cell)
    {
        m_btnEquip.SetActive(true);
        m_btnUnEquip.SetActive(true);

        Selected = indexPath;

        cell.onClickSelect(cell.gameObject);

        SetLabelUpdate();

        return;
    }

    private string GetProfileImage(UIScrollViewRecycle scrollView, int indexPath)
    {
        return string.Empty;
    }

    private void CellForRowAtIndexPathDelegate(UIScrollViewRecycle scrollView , UIScrollViewRecycleContent content, int indexPath)
    {
        if (indexPath < AccessoryManager.Instance.GetItems.Count)
        {
            UIPanelAccessoryContent cell = (UIPanelAccessoryContent)content.cell;

            cell.initialize(indexPath);

            // On the first layout after opening, the preselected cell is clicked from code so the
            // info box matches it. Clearing m_first stops later layouts from repeating this.
            if (m_first && Selected == indexPath)
            {
                onSelectItem(indexPath, cell);
                m_first = false;
            }
        }
        else
        {
            // Indices past the item list become the bag-extension cell.
            UIPanelAccessoryContent cell = (UIPanelAccessoryContent)content.cell;

            cell.initializeAddType();
        }
        
        return;
    }

    private void RemoveCellContentsDelegate(UIScrollViewRecycle scrollView , int indexPath)
    {
        return;
    }

    private void RequestNextInformationDelegate(UIScrollViewRecycle scrollView)
    {
        return;
    }

    private void RequestPrevInformationDelegate(UIScrollViewRecycle scrollView)
    {
        return;
    }

    private void onDragFinishedDelegate()
    {
        return;
    }

    private void onCompleteAsyncInitializeDelegate()
    {
        return;
    }

    private void onClickExit(GameObject go)
    {
        OnOut();
        return;
    }

    private void onClickSell(GameObject go)
    {
        // Selling asks for confirmation first; the sale itself happens in onItemSellOK.
        if (Selected > -1)
        {
            AccessoryManager.iAccessory item = AccessoryManager.Instance.GetItem(Selected);
            if (item.itemID > 0)
            {
                int cost = GetItemSellCost(item);
                
                string itemName = Localization.Get(StaticData.ItemData.Instance.GetArrItem[item.itemID].NameCode);
                
                UIPanelMessageBox msg = GameRuns.Instance.GetPanel<UIPanelMessageBox>("PanelMessageBox");

                msg.Show(UIPanelMessageBox.eType.TowButto, Localization.Get("OK"), Localization.Get("ItemSell", itemName), onItemSellOK);
            }
        }
        
        return;
    }

    private void onClickMix(GameObject go)
    {
        if (Selected > -1)
        {
            AccessoryManager.iAccessory item = AccessoryManager.Instance.GetItem(Selected);
            // Grade 7 items cannot be mixed further. The mix panel lists candidates of the same
            // grade and kind as the selected item.
            if (item.grade.Int < 7)
            {
                UIPanelAccessoryMix mix = GameRuns.Instance.GetPanel<UIPanelAccessoryMix>("PanelAccessoryMix");
                mix.Show(Selected);
            }
        }
        return;
    }

    private void onClickUnEquip(GameObject go)
    {
        if (Selected > -1)
        {
            AccessoryManager.iAccessory item = AccessoryManager.Instance.GetItem(Selected);
            StaticData.iItem data = StaticData.ItemData.Instance.GetArrItem[item.itemID];
            // The item's kind in the static table decides whether the pendant or the ring slot is
            // cleared. Storing 0 marks that slot as empty.
            if (data.Type == (int)GameDefine.eItemKind.Neck)
            {
                m_slotPendant.empty();
                GameDefine.Define._pendant.Int = 0;
            }
            else if (data.Type == (int)GameDefine.eItemKind.Ring)
            {
                m_slotRing.empty();
                GameDefine.Define._ring.Int = 0;
            }            
            
            m_btnUnEquip.SetActive(false);
            m_btnEquip.SetActive(true);
            // Refreshes the cell so its equipped check mark is cleared.
            m_scrollView.GetCell(Selected).Restore();
            // Unequipping can change health bonuses too, so maximum health is recalculated.
            GPlayer.Instance.UpdateMaxHealthPoint(true);
            GameDefine.Define.Instance.save_information();
            UIPanelMain._isNeedLabelUpdate = true;
            GameDefine.Define.Instance.SetButtonEnable(m_btnSell, !isCurEquipAccessory());
        }
        return;
    }

    private void onClickEquip(GameObject go)
    {
        if (Selected > -1)
        {
            // Keeps the previously equipped value (inventory index plus one) so its cell can drop
            // its check mark. For example, a pendant stored as 3 (index 2) replaced by index 5
            // sets the pendant to 6 and refreshes cells 2 and 5.
            int oldSelect = 0;
            AccessoryManager.iAccessory item = AccessoryManager.Instance.GetItem(Selected);
            StaticData.iItem data = StaticData.ItemData.Instance.GetArrItem[item.itemID];
            
            if (data.Type == (int)GameDefine.eItemKind.Neck)
            {
                m_slotPendant.gameObject.SetActive(true);
                m_slotPendant.initialize(item);
                oldSelect = GameDefine.Define._pendant.Int;
                GameDefine.Define._pendant.Int = Selected + 1;
            }
            else if (data.Type == (int)GameDefine.eItemKind.Ring)
            {
                m_slotRing.gameObject.SetActive(true);
                m_slotRing.initialize(item);
                oldSelect = GameDefine.Define._ring.Int;
                GameDefine.Define._ring.Int = Selected + 1;
            }
            
            
            m_btnUnEquip.SetActive(true);
            m_btnEquip.SetActive(false);
            if (oldSelect > 0)
                m_scrollView.GetCell(oldSelect - 1).Restore();
            m_scrollView.GetCell(Selected).Restore();
            GPlayer.Instance.UpdateMaxHealthPoint(true);
            UIPanelMain._isNeedLabelUpdate = true;

            GameDefine.Define.Instance.save_information();
            GameDefine.Define.Instance.SetButtonEnable(m_btnSell, !isCurEquipAccessory());
        }
        return;
    }

    private void onClickSlotPendant(GameObject go)
    {
        return;
    }

    private void onClickSlotRing(GameObject go)
    {
        return;
    }

    private void onClickBagSort(GameObject go)
    {
        // Sorting runs only when there is at least one item. Afterwards the first entry is
        // selected and shown, and the new order is saved.
        if (AccessoryManager.Instance.GetItemCount() > 0)
        {
            AccessoryManager.Instance.SortItemSlot();
            m_scrollView.RestoreItems(false);
            Selected = 0;
            UpdateItemInfo(AccessoryManager.Instance.GetItems[0]);
            GameDefine.Define.Instance.save_information();
        }
        return;
    }

    private void onClickGacha(GameObject go)
    {
        // A full bag blocks every draw before any currency is checked.
        if (AccessoryManager.Instance.isBagFull())
        {
            // not enough inventory
            GameRuns.Instance.ShowOneButtonMessagebox(Localization.Get("OK"), Localization.Get("BagFull") , null);
            
            return;
        }

        for (int i = 0; i < m_btnGacha.Length; ++i)
        {
            // The clicked object is matched against the draw button array to find its index.
            if (go == m_btnGacha[i] )
            {
                switch (i)
                {
                    case 0:
                    case 2:
                        {
                            // Without enough seals or stones, the click is ignored silently.
                            if (i == 0 && GameDefine.Define._sealCount.Int < m_GachaSealCost1.Int)
                                return;
                            if (i == 2 && GameDefine.Define._stoneCount.Int < m_GachaStoneCost1.Int)
                                return;

                            int grade = 0;
                            // Integer Random.Range excludes its maximum, so it returns 0 to 999,
                            // and an even value, half the time, sets isNeck.
                            bool isNeck = UnityEngine.Random.Range(0, 1000) % 2 == 0 ? true : false;

                            // Cheap draws: rolls 0-39 give grade 1 (40%), 40-69 grade 2 (30%),
                            // 70-89 grade 3 (20%) and 90-99 grade 4 (10%).
                            int rand = Random.Range(0, 100);
                            if (rand < 40)
                                grade = 1;
                            else if (rand < 70)
                                grade = 2;
                            else if (rand < 90)
                                grade = 3;
                            else
                                grade = 4;
                            
                            onGachaItem(i, grade, isNeck);
                        } break;
                    case 1:
                    case 3:
                        {
                            if (i == 1 && GameDefine.Define._sealCount.Int < m_GachaSealCost2.Int)
                                return;
                            if (i == 3 && GameDefine.Define._stoneCount.Int < m_GachaStoneCost2.Int)
                                return;

                            int grade = 0;
                            bool isNeck = UnityEngine.Random.Range(0, 1000) % 2 == 0 ? true : false;

                            // Costly draws: rolls 0-29 give grade 2 (30%), 30-68 grade 3 (39%),
                            // 69-90 grade 4 (22%), 91-96 grade 5 (6%) and 97-99 grade 6 (3%). No
                            // draw yields grade 1 or 7.
                            int rand = Random.Range(0, 100);
                            if (rand < 30)
                                grade = 2;
                            else if (rand < 69)
                                grade = 3;
                            else if (rand < 91)
                                grade = 4;
                            else if (rand < 97)
                                grade = 5;
                            else
                                grade = 6;
                            
                            onGachaItem(i, grade, isNeck);
                        } break;
                }
                break;
            }
        }
        return;
    }
}
