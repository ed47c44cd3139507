/*
 * One row in the ability list. initialize stores the iAbility, picks the seal or holy stone icon
 * by GoldType and shows the promotion button for ID 0 or the upgrade button otherwise. It also
 * records the value that row watches: the stage for ID 0, otherwise the seal or stone count.
 * FixedUpdate compares that value each physics step and refreshes labels and button enablement
 * only when it changes. An upgrade spends seals or stones as given by GetNeedSealCount, raises
 * _abilityLv, pushes new values into some GPlayer stats, saves, and reports two abilities to
 * analytics. Promotion opens the rebirth confirmation panel instead.
 */
using UnityEngine;
using System;
using StaticData;

public class UIPanelContentAbility : MonoBehaviour {

    [SerializeField]
    UITexture m_texPortrait;
    [SerializeField]
    UISprite m_goldIcon;
    [SerializeField]
    UILabel m_strName;
    [SerializeField]
    UILabel m_strDesc;
    [SerializeField]
    UILabel m_strSealNum;
    [SerializeField]
    UILabel m_strUpgradePoint;
    [SerializeField]
    GameObject m_btnPromotion;
    [SerializeField]
    GameObject m_btnUpgrade;
    [SerializeField]
    GameObject m_obIcon;

    iAbility m_data;

    void Awake()
    {
        GameDefine.Define.Instance.AddClickEventListener(m_btnPromotion, onClickPromotion);
        GameDefine.Define.Instance.AddClickEventListener(m_btnUpgrade, onClickUpgrade);
    }

    void Start () {
	
	}

    void OnEnable()
    {
        // Opening an ability row hides the rebirth notice on the foreground.
        if(UIPanelForeground.Instance.obNoticRebirth.activeSelf)
        {
            UIPanelForeground.Instance.obNoticRebirth.SetActive(false);
        }
    }

    /// <summary>
    /// Last seen stage, seal count or stone count, depending on ID and GoldType, so the row redraws
    /// only on a change.
    /// </summary>
    int m_lastWatchedValue;
    void FixedUpdate()
    {

        // Same split as initialize: ID 0 watches the stage, other IDs watch the currency their
        // GoldType uses.
        if (m_data.ID> 0)
        {
            if (m_data.GoldType == 0)
            {
                if(m_lastWatchedValue != GameDefine.Define._sealCount.Int)
                {
                    m_lastWatchedValue = GameDefine.Define._sealCount.Int;
                    UpdateUpgradeButton();
                }
            }
            else
            {
                if(m_lastWatchedValue != GameDefine.Define._stoneCount.Int)
                {
                    m_lastWatchedValue = GameDefine.Define._stoneCount.Int;
                    UpdateUpgradeButton();
                }
            }
        }
        else
        {
            if(m_lastWatchedValue != GameDefine.Define._stage.Int)
            {
                m_lastWatchedValue = GameDefine.Define._stage.Int;
                UpdateUpgradeButton();
            }
        }
    }

    void UpdateUpgradeButton()
    {
        UpdateLabelText();

        if (m_data.ID > 0)
        {
            if (null != m_btnUpgrade)
            {
                int needSealCount = GetNeedSealCount();

                if (m_data.GoldType == 0)
                {
                    GameDefine.Define.Instance.SetButtonEnable(m_btnUpgrade, GameDefine.Define._sealCount.Int >= needSealCount);
                }
                else
                {
                    GameDefine.Define.Instance.SetButtonEnable(m_btnUpgrade, GameDefine.Define._stoneCount.Int >= needSealCount);
                }
            }
        }
        else if( null != m_btnPromotion)
        {
            // Promotion is enabled from stage 100 upward, so stage 99 still leaves it disabled.
            GameDefine.Define.Instance.SetButtonEnable(m_btnPromotion, GameDefine.Define._stage.Int > 99);
        }
    }

    /// <summary>
    /// Re-runs setup with the stored ability, so initialize(data) must have been called first.
    /// </summary>
    public void initialize()
    {
        initialize(m_data);
    }

    public void initialize(iAbility data)
    {
        this.m_data = data;

        m_goldIcon.spriteName = m_data.GoldType == 0 ? "item_seal" : "item_holystone";
        m_goldIcon.MakePixelPerfect();

        // Seeding the watched value here means FixedUpdate does not redraw again on the next step.
        if (m_data.ID == 0)
        {
            m_lastWatchedValue = GameDefine.Define._stage.Int;
        }
        else
        {
            if (m_data.GoldType == 0)
            {
                m_lastWatchedValue = GameDefine.Define._sealCount.Int;
            }
            else
            {
                m_lastWatchedValue = GameDefine.Define._stoneCount.Int;
            }
        }

        // Only one of the two buttons is ever active for a row.
        m_btnPromotion.SetActive(m_data.ID == 0);
        m_btnUpgrade.SetActive(!m_btnPromotion.activeSelf);

        m_texPortrait.mainTexture = Resources.Load("Texture/Abiliity/" + m_data.IconName) as Texture;

        UpdateUpgradeButton();
    }
    
    void UpdateLabelText()
    {
        int level = GameDefine.Define._abilityLv.At(m_data.ID);

        if(m_data.ID == 0)
        {
            m_strName.text = Localization.Get(m_data.NameCode);
        }
        else
        {
            m_strName.text = Localization.Get(m_data.NameCode) + " Lv " + level;
        }

        m_strSealNum.text = "x " + GetNeedSealCount();

        // Ability 4 shows the restore amount gained by the next level, e.g. if level 3 restores 10
        // and level 4 restores 13, the label reads +3. Other abilities show UpdradePoint as a
        // percentage per level.
        if (m_data.ID == 4)
        {
            int curRecoverPoint = GPlayer.Instance.GetHealthRestorePointFromAbility( GameDefine.Define._abilityLv.At(4));
            int nextRecoverPoint = GPlayer.Instance.GetHealthRestorePointFromAbility(GameDefine.Define._abilityLv.At(4) + 1);
            m_strUpgradePoint.text = String.Format("+{0}", nextRecoverPoint - curRecoverPoint);
        }
        else
        {
            m_strUpgradePoint.text = String.Format("+{0}%", m_data.UpdradePoint);
        }

        if(m_data.ID == 0)
        {
            m_strDesc.text = Localization.Get(m_data.DescCode);
        }
        else if(m_data.ID == 4)
        {
            m_strDesc.text = Localization.Get(m_data.DescCode, GPlayer.Instance.GetHealthRestorePointFromAbility(GameDefine.Define._abilityLv.At(4)));
        }
        else
        {
            // The description scales linearly, e.g. UpdradePoint 5 at level 3 passes 15.
            m_strDesc.text = Localization.Get(m_data.DescCode, m_data.UpdradePoint * level);
        }

        // A MaxPoint of 0 means no cap. At the cap the cost and currency icon are hidden, and the
        // point label becomes a larger, repositioned MAX.
        if (m_data.MaxPoint > 0 && level >= m_data.MaxPoint)
        {
            m_strSealNum.gameObject.SetActive(false);
            m_obIcon.SetActive(false);
            m_strUpgradePoint.text = "MAX";
            m_strUpgradePoint.fontSize = 45;
            m_strUpgradePoint.transform.localPosition = new Vector3(0.0f, -8.0f, 0.0f);
        }

        
    }

    /// <summary>
    /// Cost is base plus step times level, e.g. base 10, step 5, level 3 → 25. Level 0, or any
    /// negative level, costs just the base.
    /// </summary>
    int GetNeedSealCount()
    {
        int level = GameDefine.Define._abilityLv.At(m_data.ID);
        int needSealCount = m_data.UseSealNumBase;
        if (level > 0)
        {
            needSealCount += m_data.UseSealNumUpgrade * level;
        }

        return needSealCount;
    }

    void onClickPromotion(GameObject go)
    {
        // Promotion is refused while the player state is past PERFECT_STOP in enum order, or while
        // a foreground fade is running.
        if(GPlayer.Instance.currentState > GPlayer.ePleyType.PERFECT_STOP)
        {
            return;
        }

        if(UIPanelForeground.Instance.isFadeRunning())
        {
            return;
        }

        UIPanelRebirthAsk panel = GameRuns.Instance.GetPanel<UIPanelRebirthAsk>("PanelRebirthAsk", true);
        panel.Show();
    }

    void onClickUpgrade(GameObject go)
    { 
        // The cap is checked first and affordability second, both before any currency is spent, so
        // a refused click changes nothing.
        int level = GameDefine.Define._abilityLv.At(m_data.ID);

        if (m_data.MaxPoint > 0 && level >= m_data.MaxPoint)
        {
            return;
        }

        int needSealCount = GetNeedSealCount();

        if (m_data.GoldType == 0)
        {
            if (GameDefine.Define._sealCount.Int < needSealCount)
            {
                return;
            }

            GameDefine.Define._sealCount.Int -= needSealCount;
        }
        else
        {
            if (GameDefine.Define._stoneCount.Int < needSealCount)
            {
                return;
            }

            GameDefine.Define._stoneCount.Int -= needSealCount;
        }
        

        GameRuns.Instance.play_wave("button_upgrade", false);

        // The level is raised only after payment has succeeded.
        GameDefine.Define._abilityLv.SetAt(m_data.ID, level + 1);


        // Labels refresh at once. The button's enabled state follows on the next FixedUpdate, once
        // the spent currency has changed the watched value.
        UpdateLabelText();
        UIPanelMain._isNeedLabelUpdate = true;
        GPlayer player = GPlayer.Instance;
        // Abilities 2, 3 and 4 recompute live GPlayer stats from the new level, and ability 8
        // restarts the main panel's quest menu coroutine.
        switch(m_data.ID)
        {
            case 2:
                player.attPoint = player.GetLastAttackPoint(false);
                break;
            case 3:
                player.maxHealthPoint = player.GetLastHealthPoint();
                break;
            case 4:
                player.healthRestorePoint = player.GetLastHealthRestorePoint();
                break;
            case 8:
                GameRuns.Instance.m_panelMain.StartCoroutine("UpdateQuestMenu", false);
                break;
        }

        // Seal upgrades save with AbilityUp, while stone upgrades save with None.
        GameDefine.Define.Instance.save_information(m_data.GoldType == 0 ? GameDefine.eSaveType.AbilityUp : GameDefine.eSaveType.None);
        if(m_data.ID == 11)
        {
            GoogleAnalytics.SendEvent(new string[] { "GameAction", "Ability", "GoldSpoon"});
        }
        else if(m_data.ID == (int)GameDefine.eAbilityType.IncreaseKeepTime)
        {
            GoogleAnalytics.SendEvent(new string[] { "GameAction", "Ability", "TimePosion" });
        }
    }
}
