/*
 * Handles a soul pickup. initialize builds the UI slot name from the number of soul types in the
 * next evolution and this soul's index. On arrival, Update adds one to that index's count, checks
 * whether the evolution notice should appear, and deactivates the object. A negative index makes
 * initialize do nothing, so m_isAlive stays false and the item never moves.
 */
using UnityEngine;
using EasyMotion2D;

public class GItemSoul : GItemObject
{
	// Private
	private int m_index;
    /// <summary>
    /// Static, so every soul pickup shares the one value that NextEvolution fills.
    /// </summary>
    private static StaticData.iEvolution m_nextEvolution = new StaticData.iEvolution();
    private StaticData.iEvolution m_next;

    // Mono

    void Awake()
    {
    }
    // Use this for initialization
    protected new void Start()
    {
        m_collider = GetComponent<BoxCollider>();
    }
    void OnEnable()
    {
        m_strSoundName = "take_soul";
    }

    public void initialize(StaticData.iEvolution next, int index)
    {

        if (index > -1)
        {
            m_index = index;

            // Common
            InitializeItemObject();

            // Mine
            int max_soul_cnt = 0;
            // Counts soul types above 0. For example, two types and index 1 give the slot
            // SoulPosition2_1.
            if (next.Soul1Type > 0) max_soul_cnt++;
            if (next.Soul2Type > 0) max_soul_cnt++;
            if (next.Soul3Type > 0) max_soul_cnt++;

            m_tposition = GPlayer.Instance.GetUIPosition(string.Format("SoulPosition{0}_{1}", max_soul_cnt, m_index));
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (GameDefine.Define._isPause)
            return;

        if (!m_isAlive)
            return;

        // Common
        if (UpdateItemDrop())
        {
            m_isAlive = false;

            // Read and written back through At and SetAt at this pickup's index.
            int _soulCnt = GameDefine.Define._seoulCount.At(m_index);

            GameDefine.Define._seoulCount.SetAt(m_index, _soulCnt + 1);

            CheckEnableNotic();

            UIPanelMain._isNeedLabelUpdate = true;
            gameObject.SetActive(false);
        }
    }

    #region Function
    /// <summary>
    /// Runs only when NextEvolution returns true. The costs above 0 set how many leading counts
    /// must meet their costs; for example, costs 5, 3, 0 need soul1 ≥ 5 and soul2 ≥ 3. If every
    /// cost is 0, isEnough stays false.
    /// </summary>
    void CheckEnableNotic()
    {
        int soul1 = GameDefine.Define._seoulCount.At(0);
        int soul2 = GameDefine.Define._seoulCount.At(1);
        int soul3 = GameDefine.Define._seoulCount.At(2);

        int max_soul_cnt = 0;

        if (StaticData.EvolutionData.Instance.NextEvolution(ref m_nextEvolution))
        {
            if (m_nextEvolution.Soul1Cost > 0) max_soul_cnt++;
            if (m_nextEvolution.Soul2Cost > 0) max_soul_cnt++;
            if (m_nextEvolution.Soul3Cost > 0) max_soul_cnt++;

            bool isEnough = false;
            // Check by max.
            if (max_soul_cnt == 1)
            {
                if (soul1 >= m_nextEvolution.Soul1Cost)
                    isEnough = true;
            }
            else if (max_soul_cnt == 2)
            {
                if (soul1 >= m_nextEvolution.Soul1Cost && soul2 >= m_nextEvolution.Soul2Cost)
                    isEnough = true;
            }
            else if (max_soul_cnt == 3)
            {
                if (soul1 >= m_nextEvolution.Soul1Cost && soul2 >= m_nextEvolution.Soul2Cost && soul3 >= m_nextEvolution.Soul3Cost)
                    isEnough = true;
            }

            // Coins must also cover the rebirth cost.
            if(isEnough && GameDefine.Define._coin.Long < m_nextEvolution.GetRebirthCost())
                isEnough = false;

            // The notice is only switched on; it is never cleared here.
            if (isEnough && !UIPanelForeground.Instance.obNoticEvolution.activeSelf)
            {
                UIPanelForeground.Instance.obNoticEvolution.SetActive(true);
            }
        }
    }
    #endregion

    void EndAnimation(SpriteAnimationEvent e)
    {
	}
}
