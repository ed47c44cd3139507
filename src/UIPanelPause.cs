using UnityEngine;
using System.Collections.Generic;
using Prime31;
using GameDefine;

public class UIPanelPause : UIPanelBasic
{
	[SerializeField] private GameObject m_btnExit;
	[SerializeField] private GameObject m_btnSound;
	[SerializeField] private GameObject m_btnRanking;
	[SerializeField] private GameObject m_btnServerSave;
	[SerializeField] private GameObject m_btnServerLoad;
	[SerializeField] private GameObject m_btnLanguage;
	[SerializeField] private GameObject m_btnAlarm;
	[SerializeField] private GameObject m_btnMoreGame;
	[SerializeField] private GameObject m_btnQuality;
	[SerializeField] private GameObject m_btnSpeechBubble;
	[SerializeField] private GameObject m_btnTutorial;
	[SerializeField] private GameObject m_btnStory;
	[SerializeField] private GameObject m_btnBugReport;
	[SerializeField] private GameObject m_btnReview;

	[SerializeField] private UISprite m_sprSound;
	[SerializeField] private UISprite m_sprBatterySaving;

	[SerializeField] private GameObject m_obAlarmOff;
	[SerializeField] private GameObject m_obSpeechOff;

	private static bool _isSaveRun = false;
	private static bool _isAutoSave = false;

	#region MonoBehaviour function

	void Awake()
	{
		Define.Instance.AddClickEventListener(m_btnExit,			this.onClickExit);
		Define.Instance.AddClickEventListener(m_btnSound,			this.onClickSound);
		Define.Instance.AddClickEventListener(m_btnRanking,			this.onClickRanking);
		Define.Instance.AddClickEventListener(m_btnServerSave,		this.onClickServerSave);
		Define.Instance.AddClickEventListener(m_btnServerLoad,		this.onClickServerLoad);
		Define.Instance.AddClickEventListener(m_btnReview,			this.onClickReview);
		Define.Instance.AddClickEventListener(m_btnLanguage,		this.onClickLanguage);
		Define.Instance.AddClickEventListener(m_btnAlarm,			this.onClickAlarm);
		Define.Instance.AddClickEventListener(m_btnMoreGame,		this.onClickMoreGame);
		Define.Instance.AddClickEventListener(m_btnQuality,			this.onClickQuality);
		Define.Instance.AddClickEventListener(m_btnSpeechBubble,	this.onClickSpeechBubble);
		Define.Instance.AddClickEventListener(m_btnStory,			this.onClickStory);
		Define.Instance.AddClickEventListener(m_btnBugReport,		this.onClickBugReport);
		Define.Instance.AddClickEventListener(m_btnTutorial, 		this.onClickTutorial);
	} // void Awake ()

	void Start()
	{
	} // void Start ()

	void OnEnable()
	{
		GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;

		GameRuns.Instance.SetGamePause( true );

		this.m_sprSound.color = ( Define._enablemusic ) ? Color.white : Color.gray;
		this.m_obAlarmOff.SetActive( !Define._enablealarm );
		this.m_obSpeechOff.SetActive( !Define._enablespeech );
		this.m_sprBatterySaving.color = ( Define._enablequality ) ? Color.gray : Color.white;
	} // void OnEnable ()

	void OnDisable()
	{
		GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;

		GameRuns.Instance.SetGamePause( false );
	} // void OnDisable ()

	void authenticationSucceededEvent( string param )
	{
		PlayerPrefs.SetInt( "LoginGameCenter", 2 );
	} // void authenticationSucceededEvent ( string param )


	void authenticationFailedEvent( string error )
	{
	} // void authenticationFailedEvent ( string error )

	void Update()
	{
		if( this.isClickBackSpaceKey() == true )
		{
			UIPanelLanguage panelLanguage = GameObject.FindObjectOfType<UIPanelLanguage>();
			UIPanelMoreGame panelMoreGame = GameObject.FindObjectOfType<UIPanelMoreGame>();
			UIPanelPauseStory panelStory = GameObject.FindObjectOfType<UIPanelPauseStory>();

			if( panelLanguage == null || panelLanguage.gameObject.activeSelf == false )
			{
				if( panelMoreGame == null || panelMoreGame.gameObject.activeSelf == false )
				{
					if( panelStory == null || panelStory.gameObject.activeSelf == false )
					{
						this.OnOut();
					} // if ( panelStory == null || panelStory.gameObject.activeSelf == false )
				} // if ( panelMoreGame == null || panelMoreGame.gameObject.activeSelf == false )
			} // if ( panelLanguage == null || panelLanguage.gameObject.activeSelf == false )
		} // if ( this.isClickBackSpaceKey() == true )
	} // void Update ()

	#endregion

	#region UI Function

	public void Show()
	{
	} // void Show()

	// Panel Basic function
	private void onClickExit(GameObject go)
	{
		OnOut();
	} // private void onClickExit ( GameObject go )

	private void onClickSound(GameObject go)
	{
		Define._enablemusic = !Define._enablemusic;
		Define._enablesound = !Define._enablesound;

		AudioManager.Instance.BGAOnOff( Define._enablemusic );
		AudioManager.Instance.EffectOnOff( Define._enablesound );

		m_sprSound.color = ( Define._enablemusic ) ? Color.white : Color.gray;
		Define.Instance.save_option();
	} // private void onClickSound ( GameObject go )

	// 추가 기능 start
	private void onClickRanking(GameObject go)
	{
		if( Define.Instance.isSignedGameCenter() )
		{
			Define.Instance.ShowLeaderboard ();
		} // if ( Define.Instance.isSignedGameCenter () )
		else
		{
			Define.Instance.LoginGameCenter();
		} // else // if ( Define.Instance.isSignedGameCenter () )
	} // private void onClickRanking ( GameObject go )

	// -----------------------------------------
	// - ServerSaveLoad
	// -----------------------------------------
	private void ShowMsgBoxCloudLoadFailed ()
	{
		GameRuns.Instance.ShowOneButtonMessagebox ( Localization.Get("OK"), Localization.Get("CloudLoadFail"), null );
	} // private void ShowMsgBoxCloudLoadFailed ()

	private bool CheckGameCenterPlayerID()
	{
		string playerId = Define.Instance.GetGameCenterIdnr();
		if( !Define.Instance.isSignedGameCenter () ||
			string.IsNullOrEmpty ( playerId ) ||
			playerId.Length < 5
		) {
			GameRuns.Instance.ShowOneButtonMessagebox ( Localization.Get("OK"), Localization.Get( "NotLoginPlayGame" ), null );
			return false;
		} // if ( Define.Instance.isSignedGameCenter () == false )

		return true;
	} // private bool CheckGameCenterPlayerID()

	public static void ServerSaveAskCallback()
	{
		ServerSaveAsk( true );
	}
	

	public static void ServerSaveAsk( bool isShowLoadingBar=true )
	{
		if(_isSaveRun)
		{
			return;
		}
		
		if (Define.Instance.isSignedGameCenter() == false 
            || Application.internetReachability == NetworkReachability.NotReachable 
			|| string.IsNullOrEmpty( Define.Instance.GetGameCenterIdnr() ) )
        {
            return;
        }

		_isAutoSave = !isShowLoadingBar;
		_isSaveRun = true;

		GameRuns.Instance.ShowLoadingBar ( isShowLoadingBar );

		string shareEvolution = Define.Instance.ConvertIntArrayToString(Define.Instance.DicToArray(Define._shareEvolution));
		Dictionary<string, object> saveData = new Dictionary<string, object>();
		saveData.Add("CggI_tXHmwoQAhAD", Define._coin.Long);
		saveData.Add("CggI_tXHmwoQAhAE", Define._stage.Int);
		saveData.Add("CggI_tXHmwoQAhAF", GameRuns.Instance.m_panelMain.MissionToJsonString());
		saveData.Add("CggI_tXHmwoQAhAG", Define._evolutionLv.Int);
		saveData.Add("CggI_tXHmwoQAhAH", Define._attackLv.Int);
		saveData.Add("CggI_tXHmwoQAhAI", Define._healthLv.Int);
		saveData.Add("CggI_tXHmwoQAhAZ", Define._attSklLv.Int);
		saveData.Add("CggI_tXHmwoQAhAJ", Define._seoulCount.ToJsonString());
		saveData.Add("CggI_tXHmwoQAhAK", Define._sealCount.Int);
		saveData.Add("CggI_tXHmwoQAhAL", Define._stoneCount.Int);
		saveData.Add("CggI_tXHmwoQAhAM", Define._abilityLv.ToJsonString());
		saveData.Add("CggI_tXHmwoQAhAS", Define._armyLv.ToJsonString());
		saveData.Add("CggI_tXHmwoQAhAT", Define._armyslotbuy.ToJsonString());
		saveData.Add("CggI_tXHmwoQAhAU", Define._armyslotidnr.ToJsonString());
		saveData.Add("CggI_tXHmwoQAhAV", Define._invenCount.Int);
		saveData.Add("CggI_tXHmwoQAhAW", AccessoryManager.Instance.toJsonString());
		saveData.Add("CggI_tXHmwoQAhAX", Define._pendant.Int);
		saveData.Add("CggI_tXHmwoQAhAY", Define._ring.Int);
		saveData.Add("CggI_tXHmwoQAhBA", SkillManager.Instance.ToJsonStringCooltime());
		saveData.Add("CggI_tXHmwoQAhBB", SkillManager.Instance.ToJsonStringKeeptime());
		saveData.Add("CggI_tXHmwoQAhBC", GPlayer.Instance.healthPoint);
		saveData.Add("CggI_tXHmwoQAhCA", Define._talentPoint.ToJsonString());
		saveData.Add("CggI_tXHmwoQAhBH", Define._ispurchase);
		saveData.Add("CggI_tXHmwoQAhBJ", Define._questNumLv.Int);
		saveData.Add("CggI_tXHmwoQAhBK", Define._itemIdleTimeLv.Int);
		saveData.Add("CggI_tXHmwoQAhBL", Define._isReviewed.Int);
		saveData.Add("CggI_tXHmwoQAhBM", Define._sealIncreaseLv.Int);
		saveData.Add("CggI_tXHmwoQAhBQ", Define._stoneItemCount.ToJsonString());
		saveData.Add("CggI_tXHmwoQAhBR", Define._useWing.Int);
		saveData.Add("CggI_tXHmwoQAhBS", Define._haveWing.ToJsonString());
		saveData.Add("CggI_tXHmwoQAhBT", Define._PID);
		saveData.Add("CggI_tXHmwoQAhBU", Define._UserName);
		saveData.Add("CggI_tXHmwoQAhBV", Define._superRebirthNum.Int);
		saveData.Add("CggI_tXHmwoQAhBW", Define._beginnerPackage.Int);
		saveData.Add("CggI_tXHmwoQAhBX", Define._expertPackage.Int);
		saveData.Add("CggI_tXHmwoQAhBY", shareEvolution);

		//SetBaselineData, NextQuestTime, ChangeBaselineTime
		string strBaselineData		= "0";
		string strNextQuestTime		= "0";
		string strChangeBaselineTime	= "0";
		if ( PlayerPrefs.HasKey("CggI_kXHmwoQAhAP") )
		{
			strBaselineData = PlayerPrefs.GetString ("CggI_kXHmwoQAhAP", "0");
		} // if ( PlayerPrefs.HasKey () )

		if ( PlayerPrefs.HasKey("CggI_kXHmwoQAhAQ") )
		{
			strNextQuestTime = PlayerPrefs.GetString ("CggI_kXHmwoQAhAQ", "0");
		} // if ( PlayerPrefs.HasKey () )

		if ( PlayerPrefs.HasKey("CggI_tXHmwoQAhAR") )
		{
			strChangeBaselineTime = PlayerPrefs.GetString ("CggI_tXHmwoQAhAR", "0");
		} // if ( PlayerPrefs.HasKey () )

		saveData.Add("CggI_kXHmwoQAhAP",		strBaselineData );
		saveData.Add("CggI_kXHmwoQAhAQ",		strNextQuestTime );
		saveData.Add("CggI_tXHmwoQAhAR",		strChangeBaselineTime );
		
		string jsonSaveData = Json.encode(saveData);
		
		string  cwGameData = Define.GetCompressed(jsonSaveData);

		if (cwGameData == null || cwGameData.Length <= 10)
		{
			SaveGameDataCallback( false, 0, null );
			return;
		}

		Server.Instance.SetNoneRetry(true);
        Server.Instance.ReqSaveGameData(Define.Instance.GetGameCenterIdnr(), cwGameData, SaveGameDataCallback);
	} // public static void ServerSaveAsk()

	private void onClickServerSave(GameObject go)
	{
		if( Define.Instance.isSignedGameCenter() )
        {
			if( Application.internetReachability == NetworkReachability.NotReachable )
				return;
			if ( CheckGameCenterPlayerID() == false )
				return;
			string askMessage = "[FFFF00]" + Define.Instance.GetGameCenterIdnr() + "[FFFFFF]\n\n\n";
			GameRuns.Instance.ShowTwoButtonMessagebox( Localization.Get("OK"), askMessage + Localization.Get("CloudSaveAsk"), ServerSaveAskCallback );
		} // if( Define.Instance.isSignedGameCenter() )
		else
		{
			Define.Instance.LoginGameCenter ();
		} // else // if( Define.Instance.isSignedGameCenter() )
	} // private void onClickServerSave ( GameObject go )

	private void ServerLoadAsk()
	{
		GameRuns.Instance.ShowLoadingBar ( true );
		string playerID = Define.Instance.GetGameCenterIdnr();
		Server.Instance.SetNoneRetry(true);
        Server.Instance.ReqLoadGameData(playerID, LoadGameDataCallback);
	} // private void ServerLoadAsk()

	private void onClickServerLoad(GameObject go)
	{
		if( Define.Instance.isSignedGameCenter() )
		{
			if( Application.internetReachability == NetworkReachability.NotReachable )
				return;
			if ( CheckGameCenterPlayerID() == false )
				return;
			string askMessage = "[FFFF00]" + Define.Instance.GetGameCenterIdnr() + "[FFFFFF]\n\n\n";
			
			GameRuns.Instance.ShowTwoButtonMessagebox( Localization.Get("OK"), askMessage + Localization.Get("CloudLoadAsk"), ServerLoadAsk );
		} // if( Define.Instance.isSignedGameCenter() )
		else
		{
			Define.Instance.LoginGameCenter ();
		} // else // if( Define.Instance.isSignedGameCenter() )
	} // private void onClickServerLoad ( GameObject go )

    public static void LoadDataParser(string strJson)
	{
		Dictionary<string, object> dicJson = (Dictionary<string, object>) Json.decode ( strJson );

		string strGameData = Define.GetUnCompressed( dicJson[ "GameData" ].ToString () );

		Dictionary<string, object> dicGameData = (Dictionary<string, object>) Json.decode ( strGameData );

		Define._coin.Long			= long.Parse( dicGameData[ "CggI_tXHmwoQAhAD" ].ToString () );
		Define._stage.Int			= int.Parse( dicGameData[ "CggI_tXHmwoQAhAE" ].ToString () );
		GameRuns.Instance.m_panelMain.MissionFromJsonString ( dicGameData[ "CggI_tXHmwoQAhAF" ].ToString() );

		// 추가 캐릭터 성장 체크
		Define._evolutionLv.Int	= int.Parse( dicGameData[ "CggI_tXHmwoQAhAG" ].ToString () );
		Define._attackLv.Int		= int.Parse( dicGameData[ "CggI_tXHmwoQAhAH" ].ToString () );
		Define._healthLv.Int		= int.Parse( dicGameData[ "CggI_tXHmwoQAhAI" ].ToString () );
		Define._attSklLv.Int		= int.Parse ( dicGameData[ "CggI_tXHmwoQAhAZ" ].ToString() );

		Define._seoulCount.SetArray		( dicGameData[ "CggI_tXHmwoQAhAJ" ].ToString() );
		Define._sealCount.Int			= int.Parse( dicGameData[ "CggI_tXHmwoQAhAK" ].ToString() );
		Define._stoneCount.Int			= int.Parse( dicGameData[ "CggI_tXHmwoQAhAL" ].ToString() );

		Define._abilityLv.SetArray	( dicGameData[ "CggI_tXHmwoQAhAM" ].ToString() );

		//Ver 2.42 추가 편성
		Define._armyLv.SetArray ( dicGameData[ "CggI_tXHmwoQAhAS" ].ToString() );
		Define._armyslotbuy.SetArray ( dicGameData[ "CggI_tXHmwoQAhAT" ].ToString() );
		Define._armyslotidnr.SetArray ( dicGameData[ "CggI_tXHmwoQAhAU" ].ToString() );

		// Ver 2.1 추가 근위대
		Define._invenCount.Int	= int.Parse( dicGameData[ "CggI_tXHmwoQAhAV" ].ToString() );

		// 2.09 Ver 장신구
		AccessoryManager.Instance.fromJsonString ( dicGameData[ "CggI_tXHmwoQAhAW" ].ToString() );
		Define._pendant.Int	= int.Parse( dicGameData[ "CggI_tXHmwoQAhAX" ].ToString() );
		Define._ring.Int		= int.Parse( dicGameData[ "CggI_tXHmwoQAhAY" ].ToString() );

		// Ver 2.03 추가 사도
		SkillManager.Instance.FromJsonStringCooltime ( dicGameData[ "CggI_tXHmwoQAhBA" ].ToString() );
		SkillManager.Instance.FromJsonStringKeeptime ( dicGameData[ "CggI_tXHmwoQAhBB" ].ToString() );
		GPlayer.Instance.healthPoint	= long.Parse( dicGameData[ "CggI_tXHmwoQAhBC" ].ToString() );

		// Ver 2.04 사도계승
		Define._talentPoint.SetArray ( dicGameData[ "CggI_tXHmwoQAhCA" ].ToString () );

		// Ver 2.09
		Define._ispurchase		= int.Parse( dicGameData[ "CggI_tXHmwoQAhBH" ].ToString () );
		Define._questNumLv.Int	= int.Parse( dicGameData[ "CggI_tXHmwoQAhBJ" ].ToString () );
		Define._itemIdleTimeLv.Int= int.Parse( dicGameData[ "CggI_tXHmwoQAhBK" ].ToString () );
		Define._isReviewed.Int	= int.Parse( dicGameData[ "CggI_tXHmwoQAhBL" ].ToString () );
		Define._sealIncreaseLv.Int= int.Parse( dicGameData[ "CggI_tXHmwoQAhBM" ].ToString () );

		// Ver 2.13
		Define._stoneItemCount.SetArray ( dicGameData[ "CggI_tXHmwoQAhBQ" ].ToString () );

		// Ver 2.18
		Define._useWing.Int		= int.Parse ( dicGameData[ "CggI_tXHmwoQAhBR" ].ToString () );
		Define._haveWing.SetArray ( dicGameData[ "CggI_tXHmwoQAhBS" ].ToString () );

		// Ver 2.21
		Define._PID				= dicGameData[ "CggI_tXHmwoQAhBT" ].ToString ();
		Define._UserName			= dicGameData[ "CggI_tXHmwoQAhBU" ].ToString ();

		// Ver 2.24
		Define._superRebirthNum.Int= int.Parse ( dicGameData[ "CggI_tXHmwoQAhBV" ].ToString () );

		// Ver 2.51
		Define._beginnerPackage.Int	= int.Parse ( dicGameData[ "CggI_tXHmwoQAhBW" ].ToString () );
		Define._expertPackage.Int	= int.Parse ( dicGameData[ "CggI_tXHmwoQAhBX" ].ToString () );

		// Ver 2.62 
		int[] keyArray = Define.Instance.ConvertStringToIntArray( dicGameData[ "CggI_tXHmwoQAhBY" ].ToString() );
		if(keyArray != null && keyArray.Length > 0)
		{
			for(int i = 0; i < keyArray.Length; i ++ )
			{
				if(Define._shareEvolution.ContainsKey(keyArray[i]) == false)
				{
					Define._shareEvolution.Add(keyArray[i], keyArray[i]);
				}
			}
		}

		// SetBaselineData, NextQuestTime, ChangeBaselineTime
		
		string strBaselineData		= dicGameData[ "CggI_kXHmwoQAhAP" ].ToString ();
		string strNextQuestTime		= dicGameData[ "CggI_kXHmwoQAhAQ" ].ToString ();
		string strChangeBaselineTime	= dicGameData[ "CggI_tXHmwoQAhAR" ].ToString ();
		
		PlayerPrefs.DeleteKey( "CggI_kXHmwoQAhAP" );
		PlayerPrefs.DeleteKey( "CggI_kXHmwoQAhAQ" );
		PlayerPrefs.DeleteKey( "CggI_tXHmwoQAhAR" );
		
		if ( strBaselineData != "0" )
		{
			PlayerPrefs.SetString( "CggI_kXHmwoQAhAP", strBaselineData );
		} // if ( strBaselineData != "0" )
		
		if ( strNextQuestTime != "0" )
		{
			PlayerPrefs.SetString( "CggI_kXHmwoQAhAQ", strNextQuestTime );
		} // if ( strNextQuestTime != "0" )

		if ( strChangeBaselineTime != "0" )
		{
			PlayerPrefs.SetString( "CggI_tXHmwoQAhAR", strChangeBaselineTime );
		} // if ( strChangeBaselineTime != "0" )
		
		// 퀘스트 리스트 정렬
		GameRuns.Instance.m_panelMain.SortQuestData ();
		
		// 오늘자 퀘스트 발생 검증
		GameRuns.Instance.m_panelMain.SaveMissionData ();

		// 돌 분실 보정
		Define.Instance.read_stoneItemCountWithSafe ();

		Define.Instance.save_information(eSaveType.None);

		AutoFade.LoadLevel ("GameRuns", 0.5f, 0.5f, Color.black );
	} // public static void LoadDataParser( string strJson )

	private static void SaveGameDataCallback(bool is_success, int error_code, string responcse_data)
	{
		GameRuns.Instance.ShowLoadingBar( false );
		if ( is_success )
		{
            if( !_isAutoSave )
				GameRuns.Instance.ShowOneButtonMessagebox(Localization.Get("OK"), Localization.Get("ServerSave"), null);
			else
				UISpeechBalloon.Instance.AddNormalSpeech( Localization.Get("ServerSave"), true, 4.0f );
        }
        else
		{
			if ( !_isAutoSave )
				GameRuns.Instance.ShowOneButtonMessagebox ( Localization.Get("OK"), Localization.Get ( "PurchaseFailed" ), null );
		} // else // if ( is_success )

		_isSaveRun = false;
		_isAutoSave = false;
	} // private static void SaveGameDataCallback( bool is_success, int error_code, string responcse_data )

	public static void LoadGameDataCallback( bool is_success, int error_code, string responcse_data )
    {
		GameRuns.Instance.ShowLoadingBar( false );
        if (is_success)
        {
			try
			{
				LoadDataParser(responcse_data);
			}
			catch ( System.Exception )
			{
				// A key missing or malformed: the parser saves only at its end, so the game goes back to the local save.
				Define.Instance.read_information();
				Define._PID		= PlayerPrefs.GetString( Define.KEY_PID, string.Empty );
				Define._UserName	= PlayerPrefs.GetString( Define.KEY_USERNAME, string.Empty );
				GameRuns.Instance.ShowOneButtonMessagebox ( Localization.Get("OK"), Localization.Get ( "CloudLoadFail" ), () => AutoFade.LoadLevel ( "GameRuns", 0.5f, 0.5f, Color.black ) );
			}
        }
		else
		{
			GameRuns.Instance.ShowOneButtonMessagebox ( Localization.Get("OK"), Localization.Get ( "CloudLoadFail" ), null );
		} // else // if ( is_success )
    }

	private void onClickReview(GameObject go)
	{
		Define.Instance.ConnectReviewPage();
	} // private void onClickReview(GameObject go)


	private void onClickLanguage(GameObject go)
	{
		UIPanelLanguage panelLanguage = GameRuns.Instance.GetPanel<UIPanelLanguage>("PanelLanguage", true );

		panelLanguage.Show();
	} // private void onClickLanguage(GameObject go)

	private void onClickAlarm(GameObject go)
	{
		Define._enablealarm = !Define._enablealarm;
		this.m_obAlarmOff.SetActive( !Define._enablealarm );

		Define.Instance.save_option();
	} // private void onClickAlarm(GameObject go)

	private void onClickMoreGame(GameObject go)
	{
		UIPanelMoreGame panelMoreGame = GameRuns.Instance.GetPanel<UIPanelMoreGame>( "PanelMoreGame", true );
		
		panelMoreGame.Show();
	} // private void onClickMoreGame(GameObject go)

	
	private void onClickQuality(GameObject go)
	{
		Define._enablequality = !Define._enablequality;
		this.m_sprBatterySaving.color = ( Define._enablequality ) ? Color.gray : Color.white ;
		Application.targetFrameRate = ( Define._enablequality ) ? 40 : 30 ;
		
		Define.Instance.save_option();
	} // private void onClickQuality(GameObject go)

	private void onClickSpeechBubble(GameObject go)
	{
		Define._enablespeech = !Define._enablespeech;

		this.m_obSpeechOff.SetActive( !Define._enablespeech );

		if ( !Define._enablespeech )
		{
			UISpeechBalloon.Instance.ClearSpeech();
		} // if ( !Define._enablespeech )

		Define.Instance.save_option();
	} // private void onClickSpeechBubble(GameObject go)

	private void onClickStory(GameObject go)
	{
		UIPanelPauseStory panelPauseStory = GameRuns.Instance.GetPanel<UIPanelPauseStory>( "PanelPauseStory", true );
		
		panelPauseStory.Show();
	} // private void onClickStory(GameObject go)

	private void onClickBugReport(GameObject go)
	{
		string ostype = "ios-v ";

#if UNITY_ANDROID
		ostype = "aos-v ";
#endif
		string email = "support@mail.example";
		string subject = Define.Instance.EscapeURL("HomelessDemonking : " + ostype + Define.AppVersion);
		string body = Define.Instance.EscapeURL(SystemInfo.deviceModel + "_" + SystemInfo.deviceName + "\r\n");
		string url = "mailto:" + email + "?subject=" + subject + "&body=" + body;
		
		Application.OpenURL(url);
	} // private void onClickBugReport(GameObject go)

	private void onClickTutorial( GameObject go )
	{
		UIPanelTutorial panelTutorial = GameRuns.Instance.GetPanel<UIPanelTutorial>( "PanelTutorial", true );
		
		panelTutorial.Show();

		this.OnOut ();
	} // private void onClickTutorial(GameObject go)

	// Debug Function.
	private void onClickAddSeal()
	{
		GameRuns.Instance.play_wave ( "button_upgrade", false );
		Define._sealCount.Int += 3000;
		Define.Instance.save_information(eSaveType.None);
		UIPanelMain._isNeedLabelUpdate = true;
	} // private void onClickAddSeal()
	
	private void onClickAddStone()
	{
		GameRuns.Instance.play_wave ( "button_upgrade", false );
		Define._stoneCount.Int += 3000;
		Define.Instance.save_information(eSaveType.None);
		UIPanelMain._isNeedLabelUpdate = true;
	} // private void onClickAddStone()

	private void onClickResetAllAchievement ()
	{
		//Debug Function.
		UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ResetAllAchievements ( (bool resetResult) => {
		} );	
	} // private void onClickResetAllAchievement ()

	#endregion
} // public class UIPanelPause : UIPanelBasic
