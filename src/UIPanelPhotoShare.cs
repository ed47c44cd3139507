/*
 * Shows a captured screenshot and lets the player share it to Facebook or Twitter, save it to the
 * gallery, or close the panel. Show stores the texture, reward flag, type and id, displays the
 * texture and writes a JPEG copy under the data path, and the share handlers hand that file path
 * to native Android classes. While the panel is enabled the game is paused and gallery-save events
 * are handled; disabling it resumes the game, frees the texture and, if a reward is still pending,
 * grants ten stones at most once per id. Starting a Twitter share sets m_isSuccess, which
 * OnApplicationPause turns into a callback to GameRuns when the app resumes.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class UIPanelPhotoShare : UIPanelBasic
{
	[SerializeField] GameObject m_btnExit = null;
	[SerializeField] GameObject m_btnFacebook = null;
	[SerializeField] GameObject m_btnTwitter = null;
	[SerializeField] GameObject m_btnSaveGallery = null;
	[SerializeField] UITexture m_screenshot= null;
	Texture2D m_texture = null;

	// 리워드를 받았는지
	int m_isSuccess = 0;

	// 보상받기 했는지
	bool m_isHaveReward = false;

	// 타입
	UIPanelPhotograph.eType m_type;

	// 고유값.
	int m_idnr = 0;

	[DllImport("__Internal", EntryPoint = "_CallFacebookShareDialogWithImage")]
	private static extern void _CallFacebookShareDialogWithImage( string strLink, string strImagePath );

	[DllImport("__Internal", EntryPoint = "_CallTwitterShareDialogWithImage")]
	private static extern void _CallTwitterShareDialogWithImage( string strLink, string strImagePath );

	/// <summary>
	/// Acts only on resume (isPause false) and only after a share has been marked. A value of 1
	/// sends CallbackShareTwitter with "true" to GameRuns, and any positive value is then reset to
	/// 0, so one share attempt produces at most one message.
	/// </summary>
	private void OnApplicationPause( bool isPause )
	{
		if( isPause == false && m_isSuccess > 0 )
		{
			if( m_isSuccess == 1 )
			{
				GameRuns.Instance.SendMessage( "CallbackShareTwitter", "true" );
			}

			m_isSuccess = 0;
		}
	}

    void Awake()
	{
		GameDefine.Define.Instance.AddClickEventListener( m_btnExit, this.onClickExit );
		GameDefine.Define.Instance.AddClickEventListener( m_btnFacebook, this.onClickFacebook );
		GameDefine.Define.Instance.AddClickEventListener( m_btnTwitter, this.onClickTwitter );
		GameDefine.Define.Instance.AddClickEventListener( m_btnSaveGallery, this.onClickSaveGallery );
	}

	// Event function hookups
    void Start()
	{
    }

    void OnEnable()
	{
		// Paired with the removal in OnDisable, so repeated show and hide cycles leave a single
		// ImageSaved handler.
		ScreenshotManager.OnScreenshotSaved += ImageSaved; // 이미지가 저장되면 메시지 호출! 

		// 게임이 일시정지 됨.
		GameRuns.Instance.SetGamePause( true );
    }

    void OnDisable()
	{
		ScreenshotManager.OnScreenshotSaved -= ImageSaved;

		// 게임 다시시작
		GameRuns.Instance.SetGamePause( false );

		// texture2D free
		if( m_texture != null )
		{
			// The panel owns the texture passed to Show and frees it here, so m_texture is null
			// until the next Show.
			Destroy( m_texture );
			m_texture = null;
		}

		// 최초 보상 체크!
		if( m_isHaveReward == true )
		{
			// The pending reward is granted when the panel is disabled, unless onClickExit cleared
			// the flag first.
			GameRuns.Instance.play_wave( "drop_holystone" );

			if( m_type == UIPanelPhotograph.eType.Evolution )
			{
				// 리스트에 값이 없음.
				// 독거노인을 발동시킴.
				if( GameDefine.Define._shareEvolution.ContainsKey( m_idnr ) == false )
				{
					// The ContainsKey check limits the grant to once per id. Recording the id
					// together with the ten stones before saving keeps the two persisted in step.
					GameDefine.Define._shareEvolution.Add( m_idnr, m_idnr );
					GameDefine.Define._stoneCount.Int += 10;
					GameDefine.Define.Instance.save_information();
				}
			}
			else
			{
				if( GameDefine.Define._shareBossKill.ContainsKey( m_idnr ) == false )
				{
					GameDefine.Define._shareBossKill.Add( m_idnr, m_idnr );
					GameDefine.Define._stoneCount.Int += 10;
					GameDefine.Define.Instance.save_information();
				}
			}

			// Marks the main panel's labels as needing an update, since the stone count may have
			// changed.
			UIPanelMain._isNeedLabelUpdate = true;

			// Clearing the flag stops a later disable from granting the reward again.
			m_isHaveReward = false;
		}
    }

    // Update is called once per frame
    void Update()
	{
		UpdateBackSpaceKey();
    }

    // 화면을 보여줌
    public void Show( Texture2D tex, UIPanelPhotograph.eType type, int idnr, bool isHaveReward )
	{
		// Resets the share marker so a Twitter attempt from an earlier showing cannot trigger the
		// resume callback.
		m_isSuccess = 0; 
		m_texture = tex;

		m_isHaveReward = isHaveReward;

		m_type = type;
		m_idnr = idnr;

		// 넣다가 말았구만...
		if( GameDefine.Define._isEnableVideo == false )	m_isHaveReward = false;

		m_screenshot.mainTexture = m_texture;

		// 이미지 저장
		byte[] bytes =  m_texture.EncodeToJPG();
		// FileMode.Create overwrites the same test.jpg on every Show. Both share handlers read
		// this fixed path, so Show must run before either button is used. The finally block closes
		// the stream even if Write throws.
		System.IO.FileStream fs = new System.IO.FileStream(GameDefine.Define.dataPath + "/test.jpg", System.IO.FileMode.Create, System.IO.FileAccess.Write); 
		try { fs.Write(bytes, 0, bytes.Length); }
		finally { fs.Close(); }
	}

	// 이미지 저장되었다는 메시지!
	private void ImageSaved( string path )
	{
		// After a gallery save completes, shows a confirmation and then closes the panel, which is
		// the route that keeps the pending reward.
		GameRuns.Instance.ShowOneButtonMessagebox( Localization.Get("OK"), "Save Complete", null );
		OnOut();
	}

	// zoom out
	void onClickExit( GameObject go )
	{
		// Clearing the flag first means leaving through this button grants nothing in OnDisable.
		m_isHaveReward = false;
		OnOut();
	}

	// 패밀리 페이스북 지원
	void onClickFacebook( GameObject go )
	{
		// 페이스북이 설치되어 있는지 확인
		bool isInstall = NativeBinding.AppInstalled( "com.facebook.katana");
		// Without the Facebook app installed, only a message is shown and nothing is shared.
		if( isInstall == false )
		{
			GameRuns.Instance.ShowOneButtonMessagebox( Localization.Get("OK"), Localization.Get("NotFoundFBApp"), null );
			return;
		}

		// 페이스북으로 로그인 되어있는지 확인
		if (Facebook.Unity.FB.IsLoggedIn)
		{
			// The current Unity activity is passed to the native static method together with the
			// saved JPEG path and the GameRuns object and CallbackShareFacebook method names for
			// the result. When the user is not logged in, only a login with no permissions or
			// callback is started, and sharing needs another click.
			AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  
			AndroidJavaObject playerActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");  

			AndroidJavaObject fbExtActivity = new AndroidJavaClass("com.elmeren.devildom.facebookext.FacebookExtActivity");

			// facebook_share
			string imgUrl = GameDefine.Define.dataPath + "/test.jpg";
			string fbCallObject = "GameRuns";
			string fbCallMethod = "CallbackShareFacebook";

			fbExtActivity.CallStatic("CallFacebookShareDialogWithImage", playerActivity, imgUrl, fbCallObject, fbCallMethod);
		}
		else
		{
			// fb facebook
			Facebook.Unity.FB.LogInWithPublishPermissions( null, null );
		}
	}

	// 패밀리 트위터 지원
	void onClickTwitter( GameObject go )
	{
		// Twitter가 설치되어 있는지 확인
		bool isInstall = NativeBinding.AppInstalled( "com.twitter.android");
		// Without the Twitter app installed, only a message is shown and nothing is shared.
		if( isInstall == false )
		{
			GameRuns.Instance.ShowOneButtonMessagebox( Localization.Get("OK"), Localization.Get("NotFoundTWApp"), null );
			return;
		}

		// Twitter으로 로그인 되어있는지 확인
		if( Prime31.TwitterAndroid.isLoggedIn() == true )
		{
			AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  
			AndroidJavaObject playerActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");  

			AndroidJavaObject twExtActivity = new AndroidJavaClass("com.elmeren.devildom.facebookext.TwitterExtActivity");

			string strName = string.Empty;
			string strLink = "http://share.example/homeless";

			// 타입별로 내용이 다름
			if( m_type == UIPanelPhotograph.eType.Evolution )
			{
				// Uses the player's current evolution level rather than m_idnr, padded to three
				// digits; level 7 gives the key EvolutionName_007.
				strName = Localization.Get( "EvolutionName_" + GameDefine.Define._evolutionLv.Int.ToString("D3") );
			}
			else
			{
				// Boss-kill posts combine the localized title with the ClearShare text formatted
				// with m_idnr.
				strName = string.Format("{0} - {1}", Localization.Get("Title"), Localization.Get("ClearShare", m_idnr ));
			}

			string imgUrl = GameDefine.Define.dataPath + "/test.jpg";
			string twCallObject = "UIPanelPhotoShare";
			string twCallMethod = "CallbackShareTwitter";

			// The post body is the name, the hashtag and the link, each ended by CRLF.
			string strContents = strName + "\r\n" + "#homeless_dk" + "\r\n" + strLink + "\r\n";

			// Set before the native call, so the next resume fires OnApplicationPause's callback
			// whether or not the post was completed.
			m_isSuccess = 1;

			// The native side is given UIPanelPhotoShare and CallbackShareTwitter as its callback
			// target.
			twExtActivity.CallStatic("CallTwitterShareDialogWithImage", playerActivity, imgUrl, strContents, twCallObject, twCallMethod );
		}
		else
		{
			// When the user is not logged in, only the login dialog is shown, and sharing requires
			// another click.
			Prime31.TwitterAndroid.showLoginDialog();
		}
    }

	// 트위터 리워드!
	void CallbackShareTwitter( string result )
	{
		// Only marks success. The message to GameRuns is sent later, from OnApplicationPause on
		// resume.
		m_isSuccess = 1;
	}

	// SaveGallery
	void onClickSaveGallery( GameObject go )
	{
		// 갤러리에 저장!
		ScreenshotManager.SaveTextureToGallery( m_texture, "Screenshots", "png");
	}
}
