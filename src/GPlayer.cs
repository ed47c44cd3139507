/*
 * Drives the player character of a side-scrolling fight and computes all of the player's derived
 * combat stats. Update moves the player and camera through a state machine, with one branch for
 * Normal mode and one for Ranking mode, while a pause flag freezes it. SetAnim and SetAnimDirectly
 * only record a pending state and animation; OnGUI later applies the change and plays the clip.
 * Animation events then call StartAttack, EndAttack and EndDied, which deal damage and queue the
 * next state. The GetLast* methods sum levels, talents, running skills, accessories, wings and
 * timed PlayerPrefs keys into stat values.
 */
using UnityEngine;
using EasyMotion2D;

///<summary>
///GPlayer
///</summary>
public class GPlayer : GClient
{
	/// <summary>
	/// Read by Start to choose between calling TitleIntro and calling Initialize directly;
	/// TitleIntro sets it back to false, so the title plays once per set.
	/// </summary>
	public static bool _isPrologueNext = false;
	/// <summary>
	/// Set in Awake and returned by Instance, so only the most recently awoken GPlayer is
	/// reachable.
	/// </summary>
	private static GPlayer m_instance = null;
	
	public const float MOVE_SPEED = 400f;
	public const float ATTSPEED_FACTOR = 0.8f;
	public const float TARGET_MOVE = 500f;
	/// <summary>
	/// X position where the player stops and fights. Initialize recomputes it from the enemy width,
	/// Ranking mode sets it on contact, and UpdateBlow snaps back to it after a knockback.
	/// </summary>
	private float m_targetMove = TARGET_MOVE;
	
	private Camera m_cameraLayer0 = null;
	private Camera m_cameraLayer1 = null;
	private GEnemy m_obEnemy = null;
	/// <summary>
	/// Value from 0 to 2, because Random.Range with int bounds excludes the upper bound. It picks
	/// the attack clip suffix, the attack sound and the hit-effect pool in StartAttack.
	/// </summary>
	private int m_attindex = 0;
	/// <summary>
	/// Set by onClickActionSkill and cleared at the end of StartAttack. While it is set,
	/// StartAttack uses skill damage and EndAttack returns without queuing the next attack.
	/// </summary>
	private bool m_isSkillAtk = false;
	
	/// <summary>
	/// The single follow effect spawned by CreateStoreBuffEffect. Update keeps it at the leg, and
	/// UpdateBufTimePlayerPrefs destroys it and sets it back to null.
	/// </summary>
	private GameObject m_obStoreBuf = null;
	
	/// <summary>
	/// Knockback time left in seconds. SetDamage sets it to 0.2, and UpdateBlow counts it down.
	/// </summary>
	private float m_timerBlow = 0f;
	private float m_timerWait = 0f;
	/// <summary>
	/// Accumulates frame time so that the PlayerPrefs timer checks in Update run about once per
	/// second, not every frame.
	/// </summary>
	private float m_timerUpdate = 0f;
	private float m_timerQuickClear = 0f;
	
	/// <summary>
	/// Public and hidden from the Inspector. When EndAttack finds it set, it fires skill slot 4
	/// instead of queuing the next normal attack, then clears it.
	/// </summary>
	[HideInInspector]
	public bool m_isReservedActionSkill = false;
	
	/**
	 * Player Type
	 */
	public enum ePleyType
	{
		None = 0,		
		Appearance,		
		Battle,
		EnemyKilled,
		PERFECT_STOP,	// states after this one (leaving the stage, dying) are on their way out of the fight
		OutBattle,
		Died,			
	}
	
	/// <summary>
	/// The applied state, which the Update branches act on. m_changestate holds the pending state
	/// that OnGUI copies in when the pending animation name differs.
	/// </summary>
	[SerializeField] private ePleyType m_currentstate = ePleyType.None;
	[SerializeField] private ePleyType m_changestate = ePleyType.None;
	private AntiHackInt m_healthRestorePoint = new AntiHackInt( 0 );

	public static GPlayer Instance {
		get{
			return m_instance;			
		}
	}

	public override long healthPoint {
		get{
			return m_chp.Long;			
		}
		set{
			// Writes the value to both m_chp and GameDefine.Define._curHP, so every HP change also
			// updates the shared copy.
			m_chp.Long = GameDefine.Define._curHP.Long = value;
		}
	}

	public int healthRestorePoint {
		get{
			return m_healthRestorePoint.Int;			
		}
		set{
			m_healthRestorePoint.Int = value;
		}
	}

	public ePleyType currentState{
		get{
			return m_currentstate;			
		}
	}
	
	public Camera GetMainCamera {
		get{
			return m_cameraLayer1;
		}
	}

	public Camera GetLayerCamera0 {
		get{
			return m_cameraLayer0;			
		}
	}

	public Camera GetLayerCamera1 {
		get{
			return m_cameraLayer1;			
		}
	}
	
	public GEnemy obEnemy {
		get{
			return m_obEnemy;			
		}
		set{
			m_obEnemy = value;	
		}
	}

	void Awake()
	{
		m_instance = this;
		
		// Looks the cameras up by tag. FindWithTag returns null when no object has the tag, so
		// both tags must exist in the scene before Awake runs.
		m_cameraLayer0 = GameObject.FindWithTag("CameraLayer0").GetComponent< Camera >();
		m_cameraLayer1 = GameObject.FindWithTag("CameraLayer1").GetComponent< Camera >();
	}
	
	/**
	  * OnEnable
	  */
	void OnEnable()
	{	
		EasyMotion2D.SpriteRenderer render = m_anim.GetComponent< EasyMotion2D.SpriteRenderer >();
		// Fixes the sorting depth of the character renderer each time the component is enabled.
		render.depth = 108;
	}

	/**
	  * Start
	  */
	void Start()
	{		
		// Primes the pending state and animation before the first OnGUI runs. The delayed
		// Initialize call then queues Appearance with the "move" clip.
		m_changestate = ePleyType.None;
		m_changeanim = GetAnimString("idle");
		
		BuffCheck();
		
		// Without the prologue flag, the fight starts after 0.5 s. With it, the localized title
		// plays first after 1.5 s, and its end callback calls Initialize.
		if(!_isPrologueNext){
			Invoke("Initialize",0.5f);
		}else{
			Invoke("TitleIntro",1.5f);
		}
		
		if(m_anim!=null){
			m_render = m_anim.gameObject.GetComponent<EasyMotion2D.SpriteRenderer>();
		}
		
		// Stores the camera rest positions that CameraShake uses as shake origins. SetAnim
		// refreshes them on every Battle request.
		CameraShake._OriginCameraLayer00 = m_cameraLayer0.transform.localPosition;
		CameraShake._OriginCameraLayer01 = m_cameraLayer1.transform.localPosition;
		
		// The follow effect is shown at start when that key is present or GetVideoBuffLastTime()
		// returns 600 or less. These are the same conditions under which BuffCheck starts buffs 1
		// and 0.
		if(PlayerPrefs.HasKey("CggI_kXHmwoQAhAQ") ||
			GameRuns.Instance.GetVideoBuffLastTime() <= 600){
			CreateStoreBuffEffect();
		}
		
		ChangeWingSprite();
	}
	
	/// <summary>
	/// Ranking mode always reports evolution level 0. This puts ranking runs on base skins,
	/// animation names and evolution stats.
	/// </summary>
	int GetEvolutionLv(){
		int lv = GameDefine.Define._evolutionLv.Int;
		if(GameRuns.Instance.m_gameMode == GameDefine.eGameMode.Ranking){
			lv = 0;
		}
		return lv;
	}
	
	public void ChangeWingSprite(){
		// Pads the wing index to two digits; for example, _useWing 5 gives "Prefabs/Wing05".
		string strImagePath = "Prefabs/Wing" + GameDefine.Define._useWing.Int.ToString("D2");
		GameDefine.Define.Instance.ChangeSpriteEasy2d( m_anim , "wing" ,strImagePath );
	}
	
	public void CreateStoreBuffEffect() {
		// Spawns at most one effect, and only when _enablequality is set. OnceAnimation is told to
		// follow this object, and Update also re-anchors it each frame.
		if( m_obStoreBuf == null && GameDefine.Define._enablequality ) {
			m_obStoreBuf = GameRuns.Instance.CreateGameObject( "Prefabs/Shopbuff00" , GetPosition() , Vector3.one );
			
			OnceAnimation once = m_obStoreBuf.GetComponent<OnceAnimation>();
			if( once != null ) once.m_obFollowObject = gameObject;
		}
	}
	
	void TitleIntro() {
		string prefab = "Title_eng";
		// Language indexes 1 to 3 pick a localized title prefab; any other value keeps the
		// "Title_eng" default.
		if( GameDefine.Define._language == 1 ) prefab = "Title_kor";
		else if( GameDefine.Define._language == 2 ) prefab = "Title_chn";
		else if( GameDefine.Define._language == 3 ) prefab = "Title_jap";
		
		GameObject obj = Instantiate( Resources.Load( "Prefabs/" + prefab ) ) as GameObject;
		obj.transform.localPosition = new Vector3( -6000 , -270 , 0 );
		obj.transform.localScale = Vector3.one;
		
		OnceAnimation once = obj.GetComponent<OnceAnimation>();	
		// When the title animation finishes, onDidEndTitleAnimation shows a speech balloon and
		// starts the fight 3 s later.
		once.onEndAnimation = onDidEndTitleAnimation;
		
		_isPrologueNext = false;
	}
	
	void onDidEndTitleAnimation(string strName) {
		UISpeechBalloon.Instance.AddNormalSpeech( Localization.Get( "RushSpeech" ) , false , 3f );
		Invoke("Initialize",3f);
	}
	
	void CheckTutorial(){
		// Runs the first time only, because the key is written before the panel is shown. The game
		// is paused while the tutorial is open.
		if(!PlayerPrefs.HasKey( "TutorialNotic" )){
			PlayerPrefs.SetInt("TutorialNotic",1);
			GameRuns.Instance.SetGamePause(true);
			UIPanelTutorial tutorial = GameRuns.Instance.GetPanel<UIPanelTutorial>("PanelTutorial",true);
			tutorial.Show();
		}
	}
	
	/// <summary>
	/// Normal-mode state machine, called from Update each unpaused frame. SetAnim calls here only
	/// queue the next state, which OnGUI applies later in the same frame.
	/// </summary>
	void UpdateActionNormal(){
		float delta = Time.deltaTime;
		switch( m_currentstate ) {
			case ePleyType.None: break;
			
			// Walks right at 400 units/s until x reaches m_targetMove. For example, from -475 with
			// a target of 500, this takes about 2.4 s.
			case ePleyType.Appearance:
				Vector3 pos = transform.localPosition;
				pos.x += delta * MOVE_SPEED;
				if( pos.x >= m_targetMove ) {
					pos.x = m_targetMove;
					// Picks a random attack clip and queues Battle. CheckTutorial writes its key
					// the first time, so later arrivals skip the tutorial.
					m_attindex = UnityEngine.Random.Range( 0 , 3 );
					SetAnim( ePleyType.Battle , GetAnimString("attack") + m_attindex.ToString("D2") );
					CheckTutorial();
				}
				transform.localPosition = pos;
				
				Vector3 camPos = m_cameraLayer1.transform.localPosition;
				// The camera scrolls at 0.7 × 400 = 280 units/s and is clamped at x = 392.
				camPos.x += delta * MOVE_SPEED * 0.7f;
				if( camPos.x >= 392f ) camPos.x = 392f;
				m_cameraLayer1.transform.localPosition = camPos;
				
				break;
			
			case ePleyType.Battle:
				UpdateBlow();
			break;
			
			// After the kill, the knockback keeps resolving. Once per second the code checks
			// whether any object tagged "ItemObject" remains, and leaves the fight when none do.
			case ePleyType.EnemyKilled:
				UpdateBlow();
				m_timerWait += delta;
				if( m_timerWait >= 1f ) {
					m_timerWait = 0f;
					
					GameObject[] objArr = GameObject.FindGameObjectsWithTag( "ItemObject" );
					
					if( objArr == null || objArr.Length == 0 ) {
						SetOutBattle();
					}
				}
				break;
			
			// Walks right at 0.2 × 400 = 80 units/s while the coroutine started by SetOutBattle
			// fades to the next stage.
			case ePleyType.OutBattle:
				Vector3 outPos = transform.localPosition;
				outPos.x += delta * MOVE_SPEED * 0.2f;
				transform.localPosition = outPos;
			break;
		}
	}
	
	/// <summary>
	/// Ranking-mode state machine. The player walks until in contact with the enemy, fights, and
	/// after each kill walks on toward a newly placed enemy, with no OutBattle step.
	/// </summary>
	void UpdateActionRanking(){
		float delta = Time.deltaTime;
		switch( m_currentstate ) {
			case ePleyType.None: break;
			
			case ePleyType.Appearance:
				Vector3 pos = transform.localPosition;
				pos.x += delta * MOVE_SPEED;				
				// Contact means the player is within 100 units to the left of the enemy. The x at
				// that moment becomes the knockback return point.
				if( pos.x+100 >= GameRuns.Instance.GetEnemy.GetPosition().x ) {
					m_targetMove = pos.x;
					m_attindex = UnityEngine.Random.Range( 0 , 3 );
					SetAnim( ePleyType.Battle , GetAnimString("attack") + m_attindex.ToString("D2") );					
				}				
				transform.localPosition = pos;
								
				// 카메라 이동
				Vector3 camPos = m_cameraLayer1.transform.localPosition;
				// The camera moves at the full 400 units/s, and only while it is behind the
				// player's x.
				if( camPos.x < pos.x ){
					camPos.x += delta * MOVE_SPEED * 1f;
					m_cameraLayer1.transform.localPosition = camPos;
				}
				
				break;
			
			case ePleyType.Battle:
				UpdateBlow();
			break;
			
			case ePleyType.EnemyKilled:
				UpdateBlow();
				m_timerWait += delta;
				// After 0.3 s, the enemy is placed again with the argument 600. SetAnimDirectly
				// forces Appearance at once, because SetAnim would not replay a state already in
				// effect.
				if( m_timerWait >= 0.3f ) {
					m_timerWait = 0f;
					
					UIPanelRankingMain.Instance.PositioningEnemy( 600 );
					SetAnimDirectly( ePleyType.Appearance , GetAnimString("move") );
				}
				break;			
		}
	}

	// 플레이어 업데이트
	void Update()
	{
		// While paused, nothing in Update runs, including movement, the effect anchoring and the
		// once-per-second timer checks.
		if( GameDefine.Define._isPause ) return;
				
		switch( GameRuns.Instance.m_gameMode ) {
			case GameDefine.eGameMode.Normal:		UpdateActionNormal();		break;
			case GameDefine.eGameMode.Ranking:		UpdateActionRanking();		break;
		}
		
		// buf effect
		if( m_obStoreBuf != null ) {
			// The effect follows the "Lleg" sprite layer, offset by (-5, -20), but only while that
			// layer's y is above 0. Otherwise it stays where it was last placed.
			SpriteTransform layer = m_render.GetSpriteTransform( "Lleg" );
			if( layer != null && layer.position.y > 0) {
				Vector3 pos = m_obStoreBuf.transform.localPosition;
				pos.x = transform.localPosition.x + layer.position.x - 5f;
				pos.y = transform.localPosition.y + layer.position.y - 20f;
				m_obStoreBuf.transform.localPosition = pos;
			}
		}
		
		// Once a second, expired timed keys are removed and the main panel is flagged to refresh
		// its labels.
		m_timerUpdate += Time.deltaTime;
		if( m_timerUpdate >= 1f ) {
			m_timerUpdate = 0f;
			
			UpdateBufTimePlayerPrefs();
			UpdateVideoTimePlayerPrefs();
			UIPanelMain._isNeedLabelUpdate = true;
		}

		UpdateBuffBlendColor();
	}
	
	// 광고 보상 정보 갱신
	void UpdateVideoTimePlayerPrefs() {
		// Each stored value is parsed with long.Parse, so it must be a numeric string. A key is
		// deleted when DeltaTime reports more than 20 minutes since the stored value, or a
		// negative span.
		string[] strKeys = new string[2];
		strKeys[0] = "CggI_tXHmwoQAhBF";
		strKeys[1] = "CggI_tXHmwoQAhBG";
		
		for( int i=0; i<2; i++ ) {
			if( PlayerPrefs.HasKey(strKeys[i]) ) {
				long lastTime = long.Parse( PlayerPrefs.GetString( strKeys[i] ) );
				System.TimeSpan span = GameDefine.Define.Instance.DeltaTime( lastTime , System.DateTime.Now.ToBinary() );
				
				if( span.TotalSeconds > 20 * 60f || span.TotalSeconds < 0 ) {
					PlayerPrefs.DeleteKey( strKeys[i] );
				}
			}
		}
	}
	
	// 구입 상품 적용 정보 갱신
	void UpdateBufTimePlayerPrefs() {
		// Each key has its own lifetime in seconds: 3600, 1200 and 600. When the extra key is
		// present, the first lifetime shrinks to 600.
		string[] strKeys = new string[3];
		strKeys[0] = "CggI_kXHmwoQAhAP";
		strKeys[1] = "CggI_kXHmwoQAhAQ";
		strKeys[2] = "CggI_tXHmwoQAhAR";
		
		int[] nCheckTimeArr = new int[3];
		nCheckTimeArr[0] = 3600;
		nCheckTimeArr[1] = 20 * 60;
		nCheckTimeArr[2] = 10 * 60;
		if( PlayerPrefs.HasKey( "CggI_kYHmwoQAhAP" ) ) nCheckTimeArr[0] = 10*60;
		
		bool isNeedDeleteEffect = false;
		for( int i=0; i<3; i++ ) {
			if( PlayerPrefs.HasKey(strKeys[i]) ) {
				long lastTime = long.Parse( PlayerPrefs.GetString( strKeys[i] ) );
				System.TimeSpan span = GameDefine.Define.Instance.DeltaTime( lastTime , System.DateTime.Now.ToBinary() );
				
				// A span past its lifetime, or a negative span, expires the key. Expiring either
				// of the first two keys also deletes the extra key and marks the follow effect for
				// removal.
				if( span.TotalSeconds > nCheckTimeArr[i] || span.TotalSeconds < 0 ) {
					PlayerPrefs.DeleteKey( strKeys[i] );
					
					if( i == 0 || i == 1 ) {
						PlayerPrefs.DeleteKey( "CggI_kYHmwoQAhAP" );
						isNeedDeleteEffect = true;
					}
						
				}else {
					// The first key can still be live but 10 minutes or more old; for example, at
					// 900 s with a 3600 s lifetime. The effect is then removed while the key is
					// kept.
					if( i == 0 && span.TotalSeconds >= 10 * 60 ) {
						if( m_obStoreBuf != null ) isNeedDeleteEffect = true;
					}
				}
			}
		}
		
		// The effect is destroyed after the loop, once, no matter how many keys asked for it.
		if( m_obStoreBuf != null && isNeedDeleteEffect ) {
			Destroy( m_obStoreBuf );
			m_obStoreBuf = null;
		}
	}
	
	// 대미지 전후 좌 이동
	void UpdateBlow()
	{
		// Pushes the player left at 0.9 × 400 = 360 units/s while the knockback timer runs. A 0.2
		// s knockback therefore covers about 72 units before x snaps back to m_targetMove.
		if( m_timerBlow > 0f ) {
			float delta = Time.deltaTime;
			Vector3 pos = transform.localPosition;
			pos.x -= MOVE_SPEED * delta * 0.9f;
			
			m_timerBlow -= delta;
			
			if( m_timerBlow <= 0f ) {
				m_timerBlow = 0f;
				pos.x = m_targetMove;
			}
						
			transform.localPosition = pos;
		}
	}
	
	// 액션 상태 변경 플래그 초기화
	public void SetAnimDirectly( ePleyType eType, string strName)
	{		
		// Writes the state and animation into both the pending and applied fields and raises
		// m_animdirectly. OnGUI then sees no name difference and replays the clip through the
		// m_animdirectly branch, even when the name is unchanged.
		m_changestate = m_currentstate = eType;
		m_changeanim = m_currentanim = strName;	
		m_animdirectly = true;
	}

	// 액션 상태 변경 플래그
	public void SetAnim( ePleyType eType, string strName)
	{			
		// A request for the state already in effect is ignored. For this reason, EndAttack and
		// ChangeAnimation reset m_currentstate to None before queuing the next clip.
		if( eType != m_currentstate ) {
			m_changestate = eType;
			m_changeanim = strName;
		}
		
		// 스킬 화면 흔들림 저장
		if( eType == ePleyType.Battle ) {
			// Every Battle request, even an ignored one, re-records the current camera positions
			// as the shake origins.
			CameraShake._OriginCameraLayer00 = m_cameraLayer0.transform.localPosition;
			CameraShake._OriginCameraLayer01 = m_cameraLayer1.transform.localPosition;
		}
	}
	
	public void InitializePosition() {
		gameObject.transform.localPosition = new Vector3( -475 , -550 );
	}

	// 초기화 설정
	public void Initialize()
	{		
		// Resets per-stage values for a new approach. It is called from Start, after the title,
		// and possibly from other callers, so it recomputes everything from GEnemy.Instance.
		m_timerWait = 0f;
		m_targetMove = TARGET_MOVE;
		m_obEnemy = GEnemy.Instance;
		
		// Wider enemies move the stop point left by half the excess over 120. For example, a width
		// of 200 gives 500 − (80 × 0.5) = 460.
		if( m_obEnemy.GetRect().width > 120 ) {
			m_targetMove -= (m_obEnemy.GetRect().width-120) * 0.5f;
		}
		
		InitializePosition();
		
		m_cameraLayer1.transform.localPosition = new Vector3( -198 , -668 , 10 );
		m_cameraLayer0.transform.localPosition = new Vector3( -2242 , -668 , 10 );
		
		// Setting the applied name to the idle clip makes sure the queued "move" name differs, so
		// OnGUI applies the Appearance change.
		m_currentanim = GetAnimString("idle");
		SetAnim( ePleyType.Appearance, GetAnimString("move") );
		UIEventListener._OnClickEnabledTime = 0f;
		
		BuffCheck();
	}
	
	/// <summary>
	/// Starts each store buff whose condition currently holds. Start and Initialize both call it,
	/// so a buff can be started more than once per session.
	/// </summary>
	private void BuffCheck() {
		if( GameRuns.Instance.GetVideoBuffLastTime() <= 600 ) GameRuns.Instance.GetShopBuff().BeginStoreBuff( 0 );
		if( PlayerPrefs.HasKey( "CggI_kXHmwoQAhAQ" ) ) GameRuns.Instance.GetShopBuff().BeginStoreBuff( 1 );
		if( PlayerPrefs.HasKey( "CggI_tXHmwoQAhAR" ) ) GameRuns.Instance.GetShopBuff().BeginStoreBuff( 2 );
	}

	/// <summary>
	/// Applies the pending animation. OnGUI can run several times per frame, but the change is
	/// applied only on the call where a difference or m_animdirectly is found.
	/// </summary>
	void OnGUI() {
		if( m_anim != null ) {
			bool isChange = false;
			// A name difference commits the pending state. Only this path refreshes the enable
			// state of the five skill buttons; the direct path does not.
			if( m_changeanim != m_currentanim ) {
				m_currentstate = m_changestate;
				m_currentanim = m_changeanim;
				isChange = true;
				
				for( int i=0; i<5; i++ ) GameRuns.Instance.GetSkillButton( i ).ChangeButtonEnable( i , m_currentstate );
			}else if( m_animdirectly ) {
				isChange = true;
				m_animdirectly = false;
			}
			
			// 에니메이션 변경
			if( isChange ) {
				m_anim.Stop();
				m_anim.Play( m_changeanim );
				m_isPlaying = true;				
				
				// 공격 속도 조정
				if( m_changeanim.Contains("attack") || m_changeanim.Contains("skill") ) {
					m_anim[ m_changeanim ].speed = GetLastAttackSpeed() * ATTSPEED_FACTOR;
				}
			}
			
			AnimationValidation();
		}
	}
	
	///<summary>
	///최대 체력 갱신
	///</summary>
	public void UpdateMaxHealthPoint( bool isCurHPAdd = true )
	{
		// Recomputes the maximum from GetLastHealthPoint. A drop in the maximum leaves current HP
		// unchanged.
		long oldMaxHealthPoint = maxHealthPoint;
		maxHealthPoint = GetLastHealthPoint();
		
		// A rise in the maximum is added to current HP, capped at the new maximum. For example,
		// going from 1000 to 1200 with 500 HP gives 700 HP.
		if( maxHealthPoint > oldMaxHealthPoint && isCurHPAdd ) {
			long addHP = maxHealthPoint - oldMaxHealthPoint;
			healthPoint += addHP;
			
			if( healthPoint > maxHealthPoint ) healthPoint = maxHealthPoint;
		}
	}
	
	///<summary>
	///전투 벗어나기
	///</summary>
	public void SetOutBattle()
	{
		// Forces OutBattle right away and starts the stage fade coroutine on the main panel.
		SetAnimDirectly( ePleyType.OutBattle , GetAnimString("move") );
		GameRuns.Instance.m_panelMain.StartCoroutine( "BeginFadeNextStage" );
	}

	///<summary>
	///현재 플레이어 포지션
	///</summary>
	public Vector3 GetPosition()
	{
		// The world-side position of the drawn character: the animation child's local offset added
		// to this object's local position.
		return m_anim.gameObject.transform.localPosition + transform.localPosition;
	}

	///<summary>
	///Tag를 통한 UI 포지션 취득
	///</summary>
	public Vector3 GetUIPosition( string key )
	{
		// Maps the tagged object's position through the main UI camera's viewport into layer-1
		// world space. When no object has the tag, the viewport origin (0, 0) is mapped instead.
		Vector3 p = Vector3.zero;
		GameObject obj = GameObject.FindWithTag( key );
		if( obj != null ) {
			p = GameRuns.Instance.m_camera[ 0 ].WorldToViewportPoint( obj.transform.position );
		}
		return m_cameraLayer1.ViewportToWorldPoint( p );
	}

	/// <summary>
	/// Builds a clip name from the two-digit evolution level. For example, level 3 and "attack"
	/// give "Char03attack"; callers then append "00" to "02" for an attack variant.
	/// </summary>
	public string GetAnimString( string action )
	{
		return string.Format( "Char{0:00}{1}", GetEvolutionLv() , action );
	}

	// 공격 속도
	public float GetLastArmyAttackSpeed( int idnr )
	{
		// Attack speed for the soldier identified by idnr, a 1-based index into the skill table.
		// Percent bonuses are summed and converted the same way as in GetLastAttackSpeed.
		float ret = 1f;
		float bufValue = 0;
		
		// 버프 인게임
		bufValue += GameRuns.Instance.GetBuffPoint( GameDefine.eBuffType.ArmyAttackSpeed );
		
		// 전체 병사 스킬
		if( SkillManager.Instance.isRunSkill( GameDefine.eBuffType.ArmyAttackSpeed ) ) {
			bufValue += Mathf.RoundToInt( SkillManager.Instance.GetSkillBufPercent( GameDefine.eBuffType.ArmyAttackSpeed , true ) * 100 );
		}
		
		// 현재 스킬일 때.. 가중치 적용
		if( StaticData.SkillData.Instance.GetArrSkill[ idnr-1 ].BuffType == (int)GameDefine.eBuffType.ArmySelfAttackSpeed ) {
			// The self-speed skill bonus applies only when this soldier's own skill has that buff
			// type and the skill is running.
			if( SkillManager.Instance.isRunSkill( GameDefine.eBuffType.ArmySelfAttackSpeed ) ) {
				bufValue += Mathf.RoundToInt( SkillManager.Instance.GetSkillBufPercent( GameDefine.eBuffType.ArmySelfAttackSpeed , true ) * 100 );
			}
		}
		
		// 뇌격다수검 +260%
		if( StaticData.SkillData.Instance.GetArrSkill[ idnr-1 ].BuffType == (int)GameDefine.eBuffType.StormSword ) {
			// The same rule applies here: the flat +260 percent applies only to the soldier whose
			// skill has this type, and only while it runs.
			if( SkillManager.Instance.isRunSkill( GameDefine.eBuffType.StormSword ) ) {
				bufValue += 260;
			}
		}
		
		// 부속품 : 공격속도 합산
		bufValue += AccessoryManager.Instance.GetItemBuffPoint( GameDefine.Define._pendant.Int , GameDefine.eBuffType.ArmyAttackSpeed );
		bufValue += AccessoryManager.Instance.GetItemBuffPoint( GameDefine.Define._ring.Int , GameDefine.eBuffType.ArmyAttackSpeed );
		
		// wing : 공격 속도 증가
		bufValue += StaticData.WingData.Instance.GetBuffPoint( GameDefine.eBuffType.ArmyAttackSpeed );
		
		// Only a positive total changes the result. For example, a total of 100 percent gives 1 +
		// 1.0 × 0.8 = 1.8.
		if( bufValue > 0f ) {
			ret += ( bufValue * 0.01f ) * ATTSPEED_FACTOR;
		}
		
		return ret;
	}

	// 공격 속도 반환
	public float GetLastAttackSpeed(bool isStateShow = false)
	{
		// Sums the attack speed percent from the first ability level, talents, evolution, in-game
		// buffs, a running skill and accessories.
		float ret = 1f;
		float bufValue = 0;
		
		// 스테이지 에볼류션
		bufValue += GameDefine.Define._abilityLv.At( 1 ) * StaticData.AbilityData.Instance.GetArrAbility[ 1 ].UpdradePoint;
		
		// 특성 공격 속도 증가
		int talentPoint = GameDefine.Define._talentPoint.At( (int)GameDefine.eBuffType.AttackSpeed );
		if( talentPoint > 0 ) bufValue += talentPoint;
		
		// 진화
		int evolutionLv = GetEvolutionLv();
		if(GameRuns.Instance.m_gameMode == GameDefine.eGameMode.Ranking){
			evolutionLv = 0;
		}
		StaticData.iEvolution tEvolution = StaticData.EvolutionData.Instance.GetArrEvolution[ evolutionLv ];
		if( tEvolution.AttackSpeed.Int > 0 ) bufValue += tEvolution.AttackSpeed.Int;

		// 버프 인게임
		bufValue += GameRuns.Instance.GetBuffPoint( GameDefine.eBuffType.AttackSpeed );
		
		// 스킬 포인트
		if( SkillManager.Instance.isRunSkill( GameDefine.eBuffType.AttackSpeed ) ) {			
			bufValue += Mathf.RoundToInt( SkillManager.Instance.GetSkillBufPercent( GameDefine.eBuffType.AttackSpeed , true ) * 100 );
		}
		
		// 부속품
		bufValue += AccessoryManager.Instance.GetItemBuffPoint( GameDefine.Define._pendant.Int , GameDefine.eBuffType.AttackSpeed );
		bufValue += AccessoryManager.Instance.GetItemBuffPoint( GameDefine.Define._ring.Int , GameDefine.eBuffType.AttackSpeed );
		
		// With isStateShow set, the raw percent total is returned for display instead of the speed
		// multiplier.
		if( isStateShow ) return bufValue;
		
		// A total of 50 percent gives 1 + 0.5 × 0.8 = 1.4. A total of zero or below leaves 1.
		if( bufValue > 0f ) {
			ret += ( bufValue * 0.01f ) * ATTSPEED_FACTOR;
		}
		
		return ret;
	}
	
	///<summary>
	///최종 공격력 계산
	///</summary>
	///<return>
	///공격력
	///</return>
	public long GetLastAttackPoint( bool isSkill = false )
	{
		// point collects percent bonuses and pointAdd collects flat bonuses. The two paths below
		// combine them in different orders.
		long ret = 0;
		int point = 0;
		int pointAdd = 0;
		
		// 현재 공격력
		int attackLv = GameDefine.Define._attackLv.Int;
		// Ranking mode uses attack level 0 and evolution level 0, so ranking damage comes only
		// from the other bonuses.
		if(GameRuns.Instance.m_gameMode == GameDefine.eGameMode.Ranking){
			attackLv = 0;
		}
		ret = GameRuns.Instance.GetAttackPowerFromLv( attackLv );
		
		// 진화 포인트
		int evolutionLv = GetEvolutionLv();
		if(GameRuns.Instance.m_gameMode == GameDefine.eGameMode.Ranking){
			evolutionLv = 0;
		}
		StaticData.iEvolution tEvolution = StaticData.EvolutionData.Instance.GetArrEvolution[ evolutionLv ];
		point += tEvolution.AttackPoint.Int;

		// 특성 공격력 증가
		int talentPoint = GameDefine.Define._talentPoint.At( (int)GameDefine.eBuffType.Attack_Percent );
		if( talentPoint > 0 ) point += talentPoint;
		
		// 공격력 증가
		if( SkillManager.Instance.isRunSkill( GameDefine.eBuffType.Attack_Percent ) ) {			
			point += (int)( SkillManager.Instance.GetSkillBufPercent( GameDefine.eBuffType.Attack_Percent , true ) * 100 );
		}
		
		// 버프 인게임
		point += GameRuns.Instance.GetBuffPoint( GameDefine.eBuffType.Attack_Percent );
		pointAdd += GameRuns.Instance.GetBuffPoint( GameDefine.eBuffType.Attack_Point );
		
		// 부속품 : 공격력 합산
		pointAdd += AccessoryManager.Instance.GetItemBuffPoint( GameDefine.Define._pendant.Int , GameDefine.eBuffType.Attack_Point );
		pointAdd += AccessoryManager.Instance.GetItemBuffPoint( GameDefine.Define._ring.Int , GameDefine.eBuffType.Attack_Point );
		point += AccessoryManager.Instance.GetItemBuffPoint( GameDefine.Define._pendant.Int , GameDefine.eBuffType.Attack_Percent );
		point += AccessoryManager.Instance.GetItemBuffPoint( GameDefine.Define._ring.Int , GameDefine.eBuffType.Attack_Percent );
		
		// wing : 공격력 증가
		pointAdd += StaticData.WingData.Instance.GetBuffPoint( GameDefine.eBuffType.Attack_Point );
		point += StaticData.WingData.Instance.GetBuffPoint( GameDefine.eBuffType.Attack_Percent );
		
		// SKILL
		if( isSkill ) {
			// Skill damage starts from the action skill power at _attSklLv instead of the base
			// attack, and only this path adds the ninth ability's percent.
			int lv = GameDefine.Define._attSklLv.Int;
			if(GameRuns.Instance.m_gameMode == GameDefine.eGameMode.Ranking){
				lv = 0;
			}
			long attackPoint = GameRuns.Instance.GetActionSkillPowerFromLv( lv );
			
			if( GameDefine.Define._abilityLv.At( 9 ) > 0 ) {
				point += GameDefine.Define._abilityLv.At( 9 ) * StaticData.AbilityData.Instance.GetArrAbility[ 9 ].UpdradePoint;
			}
			
			// In the skill path, the percent is applied before the flat bonus, and only positive
			// totals count. For example, base 1000, 50 percent and +100 give 1000 + 500 + 100 =
			// 1600.
			if( point > 0 ) {
				attackPoint += (long)( attackPoint * ( point * 0.01f ) );
			}
			
			if( pointAdd > 0 ) {
				attackPoint += pointAdd;
			}
			
			attackPoint += GetLastAttackDPS( attackPoint );
			
			return attackPoint;
		}
		
		/////////////////////////////////////////////////////
		ret += pointAdd;
		// In the normal path, the flat bonus is added first and the percent then scales it. For
		// example, 1000 + 100 = 1100, then 1100 + 550 = 1650, before GetLastAttackDPS adds its
		// share.
		ret += (long)( ret * ( point * 0.01f ) );
		ret += GetLastAttackDPS( ret );
		
		return ret;
	}
	
	/// <summary>
	/// Returns the extra damage to add, not a multiplier, and rounds half up. With no bonuses, it
	/// adds 0.
	/// </summary>
	long GetLastAttackDPS( long point )
	{
		int dpsPercent = 0;
		if( PlayerPrefs.HasKey( "CggI_kXHmwoQAhAQ" ) ) dpsPercent += 100;
		if( GameRuns.Instance.GetVideoBuffLastTime() <= 600 ) dpsPercent += 50;
		
		// 대미지 증가
		if( SkillManager.Instance.isRunSkill( GameDefine.eBuffType.FinalDamageIncrease ) ) {			
			// A running final-damage skill contributes its percent plus a further 100.
			dpsPercent += (int)( SkillManager.Instance.GetSkillBufPercent( GameDefine.eBuffType.FinalDamageIncrease , true ) * 100 ) + 100;
		}
		
		if( GameDefine.Define._abilityLv.At( 2 ) > 0 ) {
			dpsPercent += GameDefine.Define._abilityLv.At( 2 ) * StaticData.AbilityData.Instance.GetArrAbility[ 2 ].UpdradePoint;
		}

		// For example, 1650 with 150 percent gives 1650 × 1.5 + 0.5 = 2475.5, which truncates to
		// 2475.
		return (long)( point * (dpsPercent * 0.01f ) + 0.5f );
	}

	///<summary>
	///최대 체력 반환
	///</summary>
	public long GetLastHealthPoint()
	{
		// Same pattern as the normal attack path: level-based HP, plus flat bonuses, then scaled
		// by the summed percent with Mathf.Round.
		long ret = 0;
		int point = 0;
		int pointAdd = 0;
		
		// 현재 체력 레벨로부터 체력 수치
		int healthLv = GameDefine.Define._healthLv.Int;
		if(GameRuns.Instance.m_gameMode == GameDefine.eGameMode.Ranking){
			healthLv = 0;
		}
		ret = GameRuns.Instance.GetHealthPointFromLv( healthLv );
		
		// stage 레벨로부터 얻는 에볼류션 add
		if( GameDefine.Define._abilityLv.At( 3 ) > 0 ) {
			point += GameDefine.Define._abilityLv.At( 3 ) * StaticData.AbilityData.Instance.GetArrAbility[ 3 ].UpdradePoint;
		}

		// 특성 체력 증가
		int talentPoint = GameDefine.Define._talentPoint.At( (int)GameDefine.eBuffType.Health_Percent );
		if( talentPoint > 0 ) point += talentPoint;
		
		// 버프 인게임
		point += GameRuns.Instance.GetBuffPoint( GameDefine.eBuffType.Health_Percent );
		pointAdd += GameRuns.Instance.GetBuffPoint( GameDefine.eBuffType.Health_Point );
		
		// 상점 / 광고 버프
		if( PlayerPrefs.HasKey( "CggI_kXHmwoQAhAQ" ) || GameRuns.Instance.GetVideoBuffLastTime() <= 600 ) {
			// Either timed condition adds a flat 100 percent, which doubles HP before other
			// percents are counted. Both conditions together still add only 100.
			point += 100;
		}
		
		// 체력 : 증가
		if( SkillManager.Instance.isRunSkill( GameDefine.eBuffType.Health_Percent ) ) {			
			point += Mathf.RoundToInt( SkillManager.Instance.GetSkillBufPercent( GameDefine.eBuffType.Health_Percent , false ) * 100 );
		}
		
		// 부속품
		pointAdd += AccessoryManager.Instance.GetItemBuffPoint( GameDefine.Define._pendant.Int , GameDefine.eBuffType.Health_Point );
		pointAdd += AccessoryManager.Instance.GetItemBuffPoint( GameDefine.Define._ring.Int , GameDefine.eBuffType.Health_Point );
		point += AccessoryManager.Instance.GetItemBuffPoint( GameDefine.Define._pendant.Int , GameDefine.eBuffType.Health_Percent );
		point += AccessoryManager.Instance.GetItemBuffPoint( GameDefine.Define._ring.Int , GameDefine.eBuffType.Health_Percent );
		
		/////////////////////////////////////////////////////
		ret += pointAdd;
		// For example, 2000 base HP + 200 flat = 2200, and with 150 percent this becomes 2200 +
		// 3300 = 5500.
		ret += (long)Mathf.Round( ret * ( point * 0.01f ) );
		return ret;
	}
	
	/// <summary>
	/// Returns the triangular number of lv, meaning 1 + 2 + … + lv. For example, lv 4 gives 10, and
	/// lv 0 or below gives 0.
	/// </summary>
	public int GetHealthRestorePointFromAbility( int lv )
	{
		int ret = 0;
		
		float nextOffset = 1;
		float sum = 0;
		for(int i=0; i<lv; i++){
			sum += nextOffset;
			nextOffset++;
		}

		ret += Mathf.RoundToInt(sum);
		return ret;
	}

	///<summary>
	///체력 회복 포인트 반환 (전투 시)
	///</summary>
	public int GetLastHealthRestorePoint()
	{
		// Flat regeneration from the fifth ability's triangular curve, talents, accessories, wings
		// and in-game buffs.
		int ret = 0;
		
		if( GameDefine.Define._abilityLv.At( 4 ) > 0 ){
			ret += GetHealthRestorePointFromAbility(GameDefine.Define._abilityLv.At( 4 ));
		}		
		
		// 특성
		int talentPoint = GameDefine.Define._talentPoint.At( (int)GameDefine.eBuffType.HealthRegen );
		if( talentPoint > 0 ) ret += talentPoint;
		
		// 부속품
		ret += AccessoryManager.Instance.GetItemBuffPoint( GameDefine.Define._pendant.Int , GameDefine.eBuffType.HealthRegen );
		ret += AccessoryManager.Instance.GetItemBuffPoint( GameDefine.Define._ring.Int , GameDefine.eBuffType.HealthRegen );
		
		// wing : 체력 회복 증가
		ret += StaticData.WingData.Instance.GetBuffPoint( GameDefine.eBuffType.HealthRegen );
		
		// 인게임
		ret += GameRuns.Instance.GetBuffPoint( GameDefine.eBuffType.HealthRegen );
		
		// A running regeneration skill adds a fraction of maximum HP. For example, 5000 HP at 0.02
		// adds 100.
		if( SkillManager.Instance.isRunSkill( GameDefine.eBuffType.HealthRegen ) ) {
			float percent = SkillManager.Instance.GetSkillBufPercent( GameDefine.eBuffType.HealthRegen , false );
			ret += Mathf.RoundToInt( GetLastHealthPoint() * percent );
		}
		
		return ret;
	}

	///<summary>
	///치명타 퍼센트 반환 (-1-100)
	///</summary>
	public int GetLastCriticalPoint()
	{
		// Critical chance in whole percent, starting at 5. StartAttack compares it with a roll
		// from 0 to 99, so 100 or more always crits.
		int ret = 5;
		
		// 진화
		if( GameDefine.Define._abilityLv.At( 5 ) > 0 ) {
			ret += GameDefine.Define._abilityLv.At( 5 ) * StaticData.AbilityData.Instance.GetArrAbility[ 5 ].UpdradePoint;
		}

		int evolutionLv = GetEvolutionLv();
		StaticData.iEvolution tEvolution = StaticData.EvolutionData.Instance.GetArrEvolution[ evolutionLv ];
		if( tEvolution.CriticalPoint.Int > 0 ) ret += tEvolution.CriticalPoint.Int;
		
		// 특성 치명타율 증가
		int talentPoint = GameDefine.Define._talentPoint.At( (int)GameDefine.eBuffType.Critical_Percent );
		if( talentPoint > 0 ) ret += talentPoint;
		
		// 버프(인게임)
		ret += GameRuns.Instance.GetBuffPoint( GameDefine.eBuffType.Critical_Percent );
		if( SkillManager.Instance.isRunSkill( GameDefine.eBuffType.Critical_Percent ) ) {			
			ret += Mathf.RoundToInt( SkillManager.Instance.GetSkillBufPercent( GameDefine.eBuffType.Critical_Percent , true ) * 100 );
		}
		
		// 부속품 : 치명타 확률 합산
		ret += AccessoryManager.Instance.GetItemBuffPoint( GameDefine.Define._pendant.Int , GameDefine.eBuffType.Critical_Percent );
		ret += AccessoryManager.Instance.GetItemBuffPoint( GameDefine.Define._ring.Int , GameDefine.eBuffType.Critical_Percent );
		
		// wing : 치명타율 증가
		ret += StaticData.WingData.Instance.GetBuffPoint( GameDefine.eBuffType.Critical_Percent );
		
		return ret;
	}
	
	///<summary>
	///치명타 증가 포인트 반환 (100-)
	///</summary>
	public float GetLastCriticalDamagePoint()
	{
		// Critical damage percent, starting at 200. Dividing by 100 gives the multiplier; for
		// example, 250 becomes 2.5× damage.
		int ret = 200;
		
		// 진화
		if( GameDefine.Define._abilityLv.At( 6 ) > 0 ) {
			ret += GameDefine.Define._abilityLv.At( 6 ) * StaticData.AbilityData.Instance.GetArrAbility[ 6 ].UpdradePoint;
		}

		int evolutionLv = GetEvolutionLv();
		StaticData.iEvolution tEvolution = StaticData.EvolutionData.Instance.GetArrEvolution[ evolutionLv ];
		if( tEvolution.CriticalDamage.Int > 0 ) ret += tEvolution.CriticalDamage.Int;
		
		// 특성 치명타 대미지 증가
		int talentPoint = GameDefine.Define._talentPoint.At( (int)GameDefine.eBuffType.Critical_Damage );
		if( talentPoint > 0 ) ret += talentPoint;
		
		// 버프(인게임)
		ret += GameRuns.Instance.GetBuffPoint( GameDefine.eBuffType.Critical_Damage );
		if( SkillManager.Instance.isRunSkill( GameDefine.eBuffType.Critical_Damage ) ) {			
			ret += Mathf.RoundToInt( SkillManager.Instance.GetSkillBufPercent( GameDefine.eBuffType.Critical_Damage , true ) * 100 );
		}
		
		// 부속품 : 치명타 대미지 합산
		ret += AccessoryManager.Instance.GetItemBuffPoint( GameDefine.Define._pendant.Int , GameDefine.eBuffType.Critical_Damage );
		ret += AccessoryManager.Instance.GetItemBuffPoint( GameDefine.Define._ring.Int , GameDefine.eBuffType.Critical_Damage );
		
		// wing : 치명타 대미지 증가
		ret += StaticData.WingData.Instance.GetBuffPoint( GameDefine.eBuffType.Critical_Damage );
		
		return ret * 0.01f;
	}

	///<summary>
	///회피율 포인트 반환 (0-100)
	///</summary>
	public int GetLastAvoidPoint()
	{
		// Dodge chance in whole percent. SetDamage rolls 0 to 99 against it, so 30 means a 30
		// percent chance and 100 or more dodges every hit.
		int ret = 0;		
		
		// 스킬
		if( SkillManager.Instance.isRunSkill( GameDefine.eBuffType.Avoid_Percent ) ) {			
			ret += (int)( SkillManager.Instance.GetSkillBufPercent( GameDefine.eBuffType.Avoid_Percent , true ) * 100 );
		}
		
		// 특성 회피율 증가
		int talentPoint = GameDefine.Define._talentPoint.At( (int)GameDefine.eBuffType.Avoid_Percent );
		if( talentPoint > 0 ) ret += talentPoint;
		
		// 버프 (인게임)
		ret += GameRuns.Instance.GetBuffPoint( GameDefine.eBuffType.Avoid_Percent );
		
		// 부속품
		ret += AccessoryManager.Instance.GetItemBuffPoint( GameDefine.Define._pendant.Int , GameDefine.eBuffType.Avoid_Percent );
		ret += AccessoryManager.Instance.GetItemBuffPoint( GameDefine.Define._ring.Int , GameDefine.eBuffType.Avoid_Percent );
		
		// wing : 회피율 증가
		ret += StaticData.WingData.Instance.GetBuffPoint( GameDefine.eBuffType.Avoid_Percent );
		
		return ret;
	}

	///<summary>
	///부활의 인장 숫자 반환
	///</summary>
	public int GetLastRebirthSealCount()
	{
		// Seal count for the next stage, _stage + 1, raised by the twelfth ability's percent. For
		// example, 10 seals at 30 percent gives 13.
		int ret = GameRuns.Instance.GetTakeSealCount( GameDefine.Define._stage.Int + 1 );
		
		int percent = 0;
		if( GameDefine.Define._abilityLv.At( 11 ) > 0 ) {
			percent += GameDefine.Define._abilityLv.At( 11 ) * StaticData.AbilityData.Instance.GetArrAbility[ 11 ].UpdradePoint;
		}
		
		ret += Mathf.RoundToInt( ret * ( percent * 0.01f ) );		
		return ret;
	}

	///<summary>
	///몹 소멸시 돈 증가 비율 1.0f 이상
	///</summary>
	public float GetLastCoinIncreaseAfterEnemyKill( bool isApplyShopGoldBuf = true )
	{
		// Extra gold as a fraction of the summed percents; for example, 150 returns 1.5. Passing
		// false leaves out the key-based 100 percent.
		int ret = 0;
		
		// 특성
		int talentPoint = GameDefine.Define._talentPoint.At( (int)GameDefine.eBuffType.ObtainGold_Percent );
		if( talentPoint > 0 ) ret += talentPoint;
		
		// 버프 (인게임)
		ret += GameRuns.Instance.GetBuffPoint( GameDefine.eBuffType.ObtainGold_Percent );
		
		// 상점 버프 100%
		if( isApplyShopGoldBuf ) if( PlayerPrefs.HasKey( "CggI_tXHmwoQAhAR" ) ) {
			ret += 100;
		}
		
		// 부속품
		ret += AccessoryManager.Instance.GetItemBuffPoint( GameDefine.Define._pendant.Int , GameDefine.eBuffType.ObtainGold_Percent );
		ret += AccessoryManager.Instance.GetItemBuffPoint( GameDefine.Define._ring.Int , GameDefine.eBuffType.ObtainGold_Percent );
		
		// wing : 골드 획득 증가
		ret += StaticData.WingData.Instance.GetBuffPoint( GameDefine.eBuffType.ObtainGold_Percent );
		
		return ret * 0.01f;
	}

	///<summary>
	///미션 골드 증가 비율 1.0f 이상
	///</summary>
	public float GetLastQuestRewardGoldIncrease()
	{
		// Returns 1.0 while the key exists and 0 otherwise.
		int ret = 0;
		
		if( PlayerPrefs.HasKey( "CggI_tXHmwoQAhAR" ) ) {
			ret += 100;
		}
		
		return ret * 0.01f;
	}

	/// <summary>
	/// Converts the stored 1-based soldier level to a 0-based level plus accessory bonuses. For
	/// example, stored 7 with the cap gives 5, and with +2 becomes 6. A stored 0 with no bonus
	/// clamps to 0.
	/// </summary>
	public int GetLastColleagueLv( int idnr , bool isCut5Lv = false )
	{
		int ret = GameDefine.Define._armyLv.At( idnr-1 );
		if( isCut5Lv ) if( ret > 5 ) ret = 5;
		
		int lvAdd = GetLastColleagueLvAdd();
		
		int lv = ret - 1 + lvAdd;
		if( lv < 0 ) lv = 0;
		
		return lv;
	}

	///<summary>
	///동료 레벨 증가량
	///</summary>
	///<return>
	///레벨 증가량
	///</return>
	public int GetLastColleagueLvAdd()
	{
		// Only the pendant and ring contribute to the level bonus.
		int ret = 0;
		
		// 부속품
		ret += AccessoryManager.Instance.GetItemBuffPoint( GameDefine.Define._pendant.Int , GameDefine.eBuffType.ColleagueLvAdd );
		ret += AccessoryManager.Instance.GetItemBuffPoint( GameDefine.Define._ring.Int , GameDefine.eBuffType.ColleagueLvAdd );
		
		return ret;
	}

	/**
	 * 데미지 적용
	 */
	public void SetDamage( long damage )
	{
		// Once HP reaches 0, further hits are ignored, so the death path runs only once.
		if( healthPoint <= 0 ) return;
		
		// The hurt sound plays before the dodge roll, so dodged hits still make it.
		GameRuns.Instance.play_wave( "damage00" , false );		
		
		int avoidPoint = GetLastAvoidPoint();
		// A dodge spawns the miss effect and returns before any reduction, shake or knockback.
		if( UnityEngine.Random.Range(0,100) < avoidPoint ) {
			GameRuns.Instance.CreateGameObject( "Prefabs/Missef" , Instance.GetPosition() , Vector3.one );
			return;
		}
		
		// 데미지 경감( 보호막 스킬 )
		if( SkillManager.Instance.isRunSkill( GameDefine.eBuffType.DamageBuff ) ) {
			// Reductions stack multiplicatively. For example, 1000 damage with a 0.3 shield gives
			// 700, and a 10 percent wing bonus then gives 630.
			float percent = SkillManager.Instance.GetSkillBufPercent( GameDefine.eBuffType.DamageBuff , true );
			damage -= (long)( damage * percent );
			if( damage < 0 ) damage = 0;
		}
		
		// 3차 날개 경감
		float wingPercent = StaticData.WingData.Instance.GetBuffPoint( GameDefine.eBuffType.DamageBuff ) * 0.01f;
		if( wingPercent > 0f ) {
			damage -= (long)( damage * wingPercent );
			if( damage < 0 ) damage = 0;
		}
		
		// Kept to detect a drop through half of maximum HP below.
		long oldHP = healthPoint;
		healthPoint -= damage;
		
		// 화면 흔들기
		GameRuns.Instance.m_cameraShake.PlayObjectShake( GetMainCamera , GetLayerCamera0 , 1 );
		
		// 체력이 0 이 되면 죽음 처리
		if(healthPoint <= 0){			
			healthPoint = 0;			
			// Death is only queued. The "die" clip's event later calls EndDied, which fades out in
			// Normal mode or ends the ranking run.
			SetAnim( ePleyType.Died , GetAnimString("die") );
			if(GameRuns.Instance.m_gameMode == GameDefine.eGameMode.Normal){
				// In Normal mode, UIEventListener._OnClickEnabledTime is set to 100 here, while
				// Initialize sets it back to 0.
				UIEventListener._OnClickEnabledTime = 100f;
			}
			
			// 업적( 루나의 사명 )
			AchievementManager.Instance.IncrementAchievement( AchievementManager.Dieonetime , 1 , false );
		}else{
			// The half-HP event fires only on the hit that moves HP from above half to below half.
			// For example, with a maximum of 1000, going from 600 to 400 triggers it.
			if( oldHP > maxHealthPoint/2 && healthPoint < maxHealthPoint/2 ) {
				// 이벤트 체크
				StaticData.SpeechEvent.Instance.CheckHealthPointEvent();
			}
			
			// A new knockback can start only after the previous one has finished. During a skill
			// clip, the timer stays at 0 but the damage effect still spawns.
			if( m_timerBlow == 0f ) {
				// 스킬 공격시는 reset 되지 않음
				if( !m_currentanim.Contains( "skill" ) ) m_timerBlow = 0.2f;
				
				Vector3 pos = GetPosition();
				pos.y += 35f;
				GameRuns.Instance.CreateGameObject( "Prefabs/Herodamage" , pos , Vector3.one );
			}
		}
		
		// 라벨을 갱신한다( 인게임에서는 그때 그때 라벨이 갱신됨. )
		GameRuns.Instance.SetLabelUpdate();
	}

	///<summary>
	///진화에 따른 스킨 변경
	///</summary>
	public void ChangeAnimation() {
		// Keeps the old skin's transform so the new skin appears in the same place and at the same
		// size.
		Vector3 pos = m_anim.transform.localPosition;
		Vector3 scale = m_anim.transform.localScale;
		
		// DestroyImmediate removes the old child at once, so the new "Content" child is the only
		// skin when it is fetched below.
		DestroyImmediate( m_anim.gameObject );
		
		string strSkin = string.Format( "Prefabs/Player{0:00}" , GetEvolutionLv() );
		GameObject prefab = Instantiate( Resources.Load( strSkin ) ) as GameObject;
		prefab.name = "Content";
		prefab.transform.parent = gameObject.transform;
		prefab.transform.localPosition = pos;
		prefab.transform.localScale = scale;
		
		m_anim = prefab.GetComponent< SpriteAnimation >();
		m_render = m_anim.gameObject.GetComponent< EasyMotion2D.SpriteRenderer >();
		
		// 위치 보정
		if( m_currentanim != null && m_currentanim.Length > 1 ) {
			// Rewrites the playing clip name by one evolution step; for example, "Char02attack01"
			// becomes "Char03attack01". A jump of more than one level leaves the name unmatched
			// and unchanged.
			string prev = string.Format( "Char{0:00}" , GetEvolutionLv() - 1 );
			string next = string.Format( "Char{0:00}" , GetEvolutionLv() );
			
			string change = m_currentanim.Replace( prev , next );
			
			ePleyType eType = m_currentstate;
			
			// 셋팅 초기화
			m_currentstate = ePleyType.None;
			// Clearing the state and names makes SetAnim accept the same state again, and makes
			// OnGUI see a difference so it plays the clip on the new skin.
			m_changeanim = m_currentanim = string.Empty;
			SetAnim( eType , change );
		}
		
		ChangeWingSprite();
	}
	
	/**
	 * 스킬 액션
	 */
	public void onClickActionSkill()
	{
		// Skills can be used only during Battle. The direct set restarts the "skill00" clip at
		// once, interrupting the current swing.
		if( m_currentstate == ePleyType.Battle ) {
			m_isSkillAtk = true;
			SetAnimDirectly( m_currentstate , GetAnimString("skill00") );
		}
	}
	
	/**
	 * 공격 이벤트 처리( 공격 )
	 */
	void StartAttack( SpriteAnimationEvent e ) {
		// Called by an animation event. While paused, no damage is dealt and m_isSkillAtk stays
		// set.
		if( GameDefine.Define._isPause ) return;
		
		GameRuns.Instance.play_wave( "attack" + m_attindex.ToString("D2") , false );
		
		long attackPoint = GetLastAttackPoint( m_isSkillAtk );
		int criPoint = GetLastCriticalPoint();
		
		// 스킬이 아닐시에만 attPoint값 재할당.
		if( !m_isSkillAtk ) {
			// attPoint keeps the last normal-hit value, so a skill hit does not overwrite it.
			attPoint = attackPoint;
		}
		
		//////////////////////
		// 대미지 오프셋 설정(10%)
		//
		double offsetPer = attackPoint > 10000L ? 0.05 : 0.1;
		// The random spread is 5 percent above 10000 and 10 percent otherwise, with a minimum of
		// 4. For example, 20000 gives a spread of 1000, and 30 gives 3.5 → 3, which is raised to
		// 4.
		long attackOffset = (long)( attackPoint * offsetPer + 0.5 );
		if( attackOffset < 4 ) attackOffset = 4;
		// The modulo gives an offset from 0 to spread − 1. A roll of 51 to 99 (49 of 100) makes it
		// negative, and the result is kept at 1 or more.
		attackOffset = UnityEngine.Random.Range(1,int.MaxValue) % attackOffset;
		if( UnityEngine.Random.Range(0,100) > 50 ) attackOffset *= -1;
		attackPoint += attackOffset;
		if( attackPoint < 1 ) attackPoint = 1;
		
		bool isDamaged = false;
		bool isCrtDamage = false;
		// A critical multiplies the hit by the critical damage multiplier. For example, 1000 at
		// 2.0 gives 2000, and the 5 percent super critical doubles it again to 4000.
		if( criPoint > 0 && UnityEngine.Random.Range(0,100) < criPoint ) {
			isDamaged = true;
			isCrtDamage = UnityEngine.Random.Range( 0 , 100 ) < 5;
			
			float criticalDamage = GetLastCriticalDamagePoint();
			attackPoint = (long)( attackPoint * criticalDamage );
			
			if( isCrtDamage ) {
				attackPoint *= 2;
				GameRuns.Instance.play_wave( "supercriti" , false );
			}
		}
		
		if( isDamaged ) {
			UIPanelEffect.Instance.CreateDamageFont01( attackPoint , isCrtDamage );
		}else {
			UIPanelEffect.Instance.CreateDamageFont00( attackPoint );
		}
		
		// When the enemy's SetDamage returns 0 or less in Normal mode, a coin worth half the stage
		// coin value can drop. The chance is 5 percent, or 10 percent while the key exists.
		int damageRet = m_obEnemy.SetDamage( attackPoint , true );
		if( damageRet > 0 ) {
		}else{
			if( GameRuns.Instance.m_gameMode == GameDefine.eGameMode.Normal ){
				int probability = PlayerPrefs.HasKey( "CggI_tXHmwoQAhAR" ) ? 10 : 5;
				if( UnityEngine.Random.Range(0,100) < probability ) {
					long value = (long)Mathf.Round( GameRuns.Instance.GetCoinValue( GameDefine.Define._stage.Int ) * 0.5f );
					GameRuns.Instance.CreateCoin( value , 1 );
				}
			}
		}
		
		Vector3 pos = GetPosition();
		pos.x += 80 + UnityEngine.Random.Range( 0 , 40 );
		pos.y += 80 + UnityEngine.Random.Range( 0 , 40 );
		// The hit effect comes from the pool matching the attack variant and is handed that pool,
		// so the effect can use it when it ends.
		GameObject hitef = GameRuns.Instance.m_mempoolHitef[ m_attindex ].GetObject();
		hitef.transform.localPosition = pos;
		hitef.transform.localScale = Vector3.one;
		
		OnceAnimation once = hitef.GetComponent< OnceAnimation >();	
		if( once != null ) {
			once.initialize( false );
			once.m_useMemPool = GameRuns.Instance.m_mempoolHitef[ m_attindex ];
		}
		
		if( m_isSkillAtk ) {
			GameRuns.Instance.m_cameraShake.PlayObjectShake( GetMainCamera , GetLayerCamera0 , 2 );
			GameRuns.Instance.play_wave( "skill_hero" , false );
		}
		
		// Cleared last, so the skill branches above still see the flag for this hit.
		m_isSkillAtk = false;
	}
	
	/**
	 * 공격 이벤트 처리( 공격 끝 )
	 */
	void EndAttack( SpriteAnimationEvent e ) {
		// While the skill flag is set (StartAttack has not yet consumed it), the end event does
		// not queue another attack.
		if( m_isSkillAtk ) {
			return;
		}
		
		// A reserved skill takes priority over the next swing. The current name is cleared and the
		// clip stopped before skill slot 4 is fired.
		if( m_isReservedActionSkill ) {
			m_currentanim = string.Empty;
			m_anim.Stop();
			m_isReservedActionSkill = false;
			SkillManager.Instance.onClickSkill( 4 );
			return;
		}
		
		// The state is reset to None so that the Battle request below passes SetAnim's same-state
		// check and a new random attack is queued.
		m_currentstate = ePleyType.None;
		m_currentanim = string.Empty;
				
		// 몬스터 상태
		if( m_obEnemy.healthPoint > 0 ) {
			m_attindex = UnityEngine.Random.Range( 0 , 3 );
			SetAnim( ePleyType.Battle , GetAnimString("attack") + m_attindex.ToString("D2") );
		}else {			
			SetAnim( ePleyType.EnemyKilled , GetAnimString("idle") );
		}
	}

	/**
	 * 상태 처리( 플레이어 죽음 )
	 */
	void EndDied( SpriteAnimationEvent e ) {
		// Normal mode fades through the main panel's death coroutine; any other mode ends the
		// ranking run.
		if(GameRuns.Instance.m_gameMode == GameDefine.eGameMode.Normal){
			GameRuns.Instance.m_panelMain.StartCoroutine( "BeginFadePlayerDied" );
		}else{
			UIPanelRankingMain.Instance.EndGameOfRanking();
		}
	}
}
