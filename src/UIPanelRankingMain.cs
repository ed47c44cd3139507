/*
 * Runs the timed ranking battle screen. Show starts the battle music and resets the player. It
 * then spawns the ranking enemies and a two-tile scrolling background, fills the top-five and
 * nearby-rank labels, and starts a once-a-second countdown. PositioningEnemy places each new enemy
 * and makes the closest live one the current target for GameRuns and the player, while obtainPoint
 * and totalKillCount collect the run's result. When the countdown runs out, or the exit button is
 * pressed, the UIPanelRankingResult panel opens. OnEnable and OnDisable bracket a session: they
 * switch the game mode and hide, then restore, the foreground notices, and OnDisable also destroys
 * the spawned enemies and tiles and adds the run's points to the static own-rank entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPanelRankingMain : UIPanelBasic {

	/// <summary>
	/// Set in Awake; Instance returns it, and UIPanelRankingResult reads the run's points and kill
	/// count through it.
	/// </summary>
	private static UIPanelRankingMain m_instance;

	[SerializeField]
	private GameObject m_btnExit;
	[SerializeField]
	private UILabel m_strCurrentRank;

	/// <summary>
	/// Five slots; Show fills slot i from _arrRankTop5[i] and blanks any slot past the end of the
	/// list.
	/// </summary>
	[SerializeField]
	private UILabel[] m_strTop5Name;
	[SerializeField]
	private UILabel[] m_strTop5Point;
	/// <summary>
	/// Three rows for the entries just ahead of, at and behind the player's rank; Show hides all
	/// three and UpdateScreen re-enables them from slot 0, one per entry shown.
	/// </summary>
	[SerializeField]
	private UILabel[] m_strNear3Name;
	[SerializeField]
	private UILabel[] m_strNear3Point;
	/// <summary>
	/// Paired by index with m_strBonusLv and with the point thresholds in Show and UpdateBonusSeal;
	/// Show reads a threshold for every marker, so there can be at most nine.
	/// </summary>
	[SerializeField]
	private GameObject[] m_obBonusLv;
	[SerializeField]
	private UILabel[] m_strBonusLv;

	public UISkillButton[] m_obSkill;
	public UIShopBuff m_obShopBuff;

	[SerializeField]
	private UISlider m_sliderEnemyHP;
	[SerializeField]
	private UILabel m_strEnemyHP;
	[SerializeField]
	private UILabel m_strEnemyName;
	[SerializeField]
	private UILabel m_strEnemyLv;

	[SerializeField]
	private UISlider m_sliderPlayerHP;
	[SerializeField]
	private UILabel m_strPlayerHP;
	[SerializeField]
	private UILabel m_strPlayerName;

	[SerializeField]
	private Animation m_animEnemyHP;

	[SerializeField]
	private UILabel m_strSealCount;
	[SerializeField]
	private UILabel m_strCurrPoint;
	[SerializeField]
	private UILabel m_strTotalPoint;

	// 남은시간 출력
	[SerializeField]
	private UILabel m_strRemainTime;

	/// <summary>
	/// Two background tiles that UpdateBackgroundArea leapfrogs; created in CreateLandscape and
	/// destroyed in OnDisable.
	/// </summary>
	private GameObject[] m_obLandscape = new GameObject[2];
	/// <summary>
	/// One instance per prefab Rm00 to Rm05; slots 0 to 4 are picked at random and slot 5 is the
	/// boss. An inactive slot is free for PositioningEnemy to reuse.
	/// </summary>
	private GEnemy[] m_obEnemys = new GEnemy[6];

	/// <summary>
	/// Width of one background tile; CreateLandscape places the tiles 757 - (-577) = 1334 apart, so
	/// they sit edge to edge.
	/// </summary>
	private const float WX = 1334;
	private const int MW = 250;
	/// <summary>
	/// Seconds held back from the shown countdown: the battle ends when the timer reaches
	/// HackDefenseTime - 1, not 0 (see InvokeRemainTime).
	/// </summary>
	private const float HackDefenseTime = 10f;
	
	private AntiHackInt m_totalKillCount;
	private AntiHackInt m_obtainPoint;
	/// <summary>
	/// Count of enemies placed so far, seeded from Show's killCount; every tenth placement is the
	/// boss, and SetEnemyName shows this count less one as the level.
	/// </summary>
	private int m_totalPositioning = 0;
	private float m_timerRemainBattle = 0;

	// 사운드 관련
	private AudioClip m_bgm;

	// 공지
	bool m_isNoticQuest;
	bool m_isNoticEvolution;
	bool m_isNoticRebirth;
	bool m_isNoticColleague;
	bool m_isNoticShopItem;

	/// <summary>
	/// UpdateScreen divides it by 10000 and appends the quotient as a percent only when it is at
	/// least 10000; for example, 250000 adds "(25%)" and smaller values add nothing.
	/// </summary>
	public static int _RankForPercent;
	public static List<GameDefine.iRank> _arrRankTop5 = new List<GameDefine.iRank>();
	/// <summary>
	/// Element 0 is the player's own row. OnDisable adds the finished run's points to it, and the
	/// bonus markers, the total label and the result panel read it; an empty list counts as zero
	/// points, or "-" for the rank.
	/// </summary>
	public static List<GameDefine.iRank> _arrRankMe = new List<GameDefine.iRank>();
	/// <summary>
	/// Element 0 of this list and of _arrRankBack is the entry just ahead of or behind the player,
	/// and UpdateScreen shows it unless it already appears in the top five.
	/// </summary>
	public static List<GameDefine.iRank> _arrRankFront = new List<GameDefine.iRank>();
	public static List<GameDefine.iRank> _arrRankBack = new List<GameDefine.iRank>();

	public static UIPanelRankingMain Instance {
		get { return m_instance; }
	}
	public int totalKillCount {
		get { return m_totalKillCount.Int; }
		set { m_totalKillCount.Int = value; }
	}
	public int obtainPoint {
		get { return m_obtainPoint.Int; }
		// Every change to the points refreshes the bonus markers, so they track stored plus
		// current points as the run goes on.
		set {
			m_obtainPoint.Int = value;
			UpdateBonusSeal();
		}
	}
	public int totalPositioning { get { return m_totalPositioning; } }

	private void Awake() {
		m_instance = this;
		GameDefine.Define.Instance.AddClickEventListener( m_btnExit, onClickExit );
		// Created here because OnEnable writes to them, and Unity runs Awake before OnEnable on
		// the same object.
		m_totalKillCount = new AntiHackInt(0);
		m_obtainPoint = new AntiHackInt(0);
	}
	
	private void Start() {
	}
	
	/// <summary>
	/// Runs before Show. It zeroes the run's counters and sets ranking mode, then records each
	/// foreground notice's visibility before hiding it, so OnDisable can put back exactly what was
	/// showing.
	/// </summary>
	private void OnEnable() {
		m_totalKillCount.Int = 0;
		m_obtainPoint.Int = 0;

		GameRuns.Instance.m_gameMode = GameDefine.eGameMode.Ranking;

		// 공지 OFF
		m_isNoticQuest = UIPanelForeground.Instance.obNoticQuest.activeSelf;
		m_isNoticEvolution = UIPanelForeground.Instance.obNoticEvolution.activeSelf;
		m_isNoticRebirth = UIPanelForeground.Instance.obNoticRebirth.activeSelf;
		m_isNoticColleague = UIPanelForeground.Instance.obNoticColleague.activeSelf;
		m_isNoticShopItem = UIPanelForeground.Instance.obNoticShopItem.activeSelf;
		UIPanelForeground.Instance.obNoticQuest.SetActive( false );
		UIPanelForeground.Instance.obNoticEvolution.SetActive( false );
		UIPanelForeground.Instance.obNoticRebirth.SetActive( false );
		UIPanelForeground.Instance.obNoticColleague.SetActive( false );
		UIPanelForeground.Instance.obNoticShopItem.SetActive( false );

	}
	
	private void OnDisable() {
		CancelInvoke("InvokeRemainTime");

		GameRuns.Instance.m_gameMode = GameDefine.eGameMode.Normal;

		// 몬스터 처리
		for(int i = 0; i < 6; ++i) {
			if(m_obEnemys[i] != null) {
				DestroyObject(m_obEnemys[i].gameObject);
				m_obEnemys[i] = null;
			}
		}

		// 배경 처리
		DestroyObject(m_obLandscape[0]);
		m_obLandscape[0] = null;
		DestroyObject(m_obLandscape[1]);
		m_obLandscape[1] = null;

		// 공지
		UIPanelForeground.Instance.obNoticQuest.SetActive( m_isNoticQuest );
        UIPanelForeground.Instance.obNoticEvolution.SetActive( m_isNoticEvolution );
		UIPanelForeground.Instance.obNoticRebirth.SetActive( m_isNoticRebirth );
		UIPanelForeground.Instance.obNoticColleague.SetActive( m_isNoticColleague );
		UIPanelForeground.Instance.obNoticShopItem.SetActive( m_isNoticShopItem );

		// 사운드 관련
		AudioManager.Instance.StopBGA();
		GameRuns.Instance.LoadBGM();

		// Folds this run's points into the stored total; for example, 180 stored plus 25 earned
		// leaves 205 for the next Show.
		if(_arrRankMe.Count > 0) {
			GameDefine.iRank rb = _arrRankMe[0];
			rb.Point += GetCurrPoint();
			_arrRankMe[0] = rb;
		}
	}
	
	/// <summary>
	/// Called by the result panel on final exit: it stops the countdown and sets isDisable on every
	/// spawned enemy but leaves them in place, and OnDisable destroys them later.
	/// </summary>
	public void didEndRankingBattle() {
		CancelInvoke("InvokeRemainTime");

		// 몬스터 처리
		for(int i = 0; i < 6; ++i) {
			if(m_obEnemys[i] != null) {
				m_obEnemys[i].isDisable = true;
			}
		}
	}

	/// <summary>
	/// True while any spawned, active enemy is flagged dead.
	/// </summary>
	public bool isDestoringEnemy() {
		for(int i = 0; i < 6; ++i) {
			if(m_obEnemys[i] != null && m_obEnemys[i].gameObject.activeSelf && m_obEnemys[i].isDead) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// 필요한 라벨 업데이트 해준다 ㅋㅋ
	/// </summary>
	public void SetLabelUpdate() {
		// 소환석
		m_strSealCount.text = string.Format("x {0}", GameDefine.Define._sealCount.Int);

		// 플레이어 HP
		GPlayer _player = GPlayer.Instance;
		// Without a player, only the seal count is refreshed.
		if(_player == null) return;
		long maxPlayerHP = _player.GetLastHealthPoint();
		long playerHP = _player.healthPoint;

		m_sliderPlayerHP.value = (float)playerHP / (float)maxPlayerHP;
		m_strPlayerHP.text = string.Format("{0}/{1}", playerHP, maxPlayerHP);
		// Ability level 0 shows the "Title" text; any other level n shows "PlayerName" with n + 1.
		m_strPlayerName.text = GameDefine.Define._abilityLv.At(0) == 0 ? Localization.Get("Title") : Localization.Get("PlayerName", GameDefine.Define._abilityLv.At(0) + 1);

		// 현재 획득 포인트
		int currPoint = GetCurrPoint();
		m_strCurrPoint.text = Localization.Get("RankingPoint", currPoint);
		// The total label shows only the stored total; the current run is added to it in
		// OnDisable.
		if(_arrRankMe.Count > 0) {
			m_strTotalPoint.text = _arrRankMe[0].Point.ToString();
		}
	}
	
	public void SetEnemyHPSlider( GEnemy eb ) {
		// Divided in double before narrowing, so 750 of 1000 HP gives 0.75.
		m_sliderEnemyHP.value = (float)((double)eb.healthPoint / (double)eb.maxHealthPoint);
		m_strEnemyHP.text = eb.healthPoint.ToString() + "/" + eb.maxHealthPoint.ToString();
	}
	
	public void SetEnemyName( string strName ) {
		// After the boss placement at count 10, this reads Lv9.
		m_strEnemyLv.text = "Lv" + (totalPositioning - 1);
		m_strEnemyName.text = strName;
	}
	
	private void AppearEnemyHPEnemy() {
		m_animEnemyHP.Stop();
		m_animEnemyHP.Play();
	}
	
	/// <summary>
	/// 상단 패널 표시
	/// </summary>
	/// <param name="killCount">몬스터 수</param>
	public void Show(int killCount) {
		// The battle track is loaded once and kept for later runs. It loops, and plays at volume 0
		// when music is disabled.
		if(m_bgm == null) {
			m_bgm = Resources.Load("Sound/battle03") as AudioClip;
		}
		AudioManager.Instance.StopBGA();
		AudioManager.Instance.PlayAudioClip(m_bgm, true, false, GameDefine.Define._enablemusic ? 1.0f : 0.0f, 0);
		// Must be set before CreateEnemy, because each placement increments it and decides boss
		// turns; for example, killCount 8 makes the first enemy 9 and the second 10, a boss.
		m_totalPositioning = killCount;

		// 플레이어 초기화
		GPlayer _player = GPlayer.Instance;
		_player.InitializePosition();
		CreateEnemy();
		_player.ChangeAnimation();
		_player.Initialize();
		// Refreshes the maximum and clamps current HP to it, so a lowered maximum cannot leave HP
		// above the bar.
		_player.maxHealthPoint = _player.GetLastHealthPoint();

		if(_player.healthPoint > _player.maxHealthPoint) {
			_player.healthPoint = _player.maxHealthPoint;
		}
		foreach(GColleague o in GameRuns.Instance.GetColleague) {
			o.initPosition();
		}

		// 배경 생성
		CreateLandscape();

		// 스킬 초기화 
		SkillManager.Instance.initialize();

		// 보너스 소환서 수 갱신
		int[] bonusNum = { 20, 50, 100, 200, 500, 1000, 2000, 5000, 10000 };
		// Visibility set here from _PointBonusLv is overwritten from the points by UpdateBonusSeal
		// at the end of Show; each label shows its matching threshold.
		for(int i = 0; i < m_obBonusLv.Length; ++i) {
			m_obBonusLv[i].SetActive(i < GameDefine.Define._PointBonusLv);
			m_strBonusLv[i].text = Localization.Get("CurPoint", bonusNum[i]);
		}

		// Ranking Info
		string strRanking = GetMyRankText();
		m_strCurrentRank.text = Localization.Get("CurRanking", strRanking);
		for(int i = 0; i < 5; ++i) {
			if(i < _arrRankTop5.Count) {
				m_strTop5Name[i].text = string.Format("{0}.{1}", _arrRankTop5[i].Rank, _arrRankTop5[i].UserName);
				m_strTop5Point[i].text = Localization.Get("CurPoint", _arrRankTop5[i].Point);
			}
			else {
				m_strTop5Name[i].text = string.Empty;
				m_strTop5Point[i].text = string.Empty;
			}
		}
		for(int i = 0; i < 3; ++i) {
			m_strNear3Name[i].gameObject.SetActive(false);
			m_strNear3Point[i].gameObject.SetActive(false);
		}

		// With 70 on the timer, the first tick shows 01:00 (see InvokeRemainTime).
		m_timerRemainBattle = 70f;
		// The first tick runs at once, then every second until cancelled in didEndRankingBattle or
		// OnDisable.
		InvokeRepeating("InvokeRemainTime", 0, 1.0f);

		UpdateScreen ();
		UpdateBonusSeal ();
		SetLabelUpdate();
	}
	
	/// <summary>
	/// 배경 생성
	/// </summary>
	private void CreateLandscape() {
		// Removes the normal-mode background so only the two ranking tiles show.
		if(GameRuns.Instance.obLandscape != null) {
			DestroyImmediate(GameRuns.Instance.obLandscape);
			GameRuns.Instance.obLandscape = null;
		}
		m_obLandscape[0] = GameRuns.Instance.CreateGameObject("Prefabs/LandscapeRanking", new Vector3(-577,7,0), new Vector3(1.32f,1.32f,1));
        m_obLandscape[1] = GameRuns.Instance.CreateGameObject("Prefabs/LandscapeRanking", new Vector3(757, 7, 0), new Vector3(1.32f,1.32f,1));
	}
	
	private void CreateEnemy() {
		// Hides and detaches the normal-mode enemy before the six ranking enemies are built.
		if(GameRuns.Instance.GetEnemy != null) {
			GameRuns.Instance.GetEnemy.gameObject.SetActive(false);
			GameRuns.Instance.GetEnemy = null;
		}

		Transform tf = GameObject.Find( "EnemyObjects" ).transform;
		for(int i = 0; i < 6; ++i) {
			// Builds Rm00 through Rm05 from Resources under the "EnemyObjects" object and leaves
			// each one inactive until PositioningEnemy activates it.
			GameObject clone = Instantiate(Resources.Load("Prefabs/Rm" + i.ToString("D2"))) as GameObject;
			clone.transform.parent = tf;
			m_obEnemys[i] = clone.GetComponent<GEnemy>();
			m_obEnemys[i].isRankingMob = true;
			clone.SetActive(false);
		}

		// 최초의 몬스터 두마리 배치
		PositioningEnemy(500);
		PositioningEnemy(750);
	}

	/// <summary>
	/// Activates a free enemy xposition units ahead of the player, then retargets. The live enemy
	/// with the smallest signed x offset from the player becomes GameRuns' current enemy, and every
	/// other enemy gets isDisable set.
	/// </summary>
	public void PositioningEnemy(int xposition) {
		m_totalPositioning++;

		while(true) {
			// Integer Random.Range excludes its upper bound, so regular picks are slots 0 to 4;
			// the loop repeats until it draws an inactive slot.
			int no = Random.Range(0, 5);

			// 10의 배수가 될 때는 보스가 나온다
			if(m_totalPositioning > 0 && (m_totalPositioning % 10) == 0) {
				no = 5;
			}

			if(m_obEnemys[no].gameObject.activeSelf == false) {
				m_obEnemys[no].gameObject.SetActive(true);
				Vector3 pos = m_obEnemys[no].transform.localPosition;
				pos.x = GPlayer.Instance.GetPosition().x + xposition;
				m_obEnemys[no].transform.localPosition = pos;
				break;
			}
		}

		// 플레이어로부터 제일 가까운 몬스터를 선택해준다.
		int positioning = 0;
		// Starts above any expected offset; if no enemy is active and alive, slot 0 stays
		// selected.
		int nearestDist = 10000;
		for(int i = 0; i < 6; ++i) {
			if(m_obEnemys[i].gameObject.activeSelf == true && m_obEnemys[i].healthPoint > 0) { // spawn and alive!!
				int dist = (int)(m_obEnemys[i].transform.localPosition.x - GPlayer.Instance.GetPosition().x);
				if(dist < nearestDist) {
					nearestDist = dist;
					positioning = i;
				}
			}
		}
		GameRuns.Instance.GetEnemy = m_obEnemys[positioning];
		GameRuns.Instance.GetEnemyRect = m_obEnemys[positioning].GetRect();

		for(int i = 0; i < 6; ++i) {
			m_obEnemys[i].isDisable = (positioning == i) ? false : true;
		}
		GPlayer.Instance.obEnemy = GEnemy.Instance;
		GEnemy.Instance.SetLabelInfo();
	}

	/// <summary>
	/// 누적 포인트에 따른 보너스 단계 표시
	/// </summary>
	public void UpdateBonusSeal() {
		int point = 0;
		if(_arrRankMe.Count > 0) {
			point = _arrRankMe[0].Point;
		}
		// For example, 180 stored plus 25 this run gives 205, which lights the first four markers
		// (20, 50, 100 and 200).
		int totalPoint = GetCurrPoint() + point;

		int[] bonusNum = { 20, 50, 100, 200, 500, 1000, 2000, 5000, 10000 };
		for(int i = 0; i < m_obBonusLv.Length; ++i) {
			// Markers beyond the ninth threshold keep their current state.
			if(i < bonusNum.Length) {
				m_obBonusLv[i].SetActive(totalPoint >= bonusNum[i]);
			}
		}
	}

	/// <summary>
	/// 내 순위 정보 및 상하위 3위 표시..
	/// </summary>
	private void UpdateScreen() {
		int index = 0;
		// Nearby rows appear only when the player has an own row outside the top five. The front,
		// own and back entries are each skipped if they repeat a top-five row, and the own row
		// also needs more than 0 points, so the rows shown pack from slot 0.
		if(_arrRankMe.Count > 0 && !isExistInRank5(_arrRankMe[0])) {
			if(_arrRankFront.Count > 0 && !isExistInRank5(_arrRankFront[0])) {
				UpdateScreenInfo(index++, _arrRankFront[0], false);
			}
			if(_arrRankMe[0].Point > 0) {
				UpdateScreenInfo(index++, _arrRankMe[0], true);
			}
			if(_arrRankBack.Count > 0 && !isExistInRank5(_arrRankBack[0])) {
				UpdateScreenInfo(index++, _arrRankBack[0], false);
			}
		}

		// 랭킹 정보 출력
		m_strCurrentRank.text = Localization.Get("CurRanking", GetMyRankText());
		if(_RankForPercent >= 10000) {
			int percentRank = _RankForPercent / 10000;
			m_strCurrentRank.text += string.Format("({0}%)", percentRank);
		}
	}

	private void UpdateScreenInfo(int index, GameDefine.iRank rb, bool isGreen) {
		// The player's own row is green and the neighbours are white.
		m_strNear3Name[index].color = isGreen ? Color.green : Color.white;
		m_strNear3Point[index].color = isGreen ? Color.green : Color.white;
		m_strNear3Name[index].gameObject.SetActive(true);
		m_strNear3Point[index].gameObject.SetActive(true);
		m_strNear3Name[index].text = string.Format("{0}.{1}", rb.Rank, rb.UserName);
		m_strNear3Point[index].text = Localization.Get("CurPoint", rb.Point);
	}

	private void Update() {
		// Label and background updates stop while paused and once the countdown has reached 0.
		if(GameDefine.Define._isPause || m_timerRemainBattle <= 0) return;

		// 라벨 정보 갱신 처리
		if(UIPanelMain._isNeedLabelUpdate) {
			// The flag is cleared first, so one request gives one refresh.
			UIPanelMain._isNeedLabelUpdate = false;
			SetLabelUpdate();
		}

		// 배경 갱신
		UpdateBackgroundArea();
	}
	
	private void AutoRestoreHealthPoint() {
		GPlayer _player = GPlayer.Instance;
		if(_player != null) {
			_player.maxHealthPoint = _player.GetLastHealthPoint();
			long maxPoint = _player.maxHealthPoint;
			// Nothing happens when the player is dead or already full. Otherwise one regen step is
			// added and clamped, so 950 + 80 with a maximum of 1000 gives 1000.
			if(_player.healthPoint <= 0 || maxPoint == _player.healthPoint) return;
			_player.healthPoint += _player.GetLastHealthRestorePoint();
			if(_player.healthPoint >= maxPoint) _player.healthPoint = maxPoint;
			m_sliderPlayerHP.value = (float)_player.healthPoint / (float)maxPoint;
			m_strPlayerHP.text = string.Format("{0}/{1}", _player.healthPoint, maxPoint);
		}
	}
	
	/// <summary>
	/// 남은 대전시간 라벨 갱신
	/// </summary>
	private void InvokeRemainTime() {
		// While paused, neither regen nor the countdown advances.
		if(GameDefine.Define._isPause) return;

		// Player HP 회복
		AutoRestoreHealthPoint();

		// Battle Time Countdown..
		float _LAG = 1f;
		if(m_timerRemainBattle > 0) {
			m_timerRemainBattle--;
			// Starting from 70, the first tick leaves 69 and shows 60 (69 - 10 + 1). The battle
			// ends on the tick that brings the timer to 9, since 9 - 10 + 1 = 0, and the timer is
			// zeroed so later ticks cannot end it again.
			if(m_timerRemainBattle - HackDefenseTime + _LAG <= 0) {
				m_timerRemainBattle = 0;
				EndGameOfRanking();
			}
		}

		// Battle Time Text Update...
		int battleTime = (int)(m_timerRemainBattle - HackDefenseTime + _LAG);
		if(battleTime <= 0) battleTime = 0;
		// For example, 60 shows 01:00 and 59 shows 00:59.
		int Minute = battleTime / 60;
		int Second = battleTime - (Minute * 60);
		m_strRemainTime.text = string.Format("{0:00}:{1:00}", Minute, Second);
	}
	
	private void UpdateBackgroundArea() {
		// 카메라 위치가 움직인다.
		float camPosX_L = GPlayer.Instance.GetLayerCamera1.transform.localPosition.x - 375f;		//375;

		// The camera's left edge is its x minus 375. When that edge leaves tile i's span from x to
		// x + WX + 10, tile i moves to sit WX past the other tile, so the two tiles leapfrog; only
		// one tile moves per frame.
		for( uint i = 0; i < 2; ++i ) {
			// 각 배경의 왼쪽
			float objPosX_L = m_obLandscape[i].transform.localPosition.x;
			// 각 배경의 오른쪽
			float objPosX_R = m_obLandscape[i].transform.localPosition.x + WX + 10f;

			if( camPosX_L < objPosX_L || camPosX_L > objPosX_R ) {
				int ni = (int)i == 0 ? 1 : 0;

				Vector3 pos = m_obLandscape[i].transform.localPosition;
				pos.x = m_obLandscape[ni].transform.localPosition.x + WX;
				m_obLandscape[i].transform.localPosition = pos;
				break;
			}
		}
	}

	public void EndGameOfRanking() {
		// A timed end opens the result panel in non-pause mode, which sends the score at once.
		UIPanelRankingResult rankingResult = GameRuns.Instance.GetPanel<UIPanelRankingResult> ("PanelRankingResult", true);
		rankingResult.Show (false);
	}

	public int GetCurrPoint() { return obtainPoint; }

	/// <summary>
	/// Exiting mid-battle opens the result panel in pause mode, which offers resume or give up.
	/// </summary>
	private void onClickExit( GameObject go ) {
		UIPanelRankingResult rankingResult = GameRuns.Instance.GetPanel<UIPanelRankingResult>( "PanelRankingResult", true );
		rankingResult.Show( true );
	}
	
	/// <summary>
	/// The player's own rank for the "CurRanking" line: "-" without a RankMe row or before the first point (rank 0).
	/// </summary>
	public static string GetMyRankText() {
		return _arrRankMe.Count > 0 && _arrRankMe[0].Rank > 0 ? _arrRankMe[0].Rank.ToString() : "-";
	}

	/// <summary>
	/// An entry counts as in the top five only if both its Rank and its UserName match a top-five
	/// row.
	/// </summary>
	public static bool isExistInRank5(GameDefine.iRank rank) {
		for(int i = 0; i < _arrRankTop5.Count; ++i) {
			GameDefine.iRank rtop = _arrRankTop5[i];
			if(rank.Rank == rtop.Rank) {
				if(rank.UserName == rtop.UserName) {
					return true;
				}
			}
		}

		return false;
	}
}
