/*
 * Drives a ranking panel that pauses the game while open, shows placeholder rows, then fills the
 * top five, the player's own rank and the ranks just above and below from a server reply. The
 * reply is parsed into static lists on UIPanelRankingMain, which UpdateScreen reads back to draw
 * the near-rank rows, so Show can also redraw from that cached data without a new request. Two
 * repeating timers started in OnEnable and cancelled in OnDisable count down the event end and the
 * regeneration of ranking battles, both measured against timestamps held in GameDefine.Define.
 * Button clicks send the battle, reward and restore requests, and every callback hides the loading
 * bar that its click or Show turned on.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;
using NetCommon;

public class UIPanelRanking : UIPanelBasic 
{
    [SerializeField]
    GameObject m_btnExit;
    
    [SerializeField]
    GameObject m_btnBattle;
    
    [SerializeField]
    GameObject m_btnGetReward;
    
    [SerializeField]
    GameObject m_btnRestoreBattleCnt;
    
    [SerializeField]
    GameObject m_obCurrentReward;
    
    [SerializeField]
    GameObject[] m_obRewardSuperRebirthTicket;

    [SerializeField]
    UILabel m_strSuperTicket;
    
    [SerializeField]
    UILabel m_strCurrentRank;
    
    [SerializeField]
    UILabel m_strCurrentReward;
    
    [SerializeField]
    UILabel m_strRemainRankingEventTime;
    
    [SerializeField]
    UILabel m_strRemainTimeForTicketCnt;
    
    [SerializeField]
    UILabel m_strRemainTicketNum;
    
    /// <summary>
    /// Three labels, one per reward tier; Awake writes into exactly the first three.
    /// </summary>
    [SerializeField]
    UILabel[] m_strRewardRank;

    /// <summary>
    /// The top-five arrays need at least five labels, because Show writes five placeholder rows
    /// into each.
    /// </summary>
    [SerializeField]
    UILabel[] m_strTop5Name;
    
    [SerializeField]
    UILabel[] m_strTop5Point;
    
    /// <summary>
    /// Three rows of name and point labels for the near ranks. UpdateScreen fills them from index 0
    /// upward, and any row it does not reach stays hidden from Show's reset.
    /// </summary>
    [SerializeField]
    UILabel[] m_strNear3Name;
    
    [SerializeField]
    UILabel[] m_strNear3Point;

    /// <summary>
    /// Set only after the server accepts a battle start. OnDisable then leaves the game paused, and
    /// onClickBattle ignores further clicks.
    /// </summary>
    bool m_isEnterBattle = false;
    /// <summary>
    /// Cached from the last ranking reply so that the event-end timer can restore the ticket icons
    /// without the server.
    /// </summary>
    bool m_isEnableSuperRebirthTicket = false;

    #region Runtime Functions
    private void Awake()
    {
        GameDefine.Define.Instance.AddClickEventListener(m_btnExit,             onClickExit);
        GameDefine.Define.Instance.AddClickEventListener(m_btnBattle,           onClickBattle);
        GameDefine.Define.Instance.AddClickEventListener(m_btnGetReward,        onClickGetReward);
        GameDefine.Define.Instance.AddClickEventListener(m_btnRestoreBattleCnt, onClickRestoreBattleCnt);

        // Labels the three reward tiers 1 to 3 by passing i + 1 to the "Ranking" text and adding a
        // colon.
        for (int i = 0; i < 3; i++)
        {
            m_strRewardRank[i].text = Localization.Get("Ranking", (i + 1)) + ":";
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The back key closes the panel unless a nickname panel exists and is active, so that
        // panel handles the key instead.
        if (isClickBackSpaceKey())
        {
            UIPanelNickName ob_nick_name_panel = FindObjectOfType<UIPanelNickName>();

            if (ob_nick_name_panel == null || !ob_nick_name_panel.gameObject.activeSelf)
            {
                OnOut();
            }
        }
    }

    void OnEnable()
    {
        m_isEnterBattle = false;

        // Pauses the game while the panel is visible. OnDisable undoes this unless a battle was
        // started.
        GameRuns.Instance.SetGamePause(true);

        // Both timers first fire after 0.1 s and then every second, so the labels update almost at
        // once when the panel opens.
        InvokeRepeating("InvokeRemainTime", 0.1f, 1f);
        InvokeRepeating("InvokeRemainRankingEventTime", 0.1f, 1f);

        // The reward button and the battle button are mutually exclusive, and the current-reward
        // box follows the reward button.
        m_btnGetReward.SetActive(GameDefine.Define._isCanReward);
        m_btnBattle.SetActive(!m_btnGetReward.activeSelf);
        m_obCurrentReward.SetActive(m_btnGetReward.activeSelf);
        m_obRewardSuperRebirthTicket[0].SetActive(false);
        m_obRewardSuperRebirthTicket[1].SetActive(false);

        // The battle button is enabled only while at least one ranking battle remains.
        GameDefine.Define.Instance.SetButtonEnable(m_btnBattle, (GameDefine.Define._RankingRemainBattleCount > 0));

        int ticket_num = 1;
        m_strSuperTicket.text = Localization.Get("RebirthTicket", ticket_num);

        bool bShowBtnRestore = true;

        if (m_btnGetReward.activeSelf)
        {
            bShowBtnRestore = false;
        }

        // 일단 이상해서 invisible 처리합니다.
        bShowBtnRestore = false;

        m_btnRestoreBattleCnt.SetActive(bShowBtnRestore);
    }

    void OnDisable()
    {
        // When a battle has been entered, the pause stays in place for the mode switch done in
        // StartGameOfRankingCallback.
        if (!m_isEnterBattle)
        {
            GameRuns.Instance.SetGamePause(false);
        }

        CancelInvoke("InvokeRemainTime");
        CancelInvoke("InvokeRemainRankingEventTime");
    }
    #endregion

    #region Updating Function
    /// <summary>
    /// Passing true skips the network request and only redraws from the lists cached by an earlier
    /// ViewRankingInfoCallback. The default false resets every label to a placeholder and requests
    /// fresh data.
    /// </summary>
    public void Show(bool isDisableViewRanking = false)
    {
        if (!isDisableViewRanking)
        {
            // The middle near-rank row starts green because that is where the player's own entry
            // normally lands.
            m_strNear3Name[1].color = Color.green;
            m_strNear3Point[1].color = Color.green;
            m_strCurrentRank.text = Localization.Get("CurRanking", "-");
            m_strCurrentReward.text = "x0";
            m_strRemainTimeForTicketCnt.text = "00:00";
            m_strRemainRankingEventTime.text = Localization.Get("RankingRemainTime", "00:00");
            m_strRemainTicketNum.text = "x" + GameDefine.Define._RankingRemainBattleCount;

            for (int i = 0; i < 5; i++)
            {
                m_strTop5Name[i].text = string.Format("{0}.???????", i + 1);
                m_strTop5Point[i].text = Localization.Get("CurPoint", "0000");
            }

            // All near-rank rows are hidden until UpdateScreen decides which ones to show.
            for (int i = 0; i < 3; i++)
            {
                m_strNear3Name[i].gameObject.SetActive(false);
                m_strNear3Point[i].gameObject.SetActive(false);
            }

            GameRuns.Instance.ShowLoadingBar(true);

            // The reply arrives in ViewRankingInfoCallback, which also hides the loading bar
            // turned on just above.
            Server.Instance.ReqViewRankingInfo(GameDefine.Define._PID, GameDefine.Define._UserName, (int)GameDefine.Define._OSType, ViewRankingInfoCallback);
        }
        else
        {
            UpdateScreen();
        }
    }

    /// <summary>
    /// Fills the near-rank rows in order: the rank in front, then the player's own rank, then the
    /// rank behind. Each row is skipped if isExistInRank5 reports it as already in the top five.
    /// The whole block is skipped when the player is absent or is in the top five. For example, if
    /// the front entry is in the top five but the player is not, the player goes to row 0 and the
    /// back entry goes to row 1.
    /// </summary>
    void UpdateScreen()
    {
        int index = 0;

        if (UIPanelRankingMain._arrRankMe.Count > 0 && !UIPanelRankingMain.isExistInRank5(UIPanelRankingMain._arrRankMe[0]))
        {
            if (UIPanelRankingMain._arrRankFront.Count > 0 && !UIPanelRankingMain.isExistInRank5(UIPanelRankingMain._arrRankFront[0]))
            {
                UpdateScreenInfo(index++, UIPanelRankingMain._arrRankFront[0], false);
            }

            // The player's own row appears only with a positive point total.
            if (UIPanelRankingMain._arrRankMe[0].Point > 0)
            {
                UpdateScreenInfo(index++, UIPanelRankingMain._arrRankMe[0], true);
            }

            if (UIPanelRankingMain._arrRankBack.Count > 0 && !UIPanelRankingMain.isExistInRank5(UIPanelRankingMain._arrRankBack[0]))
            {
                UpdateScreenInfo(index++, UIPanelRankingMain._arrRankBack[0], false);
            }
        }

        m_strCurrentRank.text = Localization.Get("CurRanking", UIPanelRankingMain.GetMyRankText());

        // Values of 10000 or more are divided by 10000 with integer division and appended as a
        // percentage. For example, 250000 gives "(25%)" and 19999 gives "(1%)", while anything
        // below 10000 adds nothing.
        if (UIPanelRankingMain._RankForPercent >= 10000)
        {
            int percent_rank = UIPanelRankingMain._RankForPercent / 10000;

            m_strCurrentRank.text += string.Format("({0}%)", percent_rank);
        }

        // Refreshes the battle button, because the remaining battle count may have changed since
        // OnEnable.
        GameDefine.Define.Instance.SetButtonEnable(m_btnBattle, (GameDefine.Define._RankingRemainBattleCount > 0));
    }

    /// <summary>
    /// Shows one near-rank row at the given index as "rank.name" plus its points, in green for the
    /// player's own entry and white otherwise.
    /// </summary>
    void UpdateScreenInfo(int index, GameDefine.iRank rb, bool isGreen)
    {
        m_strNear3Name[index].color = isGreen ? Color.green : Color.white;
        m_strNear3Point[index].color = isGreen ? Color.green : Color.white;

        m_strNear3Name[index].gameObject.SetActive(true);
        m_strNear3Point[index].gameObject.SetActive(true);

        m_strNear3Name[index].text = string.Format("{0}.{1}", rb.Rank, rb.UserName);
        m_strNear3Point[index].text = Localization.Get("CurPoint", rb.Point);
    }

    /// <summary>
    /// Counts down the event end by subtracting the seconds elapsed since
    /// _RemainRankingEventTimeNow from the stored remaining seconds.
    /// </summary>
    void InvokeRemainRankingEventTime()
    {
        if (GameDefine.Define._RemainRankingEventTime > 0)
        {
            TimeSpan ts = DateTime.Now.Subtract(GameDefine.Define._RemainRankingEventTimeNow);
            int total_seconds = GameDefine.Define._RemainRankingEventTime - (int)ts.TotalSeconds;

            // Once the countdown passes zero, the stored time is cleared so later ticks take the
            // "00:00" branch. The buttons are then switched again from _isCanReward, as OnEnable
            // does, and the ticket icons are restored from the cached flag.
            if (total_seconds < 0)
            {
                GameDefine.Define._RemainRankingEventTime = 0;
                GameDefine.Define._RemainRankingEventTimeNow = DateTime.Now;
                total_seconds = 0;

                m_strRemainRankingEventTime.text = Localization.Get("RankingRemainTime", "00:00");

                m_btnGetReward.SetActive(GameDefine.Define._isCanReward);
                m_btnBattle.SetActive(!m_btnGetReward.activeSelf);
                m_obCurrentReward.SetActive(m_btnGetReward.activeSelf);
                m_obRewardSuperRebirthTicket[0].SetActive(m_isEnableSuperRebirthTicket && m_btnGetReward.activeSelf);
                m_obRewardSuperRebirthTicket[1].SetActive(m_isEnableSuperRebirthTicket);
            }
            else
            {
                TimeSpan t = TimeSpan.FromSeconds(total_seconds);

                // Under an hour the text is minutes:seconds, so 3599 s shows "59:59". From an hour
                // on it switches to hours:minutes, so 3700 s shows "01:01".
                if (total_seconds < 60 * 60)
                {
                    string time_str = string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds);
                    m_strRemainRankingEventTime.text = Localization.Get("RankingRemainTime", time_str);
                }
                else
                {
                    string time_str = string.Format("{0:00}:{1:00}", t.Hours, t.Minutes);
                    m_strRemainRankingEventTime.text = Localization.Get("RankingRemainTime", time_str);
                }

            }
        }
        else
        {
            m_strRemainRankingEventTime.text = Localization.Get("RankingRemainTime", "00:00");
        }
    }

    /// <summary>
    /// Counts down to the next regenerated ranking battle, but only while no reward is pending and
    /// fewer than 5 battles remain.
    /// </summary>
    void InvokeRemainTime()
    {
        if (!GameDefine.Define._isCanReward && GameDefine.Define._RankingRemainBattleCount < 5)
        {
            TimeSpan ts = DateTime.Now.Subtract(GameDefine.Define._RankingRemainBattleCountTimeNow);
            int total_seconds = GameDefine.Define._RankingRemainBattleCountTime - (int)ts.TotalSeconds;

            // When the timer has run out, one battle is added and the countdown restarts at 900 s
            // from now. If that reaches the cap of 5, the shown time is 0.
            if (total_seconds < 0)
            {
                if (GameDefine.Define._RankingRemainBattleCount < 5)
                    GameDefine.Define._RankingRemainBattleCount++;

                GameDefine.Define._RankingRemainBattleCountTime = 900;// 15분
                GameDefine.Define._RankingRemainBattleCountTimeNow = DateTime.Now;
                total_seconds = GameDefine.Define._RankingRemainBattleCount < 5 ? 900 : 0;
            }

            // Splits the seconds into minutes and seconds, so 125 s shows "02:05".
            int min = total_seconds / 60;
            int sec = total_seconds - min * 60;
            m_strRemainTimeForTicketCnt.text = string.Format("{0:00}:{1:00}", min, sec);
        }
        else
        {
            m_strRemainTimeForTicketCnt.text = "00:00";
        }

        // The remaining battle count is refreshed on every tick, including right after the
        // increment above.
        m_strRemainTicketNum.text = "x" + GameDefine.Define._RankingRemainBattleCount;
    }
    #endregion

    #region ServerCallback
    /// <summary>
    /// The four shared rank lists are cleared first, so a failed request or an unaccepted reply
    /// leaves them empty rather than stale.
    /// </summary>
    void ViewRankingInfoCallback(bool is_success, int error_code, string responcse_data)
    {
        UIPanelRankingMain._arrRankTop5.Clear();
        UIPanelRankingMain._arrRankMe.Clear();
        UIPanelRankingMain._arrRankFront.Clear();
        UIPanelRankingMain._arrRankBack.Clear();

        if (is_success)
        {
            Dictionary<string, System.Object> dic_res = (Dictionary<string, System.Object>)Json.Deserialize(responcse_data);

            // Fields are applied only when Server.Instance.InvalidateSeed accepts the reply.
            // Otherwise nothing is updated, but the loading bar is still hidden below.
            if (Server.Instance.InvalidateSeed(dic_res))
            {
                GameDefine.Define._isCanReward = Convert.ToBoolean(dic_res["isCanReward"]);
                GameDefine.Define._PointBonusLv = Convert.ToInt32(dic_res["PointBonusLv"]);
                GameDefine.Define._ExistRewardCnt = Convert.ToInt32(dic_res["ExistRewardCnt"]);
                GameDefine.Define._UDID = Convert.ToString(dic_res["UDID"]);

                m_isEnableSuperRebirthTicket = Convert.ToBoolean(dic_res["isEnableSuperRebirthTicket"]);
                m_obRewardSuperRebirthTicket[1].SetActive(m_isEnableSuperRebirthTicket);

                UIPanelRankingMain._RankForPercent = Convert.ToInt32(dic_res["RankForPercent"]);

                GameDefine.Define._RankingRemainBattleCount = Convert.ToInt32(dic_res["RemainBattleCnt"]);
                GameDefine.Define._RankingRemainBattleCountTime = Convert.ToInt32(dic_res["RemainBattleCntTime"]);
                // Stamps the local time so that InvokeRemainTime measures the server's remaining
                // seconds from the moment this reply arrived.
                GameDefine.Define._RankingRemainBattleCountTimeNow = DateTime.Now;

                if (dic_res.ContainsKey("StoneNum"))
                {
                    int Stonenum = Convert.ToInt32(dic_res["StoneNum"]);
                    m_strCurrentReward.text = "x" + Stonenum;
                }

                // Both timers run once at once so the labels reflect the new values without
                // waiting a second.
                InvokeRemainTime();
                InvokeRemainRankingEventTime();

                m_obRewardSuperRebirthTicket[0].SetActive(m_isEnableSuperRebirthTicket && m_btnGetReward.activeSelf);
                m_obRewardSuperRebirthTicket[1].SetActive(m_isEnableSuperRebirthTicket);

                if (dic_res.ContainsKey("PID"))
                {
                    GameDefine.Define._PID = Convert.ToString(dic_res["PID"]);
                    // The PID and the user name returned by the server are persisted in
                    // PlayerPrefs under fixed keys.
                    PlayerPrefs.SetString("CggI_tXHmwoQAhBT", GameDefine.Define._PID);
                }

                if (dic_res.ContainsKey("UserName"))
                {
                    GameDefine.Define._UserName = Convert.ToString(dic_res["UserName"]);
                    PlayerPrefs.SetString("CggI_tXHmwoQAhBU", GameDefine.Define._UserName);
                }

                if (dic_res.ContainsKey("RankTop5"))
                {
                    int index = 0;
                    List<object> list_data = (List<object>)dic_res["RankTop5"];

                    // Entries fill the top-five labels in the order the server sends them and are
                    // also cached for isExistInRank5 and later redraws.
                    foreach (Dictionary<string, System.Object> dic in list_data)
                    {
                        GameDefine.iRank rank = new GameDefine.iRank();
                        rank.Rank = Convert.ToInt32(dic["Rank"]);
                        rank.Point = Convert.ToInt32(dic["Point"]);
                        rank.UserName = Convert.ToString(dic["UserName"]);

                        m_strTop5Name[index].text = string.Format("{0}.{1}", rank.Rank, rank.UserName);
                        m_strTop5Point[index].text = Localization.Get("CurPoint", rank.Point);

                        UIPanelRankingMain._arrRankTop5.Add(rank);

                        index++;
                    }
                }

                // RankMe, RankFront and RankBack are single objects, so each list holds at most
                // one entry after this callback.
                if (dic_res.ContainsKey("RankMe"))
                {
                    Dictionary<string, System.Object> dic = (Dictionary<string, System.Object>)dic_res["RankMe"];

                    GameDefine.iRank rank = new GameDefine.iRank();
                    rank.Rank = Convert.ToInt32(dic["Rank"]);
                    rank.Point = Convert.ToInt32(dic["Point"]);
                    rank.UserName = Convert.ToString(dic["UserName"]);

                    UIPanelRankingMain._arrRankMe.Add(rank);
                }

                if (dic_res.ContainsKey("RankFront"))
                {
                    Dictionary<string, System.Object> dic = (Dictionary<string, System.Object>)dic_res["RankFront"];

                    GameDefine.iRank rank = new GameDefine.iRank();
                    rank.Rank = Convert.ToInt32(dic["Rank"]);
                    rank.Point = Convert.ToInt32(dic["Point"]);
                    rank.UserName = Convert.ToString(dic["UserName"]);

                    UIPanelRankingMain._arrRankFront.Add(rank);
                }

                if (dic_res.ContainsKey("RankBack"))
                {
                    Dictionary<string, System.Object> dic = (Dictionary<string, System.Object>)dic_res["RankBack"];

                    GameDefine.iRank rank = new GameDefine.iRank();
                    rank.Rank = Convert.ToInt32(dic["Rank"]);
                    rank.Point = Convert.ToInt32(dic["Point"]);
                    rank.UserName = Convert.ToString(dic["UserName"]);

                    UIPanelRankingMain._arrRankBack.Add(rank);
                }

                // Runs after all lists are filled, because UpdateScreen reads every one of them.
                UpdateScreen();
            }
        }
        else
        {
            GameRuns.Instance.ShowOneButtonMessagebox("Network Error", Localization.Get(((eErrorCode)error_code).ToString()), null);
        }

        GameRuns.Instance.ShowLoadingBar(false);
    }

    void StartGameOfRankingCallback(bool is_success, int error_code, string responcse_data)
    {
        if (is_success)
        {
            Dictionary<string, System.Object> dic_res = (Dictionary<string, System.Object>)Json.Deserialize(responcse_data);

            if (Server.Instance.InvalidateSeed(dic_res))
            {
                // Syncs the battle counter and its timer with the server's values after a battle
                // is consumed.
                GameDefine.Define._RankingRemainBattleCount = Convert.ToInt32(dic_res["RemainBattleCnt"]);
                GameDefine.Define._RankingRemainBattleCountTime = Convert.ToInt32(dic_res["RemainBattleCntTime"]);
                GameDefine.Define._RankingRemainBattleCountTimeNow = DateTime.Now;

                int rank_battle_lv = Convert.ToInt32(dic_res["BattleLv"]);
                // Set before OnOut so that OnDisable, when it runs, keeps the game paused for the
                // ranking mode at the returned battle level.
                m_isEnterBattle = true;

                GameRuns.Instance.onChangeRankingMode(rank_battle_lv);

                OnOut();
            }
        }
        else
        {
            GameRuns.Instance.ShowOneButtonMessagebox("Network Error", Localization.Get(((eErrorCode)error_code).ToString()), null);
        }

        GameRuns.Instance.ShowLoadingBar(false);
    }

    void ReceiveRewardCallback(bool is_success, int error_code, string responcse_data)
    {
        if (is_success)
        {
            Dictionary<string, System.Object> dic_res = (Dictionary<string, System.Object>)Json.Deserialize(responcse_data);

            if (Server.Instance.InvalidateSeed(dic_res))
            {
                // The stones are always added, while the super rebirth count is added only when
                // positive. The values are saved before the reward flags are cleared.
                int receive_stone_cnt = Convert.ToInt32(dic_res["StoneNum"]);
                int receive_rebirth_cnt = Convert.ToInt32(dic_res["SuperRebirthNum"]);

                UIPanelMain._isNeedLabelUpdate = true;

                GameDefine.Define._stoneCount.Int += receive_stone_cnt;

                if (receive_rebirth_cnt > 0)
                {
                    GameDefine.Define._superRebirthNum.Int += receive_rebirth_cnt;
                }

                GameDefine.Define.Instance.save_information(GameDefine.eSaveType.None);

                GameRuns.Instance.play_wave("drop_holystone", false);

                GameDefine.Define._isCanReward = false;
                GameDefine.Define._ExistRewardCnt = 0;

                // After collecting, the main panel's ranking button and all three controls here
                // are hidden, so neither the reward nor the battle can be triggered again from
                // this screen.
                GameRuns.Instance.m_panelMain.btnRanking.SetActive(false);

                m_btnGetReward.SetActive(false);
                m_btnBattle.SetActive(false);
                m_obCurrentReward.SetActive(false);
            }
        }
        else
        {
            GameRuns.Instance.ShowOneButtonMessagebox("Network Error", Localization.Get(((eErrorCode)error_code).ToString()), null);
        }

        GameRuns.Instance.ShowLoadingBar(false);
    }

    void RestoreBattleCountCallback(bool is_success, int error_code, string responcse_data)
    {
        if (is_success)
        {
            Dictionary<string, System.Object> dic_res = (Dictionary<string, System.Object>)Json.Deserialize(responcse_data);

            if (Server.Instance.InvalidateSeed(dic_res))
            {
                // Applies the restored battle count and timer, then refreshes the countdown label
                // and the battle button.
                GameDefine.Define._RankingRemainBattleCount = Convert.ToInt32(dic_res["RemainBattleCnt"]);
                GameDefine.Define._RankingRemainBattleCountTime = Convert.ToInt32(dic_res["RemainBattleCntTime"]);
                GameDefine.Define._RankingRemainBattleCountTimeNow = DateTime.Now;

                InvokeRemainTime();
                UpdateScreen();
            }
        }
        else
        {
            GameRuns.Instance.ShowOneButtonMessagebox("Network Error", Localization.Get(((eErrorCode)error_code).ToString()), null);
        }

        GameRuns.Instance.ShowLoadingBar(false);
    }
    #endregion

    #region Click
    void onClickExit(GameObject go)
    {
        OnOut();
    }

    void onClickBattle(GameObject go)
    {
        // Blocks repeated battle requests once one has already succeeded.
        if (m_isEnterBattle)
            return;

        GameRuns.Instance.ShowLoadingBar(true);

        Server.Instance.ReqStartGameOfRanking(GameDefine.Define._PID, StartGameOfRankingCallback);
    }

    void onClickGetReward(GameObject go)
    {
        GameRuns.Instance.ShowLoadingBar(true);

        Server.Instance.ReqReceiveReward(GameDefine.Define._PID, ReceiveRewardCallback);
    }

    void onClickRestoreBattleCnt(GameObject go)
    {
        // A restore is requested only below the cap of 5 battles.
        if (GameDefine.Define._RankingRemainBattleCount < 5)
        {
            GameRuns.Instance.ShowLoadingBar(true);

            Server.Instance.ReqRestoreBattleCount(GameDefine.Define._PID, RestoreBattleCountCallback);
        }
    }
    #endregion
}
