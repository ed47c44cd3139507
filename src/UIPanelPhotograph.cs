/*
 * Camera panel that counts down and closes on its own, or takes a screenshot when the shutter is
 * pressed. Show resets state, marks a reward as pending when this type and id are not yet recorded
 * in the matching share dictionary and video is enabled, and shows a notice only on the first
 * showing ever. The shutter hides the panel, plays a sound and requests a screenshot. When
 * ScreenshotManager delivers the texture, this panel opens PanelPhotoShare with its type, id and
 * reward flag and then closes.
 */
using UnityEngine;

public class UIPanelPhotograph : UIPanelBasic
{
	public enum eType : int
	{
		Evolution = 0,
		KillBoss,
	}

    [SerializeField] GameObject m_btnExit = null;
    [SerializeField] GameObject m_btnTakePhoto = null;
    [SerializeField] UILabel m_strRemainTime = null;
    [SerializeField] GameObject m_obNotic = null;
    [SerializeField] GameObject m_obReward = null;

	// 닫히는 시간!
	float m_timerClose = 0;

	bool m_isShot = false;

	// 사진타입
	eType m_type;

	// 보상받으면 true
	bool m_isHaveReward = false;

	// 고유번호
	int m_idnr = 0;

    void Awake()
	{
		GameDefine.Define.Instance.AddClickEventListener( m_btnExit, this.onClickExit );
		GameDefine.Define.Instance.AddClickEventListener( m_btnTakePhoto, this.onClickTakePhoto );
	}

	// Event function hookups
    void Start()
	{
    }

    void OnEnable()
	{
		ScreenshotManager.OnScreenshotTaken += ScreenshotTaken;
		ScreenshotManager.OnScreenshotSaved += ScreenshotSaved;
    }

    void OnDisable()
	{
		ScreenshotManager.OnScreenshotTaken -= ScreenshotTaken;
		ScreenshotManager.OnScreenshotSaved -= ScreenshotSaved;
    }

    // Update is called once per frame
    void Update()
	{
		UpdateBackSpaceKey();

		// Comparing whole seconds before and after the tick means the label changes only when the
		// integer part drops, for example from 15 to 14 as the timer passes below 15.0.
		int prevTime = (int)m_timerClose;
		m_timerClose -= Time.deltaTime;

		if( m_timerClose <= 0 )
		{
			m_timerClose = 0;
			// Once the timer reaches zero it is held at 0 and the panel is closed.
			OnOut();
		}

		if( prevTime != (int)m_timerClose )
		{
			m_strRemainTime.text = ((int)m_timerClose).ToString();
		}

    }

	// type: 어떤사진인지 판단! 
	// idnr: 몇번째인지
	public void Show( eType type, int idnr )
	{
		m_isHaveReward = false;
		m_isShot = false;
		// The label starts at 15 because (int)15.2 is 15.
		m_timerClose = 15.2f;

		m_type = type;
		m_idnr = idnr;

		// The notice shows only until the first Show, because the key is written at the end of
		// this method.
		m_obNotic.SetActive( PlayerPrefs.HasKey( "isSharedPhoto" ) == false );

		// 타입에 따라 보상을 지급할지 결정!
		if( type == eType.Evolution )
		{
			// 진화 리워드를 아직 받지 않았으면 지급!
			if( GameDefine.Define._shareEvolution.ContainsKey( idnr) == false )
			{
				m_isHaveReward = true;
			}
		}
		else
		{
			// 보스 처치 리워드를 아직 받지 않았으면 지급!
			if( GameDefine.Define._shareBossKill.ContainsKey( idnr) == false )
			{
				m_isHaveReward = true;
			}
		}

		// 넣다가 말았구만...
		if( GameDefine.Define._isEnableVideo == false )	m_isHaveReward = false;

		m_obReward.SetActive( m_isHaveReward );

		// Restores the scale that onClickTakePhoto set to zero.
		transform.localScale = Vector3.one;

		m_strRemainTime.text = ((int)m_timerClose).ToString();

		// isSharedPhoto 값 저장
		PlayerPrefs.SetInt( "isSharedPhoto", 1 );
	}

	// 이미지가 찍혔다!
	private void ScreenshotTaken( Texture2D image ) 
	{
		UIPanelPhotoShare panel = GameRuns.Instance.GetPanel<UIPanelPhotoShare>("PanelPhotoShare", true );
		// Hands the pending reward decision to the share panel, which grants it.
		panel.Show( image, m_type, m_idnr, m_isHaveReward );

		// 닫는다.
		OnOut();
	}

	// 스크린샷 저장됨.
	private void ScreenshotSaved(string path) 
	{
	}

	void onClickExit( GameObject go )
	{
		OnOut();
	}

	// 사진!
	void onClickTakePhoto( GameObject go )
	{
		// Ignores further taps until the next Show, so one showing requests at most one
		// screenshot.
		if( m_isShot == true )	return;
		m_isShot = true;

		// Scaling to zero keeps this panel out of the frames rendered while the screenshot is
		// taken.
		transform.localScale = Vector3.zero;

		GameRuns.Instance.play_wave( "shutter", false );
		ScreenshotManager.SaveScreenshot("Homeless");
	}
}
