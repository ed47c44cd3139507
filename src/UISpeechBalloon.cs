/*
 * Shows queued speech lines in one of two holders. Holder 0 is a timed balloon that follows the
 * player or a colleague and is used for Normal and Evolution lines. Holder 1 is a portrait panel
 * for Tutorial lines that closes only when Next is pressed. LateUpdate takes the next queued line
 * when the current timer is 0, counts it down or waits for the press, then hides it. Every 50 s it
 * may add a random idle line. AddNormalSpeech appends to the queue, while AddExternSpeech replaces
 * the queue with lines parsed from a pattern.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISpeechBalloon : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the object that woke most recently is the one returned.
    /// </summary>
    private static UISpeechBalloon m_instance;
    
    [SerializeField]
    private GameObject m_btnNext;
    [SerializeField]
    private GameObject[] m_obParent;
    [SerializeField]
    private UISprite m_sprBack;
    [SerializeField]
    private UILabel m_strDesc;
    [SerializeField]
    private UISprite m_sprBackExt;
    [SerializeField]
    private UILabel m_strDescExt;
    [SerializeField]
    private UISprite m_texPortrait;
    
    private const int NORMAL_SPEECH_COUNT = 21;
    private const float NORMAL_SPEECH_TIME = 50.0f;

    private AntiHackInt m_stoneNo;
    private enum eType { Normal = 0, Evolution, Tutorial }
    private struct iSpeech
    {
        public string desc;
        public float timer;
        public int talker;
        public eType type;
    }
    private List<iSpeech> m_arrSpeech = new List<iSpeech>();
    private iSpeech m_current = new iSpeech();
    private List<int> m_arrNormalSpeech = new List<int>();
    /// <summary>
    /// Filled in Awake with keys 0 to 20, so every idle line id passes the check in
    /// InvokeNormalSpeech.
    /// </summary>
    private Dictionary<int, int> m_arrNormalSpeechPermission = new Dictionary<int, int>();
    private float m_timerNormal = 0f;
    private bool m_isNextPressed = false;

    public static UISpeechBalloon Instance
    {
        get
        {
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
        m_stoneNo = new AntiHackInt(20);

        for (int i = 0; i < NORMAL_SPEECH_COUNT; i++)
        {
            m_arrNormalSpeechPermission.Add(i, i);
        }
        
        GameDefine.Define.Instance.AddClickEventListener(m_btnNext, onClickNext);
    }

    void Start()
    {
        m_obParent[0].SetActive(false);
        m_obParent[1].SetActive(false);
    }
	
	void LateUpdate()
	{
        if (GameDefine.Define._isPause) return;

        // A timer of 0 means nothing is showing. The line's own timer is then reused as its
        // countdown.
        if (m_current.timer == 0f)
        {
            if (m_arrSpeech.Count > 0)
            {
                m_current = m_arrSpeech[0];
                m_arrSpeech.RemoveAt(0);

                if (m_current.type == eType.Normal || m_current.type == eType.Evolution)
                {
                    m_obParent[0].SetActive(true);
                    m_obParent[1].SetActive(false);

                    // 평소 대사 예외는 스케일을 따로 키운다.
                    m_obParent[0].transform.localScale = (m_current.type == eType.Normal) ? Vector3.one : new Vector3(1.1f,1.1f,1.1f);

                    SetPosition();
                    m_strDesc.text = m_current.desc;
                }
                else
                {
                    m_obParent[1].SetActive(true);
                    m_obParent[0].SetActive(false);

                    m_strDescExt.text = m_current.desc;
                    // Clears any earlier press so an old click cannot close the new panel right
                    // away.
                    m_isNextPressed = false;
                    m_texPortrait.spriteName = (m_current.talker == 0) ? "speechimg00" : "speechimg01";
                }
            }
        }
        else
        {
            SetPosition();

            bool enableNext = false;

            // Only the timed balloon counts down. The portrait panel ignores its timer and waits
            // for the Next button.
            if (m_obParent[0].activeSelf)
            {
                m_current.timer -= Time.deltaTime;
                if (m_current.timer <= 0f)
                {
                    enableNext = true;
                }
            }
            else if (m_obParent[1].activeSelf && m_isNextPressed)
            {
                m_isNextPressed = false;
                enableNext = true;
            }

            if (enableNext == true)
            {
                // Setting the timer back to exactly 0 marks the slot as free, so the next queued
                // line is taken on the next frame.
                m_current.timer = 0f;
                m_obParent[0].SetActive(false);
                m_obParent[1].SetActive(false);
            }
        }

        // The pause check above stops this timer during pause, but it keeps running while a
        // balloon is showing.
        m_timerNormal += Time.deltaTime;
        if (m_timerNormal >= NORMAL_SPEECH_TIME)
        {
            m_timerNormal = 0f;
            InvokeNormalSpeech();
        }
	}

    private void SetPosition()
    {
        // Only a timed balloon that is currently visible gets positioned.
        if (m_current.timer <= 0f || !m_obParent[0].activeSelf) return;

        bool isExceptPosition = true;
        // The colleague is followed only for talker 1 when a colleague exists. Otherwise the
        // balloon follows the player.
        if (m_current.talker == 1 && GameRuns.Instance.GetColleague.Count > 0)
        {
            isExceptPosition = false;
        }

        Vector3 wPos;
        if (GameRuns.Instance.GetColleague.Count > 0 && isExceptPosition == false)
        {
            wPos = GPlayer.Instance.GetMainCamera.WorldToViewportPoint(GameRuns.Instance.GetColleague[0].transform.localPosition);
        }
        else
        {
            wPos = GPlayer.Instance.GetMainCamera.WorldToViewportPoint(GPlayer.Instance.transform.localPosition);
        }

        // Maps the character's viewport position from the main camera into the local space of the
        // first GameRuns camera, so the balloon sits over the character.
        wPos = GameRuns.Instance.m_camera[0].ViewportToWorldPoint(wPos);
        wPos = GameRuns.Instance.m_camera[0].transform.InverseTransformPoint(wPos);

        wPos.y -= (m_current.talker == 1) ? 30f : 0f;
        wPos.z = 0.0f;

        // When the player is dead the balloon is shifted 190 left and 50 down.
        if (GPlayer.Instance.healthPoint <= 0)
        {
            wPos.x -= 190f;
            wPos.y -= 50f;
        }

        // Stops the balloon from moving further left than -240.
        if (wPos.x < -240f)
        {
            wPos.x = -240f;
        }

        m_obParent[0].transform.localPosition = wPos;
    }

    private void InvokeNormalSpeech()
    {
        // The 50 s tick is skipped unless the player is in battle, speech is enabled and the queue
        // is empty.
        if (GPlayer.Instance.currentState == GPlayer.ePleyType.Battle && GameDefine.Define._enablespeech && m_arrSpeech.Count == 0)
        {
            // When the pool runs out it is refilled with ids 0–20, so each id comes up once in
            // every 21 picks.
            if (m_arrNormalSpeech.Count <= 0)
            {
                for (int i = 0; i < NORMAL_SPEECH_COUNT; i++)
                {
                    m_arrNormalSpeech.Add(i);
                }
            }

            int rand = Random.Range(0, m_arrNormalSpeech.Count);
            if (m_arrNormalSpeechPermission.ContainsKey(m_arrNormalSpeech[rand]) == true)
            {                
                AddNormalSpeech(Localization.Get(string.Format("NormalSpeech{0:00}", m_arrNormalSpeech[rand])), false);
                // When the chosen line is id 20 (m_stoneNo), three stone drops are added two
                // seconds later.
                if (m_arrNormalSpeech[rand] == m_stoneNo.Int)
                {
                    Invoke("InvokeSpeechStoneItem", 2.0f);
                }
            }
            // The picked id is removed whether or not it was allowed, so it cannot be picked again
            // this cycle.
            m_arrNormalSpeech.RemoveAt(rand);
        }
    }

    /// <summary>
    /// 돌 먹으라 대사가 나올때 바로 돌을 드랍해줌
    /// </summary>
    private void InvokeSpeechStoneItem()
    {
        GEnemy tEnemy = GEnemy.Instance;
        // Stones are added only if an enemy instance exists when this runs, two seconds after the
        // line.
        if (tEnemy != null)
        {
            GameRuns.Instance.GetDropItem.Add((int)GameDefine.eItemType.Stone);
            GameRuns.Instance.GetDropItem.Add((int)GameDefine.eItemType.Stone);
            GameRuns.Instance.GetDropItem.Add((int)GameDefine.eItemType.Stone);          
        }
    }

    public void ClearSpeech()
    {
        m_arrSpeech.Clear();
        if (m_current.timer > 0f)
        {
            // Setting 0.01 rather than 0 lets a timed balloon count down and be hidden on the next
            // frame through the usual path in LateUpdate.
            m_current.timer = 0.01f;
        }
        m_timerNormal = 0f;
    }

    public void AddNormalSpeech(string strSpeech, bool isClearAll, float wTime = 8f)
    {
        if (GameDefine.Define._enablespeech)
        {
            if (isClearAll)
            {
                ClearSpeech();
            }

            iSpeech tNewSpeech = new iSpeech();
            tNewSpeech.desc = strSpeech;
            tNewSpeech.timer = wTime;
            tNewSpeech.talker = 0;
            tNewSpeech.type = eType.Normal;
            m_arrSpeech.Add(tNewSpeech);           
        }        
    }
    
    public void AddExternSpeech(StaticData.iSpeechEvent speech, bool isEvolution = false)
    {
        if (!GameDefine.Define._enablespeech)
        {
            return;
        }

        // A running Evolution or Tutorial line is not interrupted; the new request is dropped.
        if (m_current.timer > 0f && m_current.type > eType.Normal) return;
        
        m_timerNormal = 0f;
        m_arrSpeech.Clear();

        // The pattern is a list of "talker,number" pairs separated by '-'. For example,
        // "0,12-1,13" queues ExtSpeech012 for talker 0, then ExtSpeech013 for talker 1. A
        // malformed number makes int.Parse throw.
        string[] arrPatterns = speech.Pattern.Split('-');
        for (int i = 0; i < arrPatterns.Length; i++)
        {
            string[] arrElement = arrPatterns[i].Split(',');
            int talker = int.Parse(arrElement[0]);
            int num = int.Parse(arrElement[1]);

            iSpeech iSpeech = new iSpeech();
            iSpeech.desc = Localization.Get("ExtSpeech" + num.ToString("D3"));
            iSpeech.timer = 5f;
            iSpeech.talker = talker;
            iSpeech.type = (isEvolution) ? eType.Evolution : eType.Tutorial;
            m_arrSpeech.Add(iSpeech);
        }

        // At this point any running line is a Normal one. Cutting it to 0.1 s lets the new lines
        // start almost at once.
        if (m_current.timer > 0f)
        {
            m_current.timer = 0.1f;
        }
    }

    private void onClickNext(GameObject go)
    {
        // The flag is used only by LateUpdate, and only while the portrait panel is shown.
        m_isNextPressed = true;
    }
}
