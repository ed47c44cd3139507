/*
 * Controls the logo scene and picks the next scene. Awake loads settings and the stored player id
 * and name. Start migrates saved values and starts the social logins. Update runs a small state
 * machine on m_timer: in state 0 it plays the first clip at 0.1 s and either sends a login request
 * or, when offline, moves straight to state 1. LoginCallback copies the server's ad, reward,
 * notice and event values into GameDefine.Define statics and moves to state 1. In state 1, once
 * the timer reaches 3 s, it loads the prologue if it has never been seen, or else the main scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Prime31;

public class GameLogo : GameBasic
{
    public Camera[] m_cameras;

	private float m_timer = 0;
    private int m_state = 0;
    private bool m_started = false;    

	public static List<GameDefine.iGameMoreInfo> _arrGameMoreInfos = new List<GameDefine.iGameMoreInfo>();

   
	// This is called each time a Behaviour is enabled and active
	void OnApplicationFocus(bool focus)   
	{
        if (focus)
        {

        }
	}

    // Awake is called before script execution
    void Awake()
    {
		GameDefine.Define.Instance.init_purchase ();
        GameDefine.Define.Instance.read_information();

        // 40 frames per second when the quality option is on, otherwise 30.
        Application.targetFrameRate = GameDefine.Define._enablequality ? 40 : 30;

        GameDefine.Define._PID = PlayerPrefs.GetString("CggI_tXHmwoQAhBT", string.Empty);
        GameDefine.Define._UserName = PlayerPrefs.GetString("CggI_tXHmwoQAhBU", string.Empty);
    }

    // Use this for initialization
    void Start()
    {
        // Ratio Reset
        GameDefine.Define.Instance.SubmitScreenRatio(m_cameras);

        Facebook.Unity.FB.Init();

        //Tweeter
        Prime31.TwitterAndroid.init("TWITTER_CONSUMER_KEY", "TWITTER_CONSUMER_SECRET", "twitterplugin");


		// API 저장을 PlayerPrefs로 바꿈
		if(PlayerPrefs.HasKey("CggI_tXHmwoQAhAQ")){
			// Values saved under two older keys are copied into one new key and the old keys are
			// deleted. The second block runs after the first, so if both old keys exist, the
			// second one's value is kept.
			string zStr = PlayerPrefs.GetString("CggI_tXHmwoQAhAQ");
			PlayerPrefs.DeleteKey("CggI_tXHmwoQAhAQ");
			PlayerPrefs.SetString("CggI_kXHmwoQAhAP", zStr);
		}
		
		if(PlayerPrefs.HasKey("CggI_tXHmwoQAhAP")){
			string zStr = PlayerPrefs.GetString("CggI_tXHmwoQAhAP");
			PlayerPrefs.DeleteKey("CggI_tXHmwoQAhAP");
			PlayerPrefs.SetString("CggI_kXHmwoQAhAP", zStr);
		}



		// GameCenter Login
		int Login_Gamecenter = PlayerPrefs.GetInt("LoginGameCenter", 0);
		// 0 means no login has been tried yet: it becomes 1 before the first attempt. Only the
		// success handler raises it to 2. So after the first launch, the automatic login runs only
		// if an earlier attempt succeeded.
		if(Login_Gamecenter == 0 || Login_Gamecenter == 2)
		{
            if(Login_Gamecenter == 0){
				PlayerPrefs.SetInt("LoginGameCenter", 1);
			}
            GameDefine.Define.Instance.LoginGameCenter();
		}
    }
    
    // OnEnable is called, must after script execution
    void OnEnable()
    {
		// Subscribed in OnEnable and removed in OnDisable, so a late success event is not handled
		// after this object is disabled.
		GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
    }

    // OnDisable is called, must after script execution
    void OnDisable()
    {
		GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
    }
	void  authenticationSucceededEvent(string param)
	{
		PlayerPrefs.SetInt("LoginGameCenter", 2);
	}
	void  authenticationFailedEvent(string error)
	{
		PlayerPrefs.SetInt("LoginGameCenter", 1);
	}

	private void NextScene()
	{
		// When the request was sent, the state stays 0 and only LoginCallback moves it forward.
		// Offline, it goes to state 1 at once without resetting the timer, so the scene change
		// comes at about 3 s after start.
		if (!CheckResourceSign())
		{
            m_state = 1;
		}

    }

    // Update is called once per frame
    void Update()
    {    
		// Keeping the previous value means each threshold fires only once, on the frame the timer
		// crosses it, even though Update keeps running.
		float oldTimer = m_timer;
        m_timer += Time.smoothDeltaTime;

		if (m_state == 0) {
			if (oldTimer < 0.1f && m_timer >= 0.1f)
            {
                AudioManager.Instance.PlayAudioClip(m_audioClips[0]);
				NextScene();
            }
		}
        else if (m_state == 1)
		{
			if (oldTimer < 3f && m_timer >= 3f)
			{
				// Setting state 2 before loading stops later frames from starting a second load
				// during the fade.
				m_state = 2;
				if (!PlayerPrefs.HasKey("GamePrologue"))
				{
					AutoFade.LoadLevel("GamePrologue", 0.5f, 0.5f, Color.black);
				}
				else
				{
					AutoFade.LoadLevel("GameRuns", 0.5f, 0.5f, Color.black);
				}
			}
        }
	}

    private bool CheckResourceSign()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        else
        {
            Server.Instance.ReqLogin(GameDefine.Define._PID, (int)GameDefine.Define._OSType, "HomelessDevil", GameDefine.Define._UserName, GameDefine.Define.BUILD_VERSION, LoginCallback);
        }

        return true;
    }

    private void LoginCallback(bool is_success, int error_code, string responcse_data)
    {
        if (is_success)
        {
            // Each value arrives as a string. Convert.ToBoolean accepts only "true" or "false" in
            // any letter case, so any other text throws before the state changes.
            SimpleJSON.JSONNode tJson = SimpleJSON.JSON.Parse(responcse_data);
            
            // 배너 노출 여부
            GameDefine.Define._isEnableBanner = Convert.ToBoolean((string)tJson["banner"]);

            // 동영상 광고 노출여부
            GameDefine.Define._isEnableVideo = Convert.ToBoolean((string)tJson["video"]);

            // 리워드 지급 여부
            GameDefine.Define._isCanReward = Convert.ToBoolean((string)tJson["isCanReward"]);

            // 지급 리워드 갯수
            GameDefine.Define._ExistRewardCnt = Convert.ToInt32((string)tJson["ExistRewardCnt"]);

            // 공지내용 변경 체크
            GameDefine.Define._NoticKey = Convert.ToString((string)tJson["NoticKey"]);

            // 랭킹 이벤트 종료 시간
            GameDefine.Define._RemainRankingEventTime = Convert.ToInt32((string)tJson["RemainRankingEventTime"]);
            // The current local time is stored next to the remaining event count, marking when
            // that count was received.
            GameDefine.Define._RemainRankingEventTimeNow = System.DateTime.Now;



            // 더보기 변동사항 체크
            SimpleJSON.JSONArray arrTJson = tJson["GameLinker"].AsArray;
            for (int i = 0; i < arrTJson.Count; i++)
            {
                bool isEnable = Convert.ToBoolean((string)arrTJson[i]["isServiceEnable"]);
                string sTitle = Convert.ToString((string)arrTJson[i]["Title"]);

                // Disabled entries and this game's own title are skipped. The list is static and
                // only appended to, so it lasts across scene loads and grows on every successful
                // login.
                if (isEnable && !sTitle.Equals("HomelessDevil"))
                {
                    GameDefine.iGameMoreInfo more = new GameDefine.iGameMoreInfo();
                    more.AppID = Convert.ToString((string)arrTJson[i]["AppID"]);
                    more.ImageURL = Convert.ToString((string)arrTJson[i]["ImageURL"]);
                    more.Title = sTitle;
                    GameLogo._arrGameMoreInfos.Add(more);
                }
            }

            // The timer is reset so the 3 s wait in state 1 counts from the moment the response
            // arrived.
            m_state = 1;
            m_timer = 0f;
        }
        else
        {            
			// On NotFoundUser the stored player id is emptied so the next launch logs in without it;
			// every failure still goes on to the next scene.
			if (error_code == (int)NetCommon.eErrorCode.eErrorCode_NotFoundUser)
			{
				// Dev ID 초기화
				PlayerPrefs.SetString("CggI_tXHmwoQAhBT", string.Empty);
			}

            m_state = 1;
            m_timer = 0f;            
        }
    }

    public override void did_fade_end()
    {
    }
}
