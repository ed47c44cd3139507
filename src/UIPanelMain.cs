/*
 * Drives the main in-game HUD: it wires the tab and popup buttons, keeps the coin, stone, floor,
 * seal and HP labels in step with the global Define state, and owns the player's current quest
 * list. Quests live as iMission values in m_arrCurrentQuest, kept sorted by SortQuestData and
 * written to PlayerPrefs as encrypted JSON after each change, while the Quest tab's
 * UIPanelMainList shows them in that order. Update ticks timers for HP regeneration,
 * offline-return coin bursts, the heal tutorial and a deferred ranking panel. Coroutines run the
 * stage-advance, death and rebirth transitions behind a full-screen fade. Pausing or quitting
 * stores a timestamp that is read back on resume to work out the offline reward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameDefine;
using MiniJSON;
using Prime31;
using StaticData;
using UnityEngine;
using Random = UnityEngine.Random;
using Json = MiniJSON.Json;

public class UIPanelMain : MonoBehaviour
{
	/// <summary>
	/// Set by any code that changed displayed values; the next Update clears it and calls
	/// SetLabelUpdate once, so several changes in one frame cost a single refresh.
	/// </summary>
	public static bool _isNeedLabelUpdate;
	/// <summary>
	/// Countdown in seconds; when Update brings it from above zero down to zero, the ranking panel
	/// opens. Zero or below means idle.
	/// </summary>
	public static float _timerShowPanelRankingInfo;
	public GameObject m_obTouchWall;

	/// <summary>
	/// Indexed by eContentsType. Awake hooks entries 0 to 4, and onClickTab matches the clicked
	/// object against every index below eContentsType.Count.
	/// </summary>
	[SerializeField] private GameObject[] m_btnTab;
	[SerializeField] private GameObject m_btnNoticQuest;
	[SerializeField] private GameObject m_btnReturnGame;
	[SerializeField] private GameObject m_btnStateShow;
	[SerializeField] private GameObject m_btnAccessory;
	[SerializeField] private GameObject m_btnOption;
	[SerializeField] private GameObject m_btnDayQuest;
	[SerializeField] private GameObject m_btnWing;
	[SerializeField] private GameObject m_btnRanking;
	[SerializeField] private GameObject m_btnCheat;

	public UISkillButton[] m_obSkill;

	public GameObject m_obAccessoryNotic;
	public GameObject m_obDayQuestNotic;
	public GameObject m_btnQueryInventory;

	public UIShopBuff m_obShopBuff;
	/// <summary>
	/// Also indexed by eContentsType; ChangeTabSelect activates only the entry of the selected tab,
	/// and GetPanelMainList reads its UIPanelMainList.
	/// </summary>
	[SerializeField] private UIScrollView[] m_panelList;
	[SerializeField] private GameObject m_obReturnGold;
	/// <summary>
	/// Three gauge variants; EnableSoulGage activates the one whose index plus one equals the
	/// soul-type count of the next evolution.
	/// </summary>
	[SerializeField] private GameObject[] m_obSoulGage;
	[SerializeField] private MemoryPoolPrefabs m_mempoolReturnGold;
	[SerializeField] private UILabel m_strGameMoney;
	[SerializeField] private UILabel m_strStoneNum;
	[SerializeField] private UISlider m_sliderEnemyHP;
	[SerializeField] private UILabel m_strEnemyHP;
	[SerializeField] private UILabel m_strEnemyName;
	[SerializeField] private UISlider m_sliderPlayerHP;
	[SerializeField] private UILabel m_strPlayerHP;
	[SerializeField] private UILabel m_strPlayerName;
	[SerializeField] private UILabel m_strAttPoint;
	[SerializeField] private UILabel m_strHPPoint;
	[SerializeField] private Animation m_animEnemyHP;
	[SerializeField] private UILabel m_strFloor;
	[SerializeField] private UILabel m_strSealCount;
	[SerializeField] private UISprite m_sprArbeit;
	[SerializeField] private GameObject m_obNewQuestNotic;
	[SerializeField] private GameObject m_obHealTutorial;

	/// <summary>
	/// Sorted by CompareQuestData (completed first, then by id). UpdateQuestMenu assigns quests to
	/// the on-screen content panels by index in this order.
	/// </summary>
	private readonly List<iMission> m_arrCurrentQuest = new List<iMission>();
	/// <summary>
	/// Defaults to the first enum member, Quest, so Start opens the Quest tab.
	/// </summary>
	private eContentsType m_tabSelected;
	private float m_timerAutoRestoreHealthPoint;
	/// <summary>
	/// Stage clears since the last quest notice. Awake seeds it at the threshold, so the first
	/// stage clear already shows the notice.
	/// </summary>
	private int m_noticcount;
	/// <summary>
	/// Coin value of one return burst, set by onClickReturnGame; Update spawns coins only while
	/// both this and m_arbeitCoinCount are positive.
	/// </summary>
	private long m_arbeitGold;
	/// <summary>
	/// Remaining offline-return coin bursts, computed by CalculationReturnGameGold and counted down
	/// by Update.
	/// </summary>
	private int m_arbeitCoinCount;
	private float m_timerArbeitCoin;
	/// <summary>
	/// Seconds since the last full-page ad check; onClickTab resets it once it reaches
	/// Define.ADMOB_FULLPAGE_TIME.
	/// </summary>
	private float m_timerRuntime;
	private float m_timerHealTutorial;
	/// <summary>
	/// Non-null only while the ranking prologue is showing; Update polls it through
	/// UpdateRankingStory and drops it when the story ends.
	/// </summary>
	private UIPanelScenario m_panelRankingStory;

	public MemoryPoolPrefabs mempoolReturnGold
	{
		get { return m_mempoolReturnGold; }
	}

	public List<iMission> CurrentQuest
	{
		get { return m_arrCurrentQuest; }
	}

	public eContentsType CurrentTab
	{
		get { return m_tabSelected; }
	}

	public GameObject btnRanking
	{
		get { return m_btnRanking; }
	}


	/// <summary>
	/// Stores the quit time so the next launch can compute the offline reward.
	/// </summary>
	void OnApplicationQuit()
	{
		SaveGameReturnPrefs();
	}

	/// <summary>
	/// Going to background stores the time and pauses the music. Returning resumes the music and
	/// recomputes the offline reward from the stored time.
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			SaveGameReturnPrefs();
			AudioManager.Instance.PauseBGA();
		}
		else
		{
			ReadGameReturnPrefs();
		}
	}


	/// <summary>
	/// Hooks the click handlers before Start runs. m_btnTab needs at least five entries. The cheat
	/// button's collider is switched off, so it gets no clicks.
	/// </summary>
	void Awake()
	{
		m_noticcount = Define.SHOW_NOTIC_STAGECNT;

		Define.Instance.AddClickEventListener(m_btnTab[0], onClickTab);
		Define.Instance.AddClickEventListener(m_btnTab[1], onClickTab);
		Define.Instance.AddClickEventListener(m_btnTab[2], onClickTab);
		Define.Instance.AddClickEventListener(m_btnTab[3], onClickTab);
		Define.Instance.AddClickEventListener(m_btnTab[4], onClickTab);
		Define.Instance.AddClickEventListener(m_btnStateShow, onClickShowState);
		Define.Instance.AddClickEventListener(m_btnNoticQuest, onClickNoticQuest);
		Define.Instance.AddClickEventListener(m_btnReturnGame, onClickReturnGame);
		Define.Instance.AddClickEventListener(m_btnAccessory, onClickAccessory);
		Define.Instance.AddClickEventListener(m_btnOption, onClickOption);
		Define.Instance.AddClickEventListener(m_btnQueryInventory, onClickQueryInventoryConsume);
		Define.Instance.AddClickEventListener(m_btnDayQuest, onClickShowDayQuest);
		Define.Instance.AddClickEventListener(m_btnWing, onClickWingEditor);
		Define.Instance.AddClickEventListener(m_btnRanking, onClickRanking);
		m_btnCheat.GetComponent<BoxCollider>().enabled = false;
	}


	/// <summary>
	/// Saved quests load first. Only if none exist is a main quest created, without a list prefab
	/// because isCreatePrefabs defaults to false there. The offline reward is computed last, after
	/// labels and soul gauges are set up.
	/// </summary>
	private void Start()
	{
		ReadMissionData();
		if (m_arrCurrentQuest.Count == 0)
		{
			CreateMainMission();
		}

		ChangeTabSelect(m_tabSelected);
		SetLabelUpdate();
		SkillManager.Instance.initialize();
		EnableSoulGage();
		UIPanelDayQuest.CheckNoticComplete();

		ReadGameReturnPrefs();
	}


	private void OnEnable()
	{
		// The ranking button shows while event time remains, a reward can be claimed, or unclaimed
		// rewards exist.
		m_btnRanking.SetActive(Define._RemainRankingEventTime > 0 || Define._isCanReward || Define._ExistRewardCnt > 0);
		// Polls every 2 s, starting after 2 s, until InvokeRankingEventOpenTime opens the button
		// or the panel is disabled.
		InvokeRepeating("InvokeRankingEventOpenTime", 2.0f, 2.0f);
		Invoke("OpenRankingOpenNotic", 1.0f);
	}

	private void OnDisable()
	{
		CancelInvoke("InvokeRankingEventOpenTime");
	}

	/// <summary>
	/// Runs on Start and on every resume from pause.
	/// </summary>
	private void ReadGameReturnPrefs()
	{
		if (AudioManager.Instance.isBGAOpend())
		{
			AudioManager.Instance.ResumeBGA();
		}

		CalculationReturnGameGold();
	}

	private void SaveGameReturnPrefs()
	{
		// Stored as the DateTime.ToBinary value in text form; CalculationReturnGameGold parses it
		// back, and onClickReturnGame deletes it when the reward is taken.
		PlayerPrefs.SetString("CggI_tXHmwoQAhBD", DateTime.Now.ToBinary().ToString());
	}

	/// <summary>
	/// Acts only while the button is hidden and _RemainRankingEventTime is negative. The magnitude
	/// is the wait in seconds from _RemainRankingEventTimeNow. Example: -3600 and 3600 s elapsed
	/// shows the button, sets a positive countdown and stops the polling.
	/// </summary>
	private void InvokeRankingEventOpenTime()
	{
		if (m_btnRanking.activeSelf || Define._RemainRankingEventTime >= 0)
		{
			return;
		}

		TimeSpan time = DateTime.Now.Subtract(Define._RemainRankingEventTimeNow);
		if (time.TotalSeconds >= Mathf.Abs(Define._RemainRankingEventTime))
		{
			m_btnRanking.SetActive(true);
			Define._RemainRankingEventTimeNow = DateTime.Now;
			Define._RemainRankingEventTime = 5 * 60 * 60; // 5시간 후부터 가능
			CancelInvoke("InvokeRankingEventOpenTime");
		}
	}

	/// <summary>
	/// Reads the evolution entry after the current level, clamped to the last entry. Example: level
	/// 4 with 5 entries gives 5, which clamps to 4. A soul type above zero counts as one slot; with
	/// zero slots all three gauges are hidden.
	/// </summary>
	public void EnableSoulGage()
	{
		int idnr = Define._evolutionLv.Int + 1;
		if (idnr >= EvolutionData.Instance.GetArrEvolution.Count)
		{
			idnr = EvolutionData.Instance.GetArrEvolution.Count - 1;
		}

		int count = 0;
		iEvolution db = EvolutionData.Instance.GetArrEvolution[idnr];

		if (db.Soul1Type > 0)
		{
			++count;
		}
		if (db.Soul2Type > 0)
		{
			++count;
		}
		if (db.Soul3Type > 0)
		{
			++count;
		}

		m_obSoulGage[0].SetActive(count == 1);
		m_obSoulGage[1].SetActive(count == 2);
		m_obSoulGage[2].SetActive(count == 3);

		// Every UISoulGage in the scene is re-initialised so it matches the newly chosen gauge
		// layout.
		UISoulGage[] objs = FindObjectsOfType<UISoulGage>();
		foreach (UISoulGage item in objs)
		{
			item.initialize();
		}
	}

	/// <summary>
	/// Restarts looping particle systems tagged Effect3D that are active but stopped; non-looping
	/// or running ones are left as they are.
	/// </summary>
	public void InvokeEffect3DEnable()
	{
		GameObject[] effs = GameObject.FindGameObjectsWithTag("Effect3D");
		if (effs == null || effs.Length == 0)
		{
			return;
		}

		foreach (GameObject obj in effs)
		{
			ParticleSystem eff = obj.GetComponent<ParticleSystem>();
			if (eff != null && eff.gameObject.activeSelf && eff.isStopped && eff.loop)
			{
				eff.Play();
			}
		}
	}

	/// <summary>
	/// Shows the ranking-open panel at most once per 48 hours while the ranking button is visible.
	/// A missing stored time reads as "0" and counts as never shown. Showing it also resets
	/// RankingCount.
	/// </summary>
	private void OpenRankingOpenNotic()
	{
		if (m_btnRanking.activeSelf)
		{
			long rankingOpen = Int64.Parse(PlayerPrefs.GetString("RankingOpen", "0"));
			TimeSpan time = Define.Instance.DeltaTime(rankingOpen, DateTime.Now.ToBinary());
			if (rankingOpen == 0 || time.TotalSeconds >= (48 * 60 * 60))
			{
				PlayerPrefs.SetString("RankingOpen", DateTime.Now.ToBinary().ToString());
				PlayerPrefs.SetInt("RankingCount", 0);

				UIPanelRankingOpen panelRank = GameRuns.Instance.GetPanel<UIPanelRankingOpen>("PanelRankingOpen", true);
				panelRank.Show();
			}
		}
	}


	/// <summary>
	/// Does nothing while the return button is already visible or no timestamp is stored. Elapsed
	/// seconds divided by Define.ARBIT_TIME give units, capped at Define.MAX_ARBEITCOIN, then
	/// divided by 3 into bursts; Update pays each burst at three times m_arbeitGold.
	/// </summary>
	private void CalculationReturnGameGold()
	{
		if (m_btnReturnGame.activeSelf)
		{
			return;
		}
		if (PlayerPrefs.HasKey("CggI_tXHmwoQAhBD"))
		{
			long binaryDate = Int64.Parse(PlayerPrefs.GetString("CggI_tXHmwoQAhBD"));
			TimeSpan time = Define.Instance.DeltaTime(binaryDate, DateTime.Now.ToBinary());

			if (time.TotalSeconds >= Define.ARBIT_TIME)
			{
				m_arbeitCoinCount = (int) (time.TotalSeconds / Define.ARBIT_TIME);
				bool isMaxCount = false;
				if (m_arbeitCoinCount >= Define.MAX_ARBEITCOIN)
				{
					m_arbeitCoinCount = Define.MAX_ARBEITCOIN;
					isMaxCount = true;
				}

				// Example: 7 units give 2 bursts and show the button, while 3 to 5 units give 1
				// burst, which is set to 0 below. Fewer than 6 units therefore give no reward.
				m_arbeitCoinCount = m_arbeitCoinCount / 3;
				if (m_arbeitCoinCount < 1)
				{
					m_arbeitCoinCount = 1;
				}
				if (m_arbeitCoinCount > 1)
				{
					m_btnReturnGame.SetActive(true);
					// The sprite shows whether the unit cap was reached.
					m_sprArbeit.spriteName = (isMaxCount ? "arbeitgold" : "arbeitgold00");
				}
				else
				{
					m_arbeitCoinCount = 0;
				}
			}
		}
	}

	void Update()
	{
		// The static flag lets code outside this panel request a label refresh without holding a
		// reference to it.
		if (UIPanelMain._isNeedLabelUpdate)
		{
			UIPanelMain._isNeedLabelUpdate = false;

			SetLabelUpdate();
		}

		// While paused, HP regeneration, coin bursts and the heal tutorial timer stop. The ranking
		// story, day-quest reset, runtime counter, quit key and ranking timer keep running.
		if (!Define._isPause)
		{
			// Accumulates smoothed frame time and regenerates once per full second, then starts
			// counting again from zero.
			m_timerAutoRestoreHealthPoint += Time.smoothDeltaTime;
			if (m_timerAutoRestoreHealthPoint >= 1.0f)
			{
				m_timerAutoRestoreHealthPoint = 0f;
				AutoRestoreHealthPoint();
			}

			if (m_arbeitCoinCount > 0 && m_arbeitGold > 0)
			{
				m_timerArbeitCoin += Time.deltaTime;
				// One coin per 0.06 s, taken from the pool at the local origin. After the last
				// burst the gold is cleared, the button hidden and the game saved.
				if (m_timerArbeitCoin >= 0.06f)
				{
					m_timerArbeitCoin = 0f;

					GameObject go = m_mempoolReturnGold.GetObject();
					go.transform.localPosition = Vector3.zero;
					ContentReturnCoin coin = go.GetComponent<ContentReturnCoin>();
					coin.initialize(m_arbeitGold * 3);

					if (--m_arbeitCoinCount <= 0)
					{
						m_arbeitGold = 0;
						m_btnReturnGame.SetActive(false);
						Define.Instance.save_information(eSaveType.None);
					}
				}
			}

			// 신/마/법 힐러 튜토리얼
			if (m_timerHealTutorial > 0f)
			{
				m_timerHealTutorial -= Time.deltaTime;
				if (m_timerHealTutorial <= 0f)
				{
					m_timerHealTutorial = 0f;
					m_obHealTutorial.SetActive(false);
				}
			}
		}

		if (m_panelRankingStory != null)
		{
			UpdateRankingStory();
		}

		UIPanelDayQuest.UpdateCheckResetDayQuest();

		m_timerRuntime += Time.deltaTime;

		// Escape, which Unity also raises for the Android back key, or Q asks to quit only when no
		// object tagged PanelPopup is open.
		if (Input.GetKeyUp(KeyCode.Escape) ||
		    Input.GetKeyUp(KeyCode.Q))
		{
			GameObject obj = GameObject.FindWithTag("PanelPopup");
			if (obj == null)
			{
				GameRuns.Instance.ShowTwoButtonMessagebox("Quit", "Are you sure Quit?", GameQuitAskCallback);
			}
		}

		if (_timerShowPanelRankingInfo > 0)
		{
			_timerShowPanelRankingInfo -= Time.deltaTime;
			if (_timerShowPanelRankingInfo <= 0)
			{
				_timerShowPanelRankingInfo = 0f;
				UIPanelRanking panel = GameRuns.Instance.GetPanel<UIPanelRanking>("PanelRanking", true);
				panel.Show(true);
			}
		}
	}

	/// <summary>
	/// Once the scenario reports its end, a player without a PID gets the nickname panel and others
	/// the ranking. The scenario is then closed and the reference cleared, so this runs only once
	/// per prologue.
	/// </summary>
	private void UpdateRankingStory()
	{
		if (m_panelRankingStory.isEndStep)
		{
			// 닉네임 출력하자
			if (string.IsNullOrEmpty(Define._PID))
			{
				UIPanelNickName panel = GameRuns.Instance.GetPanel<UIPanelNickName>("PanelNickName", true);
				panel.Show();
			}
			else
			{
				UIPanelRanking panel = GameRuns.Instance.GetPanel<UIPanelRanking>("PanelRanking", true);
				panel.Show();
			}

			m_panelRankingStory.OnOut();
			m_panelRankingStory = null;
		}
	}

	void GameQuitAskCallback()
	{
		Application.Quit();
	}

	/// <summary>
	/// Refreshes the max HP from GetLastHealthPoint first, so buffs applied since the last tick
	/// count. Dead or full players are skipped. Example: max 100, HP 95, regen 10 gives 105,
	/// clamped to 100.
	/// </summary>
	void AutoRestoreHealthPoint()
	{
		var player = GPlayer.Instance;
		if (player != null)
		{
			player.maxHealthPoint = player.GetLastHealthPoint();
			long maxHP = player.maxHealthPoint;
			if (player.healthPoint <= 0 || maxHP == player.healthPoint)
			{
				return;
			}

			player.healthPoint += player.GetLastHealthRestorePoint();
			if (player.healthPoint >= maxHP)
			{
				player.healthPoint = maxHP;
			}

			m_sliderPlayerHP.value = (float) player.healthPoint / (float) maxHP;
			m_strPlayerHP.text = string.Format("{0}/{1}", player.healthPoint, maxHP);
		}
	}

	public void SetEnemyHPSlider(GEnemy enemy)
	{
		m_sliderEnemyHP.value = (float) enemy.healthPoint / (float) enemy.maxHealthPoint;
		m_strEnemyHP.text = enemy.healthPoint + "/" + enemy.maxHealthPoint;
	}

	public void SetEnemyName(string strName)
	{
		m_strEnemyName.text = strName;
	}

	/// <summary>
	/// Stop then Play restarts the bar animation from the start even if it is still playing. It is
	/// invoked by name from BeginFadeNextStage.
	/// </summary>
	void AppearEnemyHPEnemy()
	{
		m_animEnemyHP.Stop();
		m_animEnemyHP.Play();
	}


	void InvokeHideNewQuest()
	{
		m_obNewQuestNotic.SetActive(false);
	}

	/// <summary>
	/// Works only when the player is OutBattle; otherwise it just waits for the end of the frame.
	/// It fades out, advances the stage, saves, rebuilds enemy, player, colleagues and landscape,
	/// fades back in, then handles notices, the review prompt and analytics.
	/// </summary>
	IEnumerator BeginFadeNextStage()
	{
		var plr = GPlayer.Instance;
		if (plr.currentState == GPlayer.ePleyType.OutBattle)
		{
			Define.Instance.SendCoinAchievement();

			bool isBigBoss = false;
			// A killed enemy whose Type is 2 marks a big boss. The stored id is cleared so the
			// same kill is not checked again.
			if (EnemyData.Instance.GetArrEnemy.ContainsKey(GEnemy._KilledEnemyIdnr))
			{
				if (EnemyData.Instance.GetArrEnemy[GEnemy._KilledEnemyIdnr].Type == 2)
				{
					// big boss killed
					isBigBoss = true;
				}

				GEnemy._KilledEnemyIdnr = 0;
			}

			var fade = (isBigBoss ? UIPanelForeground.Instance.FadeBackgroundWhite : UIPanelForeground.Instance.FadeBackgroundBlackTop);
			fade.alpha = 0f;
			fade.gameObject.SetActive(true);

			// The white fade adds 0.07 per 0.05 s, which takes 15 steps or about 0.75 s. The black
			// fade adds 0.15, which takes 7 steps or about 0.35 s.
			var fadeAddTime = (isBigBoss ? 0.07f : 0.15f);
			while (fade.alpha < 1f)
			{
				yield return new WaitForSeconds(0.05f);
				fade.alpha += fadeAddTime;
				if (fade.alpha >= 1f)
				{
					fade.alpha = 1f;
				}
			}

			// 다음 스테이지
			GameRuns.Instance.play_wave("step01");

			// Hides the enemy HP bar until AppearEnemyHPEnemy replays its animation.
			m_animEnemyHP.transform.localScale = Vector3.zero;

			yield return new WaitForSeconds(isBigBoss ? 1f : 0.2f);

			// 다음 스테이지로...
			int jumpStage = 1;
			Define._stage.Int += jumpStage;
			AchievementManager.Instance.IncrementAchievement("ACHIEVEMENT_ID_STAGE", Define._stage.Int, true);
			// The leaderboard gets the new stage plus one, the same floor number SetLabelUpdate
			// displays.
			Prime31.PlayGameServices.submitScore("LEADERBOARD_ID_STAGE", (long) (Define._stage.Int + jumpStage), string.Empty);

			// A big boss clears all side quests and offers a server save before the local save.
			if (isBigBoss)
			{
				ResetQuestMenu();
				UIPanelPause.ServerSaveAsk();
			}
			Define.Instance.save_information();


			// 게임엔딩
			if (isBigBoss && Define._stage.Int == 1000 && !PlayerPrefs.HasKey("GameEnding"))
			{
				Application.LoadLevel("GameEnding");
				yield break;
			}

			GameRuns.Instance.CreateEnemy();
			plr.Initialize();
			foreach (GColleague cob in GameRuns.Instance.GetColleague)
			{
				cob.initPosition();
			}

			GameRuns.Instance.CreateLandscape();


			while (fade.alpha > 0f)
			{
				yield return new WaitForSeconds(0.05f);
				fade.alpha -= fadeAddTime;
				if (fade.alpha <= 0f)
				{
					fade.alpha = 0f;
				}
			}

			fade.gameObject.SetActive(false);

			UIPanelMain._isNeedLabelUpdate = true;

			Invoke("AppearEnemyHPEnemy", 0.5f);

			// With the counter seeded at the threshold in Awake, the first clear shows the notice
			// and later ones every Define.SHOW_NOTIC_STAGECNT clears.
			if (++m_noticcount >= Define.SHOW_NOTIC_STAGECNT)
			{
				m_noticcount = 0;
				ShowQuestNotic(true);
			}

			// 평가 받기!
			if (Define._abilityLv.At(0) < 1 && Define._stage.Int == 50 &&
			    Define._isReviewed.Int == 0)
			{
				UIPanelReviewAsk panel = GameRuns.Instance.GetPanel<UIPanelReviewAsk>("PanelReviewAsk", true);
				panel.Show();
			}

			// notic new quest
			if (isBigBoss)
			{
				m_obNewQuestNotic.SetActive(true);
				Invoke("InvokeHideNewQuest", 8.0f);

				// The list is repositioned only when the Quest tab is showing.
				if (m_panelList[(int) eContentsType.Quest].gameObject.activeSelf)
				{
					GetPanelMainList((int) eContentsType.Quest)
						.ResetPosition(m_panelList[(int) eContentsType.Quest].verticalScrollBar);
				}
			}

			UIPanelForeground.Instance.CheckNoticRebirth();
			SpeechEvent.Instance.CheckFirstStageEnterEvent(Define._stage.Int + 1);

			// Stage plus one is the displayed floor, so this fires on floors 5, 10, 15 and so on.
			if ((Define._stage.Int + 1) % 5 == 0)
			{
				GoogleAnalytics.SendEvent("GameConnect", "GamePlay");
			}
		}

		yield return new WaitForEndOfFrame();
	}

	/// <summary>
	/// Waits 5 s for the death speech. It then fades to white, adding 0.04 per 0.04 s (25 steps,
	/// about 1 s), holds for 1 s and rolls the stage down to a multiple of ten, e.g. 37 becomes 30.
	/// It rebuilds the stage with full HP, drops the fade at once and saves.
	/// </summary>
	public IEnumerator BeginFadePlayerDied()
	{
		SpeechEvent.Instance.CheckDiedEvent();
		yield return new WaitForSeconds(5.0f);

		var fade = UIPanelForeground.Instance.FadeBackgroundWhite;
		fade.gameObject.SetActive(true);
		while (fade.alpha < 1f)
		{
			yield return new WaitForSeconds(0.04f);
			fade.alpha += 0.04f;
			if (fade.alpha >= 1f)
			{
				fade.alpha = 1f;
			}
		}

		yield return new WaitForSeconds(1f);

		Define._stage.Int = (Define._stage.Int / 10) * 10;

		GameRuns.Instance.CreateEnemy();
		GPlayer.Instance.Initialize();
		foreach (GColleague cob in GameRuns.Instance.GetColleague)
		{
			cob.initPosition();
		}
		var plr = GPlayer.Instance;
		plr.healthPoint = plr.maxHealthPoint;

		GameRuns.Instance.CreateLandscape();

		yield return new WaitForEndOfFrame();

		fade.alpha = 0f;
		fade.gameObject.SetActive(false);

		Define.Instance.save_information();
		UIPanelMain._isNeedLabelUpdate = true;
	}

	/// <summary>
	/// Plays the rebirth transition. The seal reward and evolution level are read before the
	/// progress fields are reset. A super rebirth doubles the seals, e.g. 7 becomes +14. Ability
	/// slot 0 is the rebirth count. After a 4 s pause, side quests are cleared, the stage is
	/// rebuilt and the Quest tab reopens.
	/// </summary>
	public IEnumerator BeginFadeRebirth(bool isSuper)
	{
		var plr = GPlayer.Instance;
		plr.SetAnim(GPlayer.ePleyType.None, plr.GetAnimString("idle"));

		var fade = UIPanelForeground.Instance.FadeBackgroundWhite;
		fade.gameObject.SetActive(true);
		while (fade.alpha < 1f)
		{
			yield return new WaitForSeconds(0.03f);
			fade.alpha += 0.03f;
			if (fade.alpha >= 1f)
			{
				fade.alpha = 1f;
			}
		}

		SkillManager.Instance.EmptyTime();
		GameRuns.Instance.ClearItemObjects();

		int rebirthSeal = GPlayer.Instance.GetLastRebirthSealCount();
		int evoLv = Define._evolutionLv.Int;

		// 초기화
		Define._coin.Long = 0;
		Define._stage.Int = 0;
		Define._attackLv.Int = 1;
		Define._healthLv.Int = 1;
		Define._attSklLv.Int = 1;
		Define._evolutionLv.Int = 0;
		Define._seoulCount.SetAt(0, 0);
		Define._seoulCount.SetAt(1, 0);
		Define._seoulCount.SetAt(2, 0);
		Define._sealCount.Int += (isSuper ? 2 * rebirthSeal : rebirthSeal);
		Define._abilityLv.SetAt(0, Define._abilityLv.At(0) + 1);

		// Cleared first so that, when CreateTalent grants nothing, no old talent is shown.
		UIPanelForeground._TalentPoint = 0;

		EnableSoulGage();
		CreateTalent();

		UIPanelForeground.Instance.SetRebirthInfo();
		UIPanelDayQuest.IncreaseDayQuest(UIPanelDayQuest.eType.Rebirth);

		AchievementManager.Instance.IncrementAchievement("ACHIEVEMENT_ID_REBIRTH", Define._abilityLv.At(0), true);

		GPlayer.Instance.ChangeAnimation();
		yield return new WaitForSeconds(4f);

		ResetQuestMenu();

		GameRuns.Instance.CreateEnemy();
		GPlayer.Instance.Initialize();
		foreach (GColleague cob in GameRuns.Instance.GetColleague)
		{
			cob.initPosition();
		}
		GameRuns.Instance.CreateLandscape();

		plr.healthPoint = plr.maxHealthPoint;

		yield return new WaitForEndOfFrame();

		UIPanelForeground.Instance.obRebirth.SetActive(false);

		fade.alpha = 0f;
		fade.gameObject.SetActive(false);

		if (m_panelList[(int) eContentsType.Quest].gameObject.activeSelf)
		{
			GetPanelMainList((int) eContentsType.Quest).ResetPosition(m_panelList[(int) eContentsType.Quest].verticalScrollBar);
		}

		ChangeTabSelect(eContentsType.Quest);

		UIPanelPause.ServerSaveAsk();

		Define.Instance.save_information();
		SpeechEvent.Instance.CheckAfterRebirthEvent();

		UIPanelMain._isNeedLabelUpdate = true;

		int rebirthCount = Define._abilityLv.At(0);
		// Groups rebirths in fives for analytics: a count of 7 gives "6T-10T" and 4 gives "1T-5T".
		int bandFirst = (rebirthCount / 5) * 5 + 1;
		int bandLast = (rebirthCount / 5) * 5 + 5;
		GoogleAnalytics.SendEvent("GameAction", "Rebirth", string.Format("{0}T-{1}T", bandFirst, bandLast), evoLv);
	}

	/// <summary>
	/// Keeps only main quests. The i-- makes the loop recheck the index that a removal shifted into
	/// place. The quest list is then rebuilt and saved, and every pooled enemy object is destroyed
	/// before the pool is emptied.
	/// </summary>
	void ResetQuestMenu()
	{
		for (int i = 0; i < m_arrCurrentQuest.Count; i++)
		{
			if (!StaticData.QuestData.Instance.GetArrQuest[m_arrCurrentQuest[i].idnr].IsMainQuest)
			{
				m_arrCurrentQuest.RemoveAt(i--);
			}
		}
		SortQuestData();

		GetPanelMainList((int) eContentsType.Quest).Clear();
		GetPanelMainList((int) eContentsType.Quest).initializeList();
		SaveMissionData();

		UIPanelForeground.Instance.obNoticQuest.SetActive(false);

		// destroy enemy prefabs
		foreach (KeyValuePair<string, GameObject> item in GameRuns.Instance.dicEnemyPool)
		{
			Destroy(item.Value);
		}
		GameRuns.Instance.dicEnemyPool.Clear();
	}

	/// <summary>
	/// Grants a talent with 30% chance, since the integer Random.Range(0, 100) yields 0 to 99. Four
	/// types are always offered. Capped types join only while their current points are below the
	/// cap. The integer Random.Range excludes its maximum, so Range(3, 6) yields 3 to 5.
	/// </summary>
	void CreateTalent()
	{
		int percent = 30;
		int rnd = Random.Range(0, 100);
		if (rnd >= percent)
		{
			// 전직으로 특성을 얻지 못함
			return;
		}

		var arrType = new List<eBuffType>();
		arrType.Add(eBuffType.Attack_Percent);
		arrType.Add(eBuffType.Health_Percent);
		arrType.Add(eBuffType.HealthRegen);
		arrType.Add(eBuffType.Critical_Damage);

		if (Define.Instance.GetTalentPoint(eBuffType.Critical_Percent) < 10)
		{
			// 크리확률 최대 10%
			arrType.Add(eBuffType.Critical_Percent);
		}
		if (Define.Instance.GetTalentPoint(eBuffType.AttackSpeed) < 20)
		{
			// 공속 최대 20%
			arrType.Add(eBuffType.AttackSpeed);
		}
		if (Define.Instance.GetTalentPoint(eBuffType.Avoid_Percent) < 5)
		{
			// 회피 최대 5%
			arrType.Add(eBuffType.Avoid_Percent);
		}
		if (Define.Instance.GetTalentPoint(eBuffType.ObtainGold_Percent) < 10)
		{
			// 골킬 최대 10%
			arrType.Add(eBuffType.ObtainGold_Percent);
		}

		int point = 0;
		int attr = 0;
		var talentType = arrType[Random.Range(0, arrType.Count)];
		switch (talentType)
		{
			case eBuffType.Attack_Percent:
				point = Random.Range(3, 6);
				Define.Instance.SetTalentPoint(eBuffType.Attack_Percent, point);
				break;
			case eBuffType.Health_Percent:
				point = Random.Range(3, 6);
				Define.Instance.SetTalentPoint(eBuffType.Health_Percent, point);
				break;
			case eBuffType.HealthRegen:
				point = Random.Range(1, 4);
				Define.Instance.SetTalentPoint(eBuffType.HealthRegen, point);
				break;
			case eBuffType.Critical_Percent:
				point = Random.Range(1, 3);
				Define.Instance.SetTalentPoint(eBuffType.Critical_Percent, point);
				break;
			case eBuffType.Critical_Damage:
				point = Random.Range(3, 6);
				Define.Instance.SetTalentPoint(eBuffType.Critical_Damage, point);
				break;
			case eBuffType.AttackSpeed:
				point = Random.Range(2, 5);
				Define.Instance.SetTalentPoint(eBuffType.AttackSpeed, point);
				break;
			case eBuffType.Avoid_Percent:
				point = Random.Range(1, 3);
				Define.Instance.SetTalentPoint(eBuffType.Avoid_Percent, point);
				break;
			case eBuffType.ObtainGold_Percent:
				point = Random.Range(2, 5);
				Define.Instance.SetTalentPoint(eBuffType.ObtainGold_Percent, point);
				break;
		}

		attr = (int) talentType;
		// Packs the type in the high 16 bits and the points in the low 16 for GetTalentDesc.
		// Example: enum value 2 with 4 points gives 0x20004.
		UIPanelForeground._TalentPoint = (attr << 16) | point;
	}

	/// <summary>
	/// Main quests form a chain of ids 1 to 5: the next id is current plus one, and after 5 it
	/// wraps back to 1. The matching entry is replaced in place with progress reset. Data is saved,
	/// and the content panel is re-initialised even if no entry matched.
	/// </summary>
	public void NextMainMission(UIPanelContentQuest current)
	{
		iQuest db = StaticData.QuestData.Instance.GetArrQuest[1];
		if (current.Idnr < 5)
		{
			db = StaticData.QuestData.Instance.GetArrQuest[current.Idnr + 1];
		}

		for (int i = 0; i < m_arrCurrentQuest.Count; i++)
		{
			if (m_arrCurrentQuest[i].idnr == current.Idnr)
			{
				iMission ism = m_arrCurrentQuest[i];
				ism.idnr = db.ID;
				ism.isNew = 0;
				ism.progress = 0;
				ism.clearstage = 0;
				ism.typeNum = db.TypeNum;
				m_arrCurrentQuest[i] = ism;
				SortQuestData();
				break;
			}
		}
		SaveMissionData();

		current.initialize(db.ID);
	}

	/// <summary>
	/// Picks the main quest from the stage: below 100 gives 1, below 300 gives 2, below 500 gives
	/// 3, below 800 gives 4, below 1000 gives 5, and 1000 or more gives none. Example: stage 350
	/// gives 3. CreateMissionData still applies its side-quest cap.
	/// </summary>
	public void CreateMainMission(bool isCreatePrefabs = false)
	{
		int key = 1;
		if (Define._stage.Int < 100)
		{
			key = 1;
		}
		else if (Define._stage.Int < 300)
		{
			key = 2;
		}
		else if (Define._stage.Int < 500)
		{
			key = 3;
		}
		else if (Define._stage.Int < 800)
		{
			key = 4;
		}
		else if (Define._stage.Int < 1000)
		{
			key = 5;
		}
		else // 1000F Over
		{
			return;
		}

		CreateMissionData(key, isCreatePrefabs);
	}

	/// <summary>
	/// Returns the progress of the first matching quest, or 0 when the id is not held.
	/// </summary>
	public int GetMissionProgress(int idnr)
	{
		int result = 0;
		foreach (iMission iter in m_arrCurrentQuest)
		{
			if (iter.idnr == idnr)
			{
				result = iter.progress;
				break;
			}
		}

		return result;
	}

	public void CreateColleagueData(int idnr)
	{
		GetPanelMainList((int) eContentsType.Colleague).AddContentSummonArmy(idnr);
	}

	public void ChangeColleagueData(int idnr)
	{
		GetPanelMainList((int) eContentsType.Colleague).ChangeContentSummonArmy(idnr);
	}

	/// <summary>
	/// Counts only side quests; main quests never take up quest slots.
	/// </summary>
	int GetMissionCount()
	{
		int cnt = 0;
		for (int i = 0; i < m_arrCurrentQuest.Count; i++)
		{
			if (!StaticData.QuestData.Instance.GetArrQuest[m_arrCurrentQuest[i].idnr].IsMainQuest)
			{
				++cnt;
			}
		}
		return cnt;
	}

	/// <summary>
	/// The side-quest cap is Define.MAX_QUESTNUM plus the purchased _questNumLv. When it is full,
	/// the notice is hidden and nothing is added. Otherwise the new quest is stored, sorted and
	/// saved, and a list prefab is added only when requested.
	/// </summary>
	public void CreateMissionData(int idnr, bool isCreatePrefabs = true)
	{
		if (GetMissionCount() >= Define.MAX_QUESTNUM + Define._questNumLv.Int)
		{
			ShowQuestNotic(false);
			return;
		}

		iMission mission;
		mission = new iMission();
		mission.idnr = idnr;
		mission.isNew = 0;
		mission.progress = 0;
		mission.clearstage = 0;
		mission.typeNum = StaticData.QuestData.Instance.GetArrQuest[idnr].TypeNum;
		m_arrCurrentQuest.Add(mission);
		SortQuestData();
		SaveMissionData();

		if (isCreatePrefabs)
		{
			GetPanelMainList((int) eContentsType.Quest).AddContentQuest(mission);
		}
	}

	/// <summary>
	/// Decrypts the stored JSON and loads it. The list is sorted even when no data was stored.
	/// </summary>
	public void ReadMissionData()
	{
		if (PlayerPrefs.HasKey("CggI_tXHmwoQAhAF"))
		{
			string strMission = PushEncryptor.Decrypt(PlayerPrefs.GetString("CggI_tXHmwoQAhAF"));
			MissionFromJsonString(strMission);
		}

		SortQuestData();
	}

	/// <summary>
	/// Each element must be an object with ID, IsNew, ProgressValue and ClearStage. typeNum is not
	/// stored; it comes back from quest data by id.
	/// </summary>
	public void MissionFromJsonString(string strJson)
	{
		// Strings under 10 characters are ignored and the current list is kept. Anything longer
		// replaces the list. MiniJSON returns whole numbers as long, so they are read through Convert.
		if (strJson == null || strJson.Length < 10)
		{
			return;
		}

		m_arrCurrentQuest.Clear();
		List<object> obj = (List<object>) Json.Deserialize(strJson);
		foreach (object iter in obj)
		{
			Dictionary<string, object> arr = (Dictionary<string, object>) iter;
			iMission mission;
			mission = new iMission();
			mission.idnr = Convert.ToInt32(arr["ID"]);
			mission.isNew = Convert.ToInt32(arr["IsNew"]);
			mission.progress = Convert.ToInt32(arr["ProgressValue"]);
			mission.clearstage = Convert.ToInt32(arr["ClearStage"]);
			mission.typeNum = StaticData.QuestData.Instance.GetArrQuest[mission.idnr].TypeNum;
			m_arrCurrentQuest.Add(mission);
		}

		SortQuestData();
	}

	/// <summary>
	/// Writes the same four keys MissionFromJsonString reads; typeNum is left out because it can be
	/// looked up again.
	/// </summary>
	public string MissionToJsonString()
	{
		List<object> result = new List<object>();
		foreach (iMission iter in m_arrCurrentQuest)
		{
			Dictionary<string, object> arr = new Dictionary<string, object>();
			arr.Add("ID", iter.idnr);
			arr.Add("IsNew", iter.isNew);
			arr.Add("ProgressValue", iter.progress);
			arr.Add("ClearStage", iter.clearstage);
			result.Add(arr);
		}
		return Json.Serialize(result);
	}

	/// <summary>
	/// Uses the same PlayerPrefs key ReadMissionData decrypts.
	/// </summary>
	public void SaveMissionData()
	{
		string strMission = MissionToJsonString();
		PlayerPrefs.SetString("CggI_tXHmwoQAhAF", PushEncryptor.Encrypt(strMission));
	}

	/// <summary>
	/// Main quests always count as held, whether or not they are in the list.
	/// </summary>
	public bool isHaveMission(int idnr)
	{
		if (StaticData.QuestData.Instance.GetArrQuest[idnr].IsMainQuest)
		{
			return true;
		}

		foreach (iMission iter in m_arrCurrentQuest)
		{
			if (iter.idnr == idnr)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Removes the first quest with this id, then saves and removes its content panel. index stays
	/// -1 when the id is missing; the clamp keeps it within the list before the scroll bar is set.
	/// </summary>
	public void RemoveMission(int idnr)
	{
		int index = -1;
		for (int i = 0; i < m_arrCurrentQuest.Count; i++)
		{
			if (idnr == m_arrCurrentQuest[i].idnr)
			{
				m_arrCurrentQuest.RemoveAt(i);
				index = i;
				break;
			}
		}

		SortQuestData();
		SaveMissionData();

		GetPanelMainList((int) eContentsType.Quest).RemoveContentQuest(idnr);
		if (m_tabSelected == eContentsType.Quest)
		{
			float per = 0.0f;
			index = Mathf.Clamp(index - 1, 0, m_arrCurrentQuest.Count - 1);
			if (index > 0 && m_arrCurrentQuest.Count > 0)
			{
				m_panelList[(int) eContentsType.Quest].verticalScrollBar.value = (1f / m_arrCurrentQuest.Count) * index;
			}

			m_panelList[(int) eContentsType.Quest].verticalScrollBar.value = per;
		}
	}

	/// <summary>
	/// Kill quests with SubType 0 count any enemy, others only the matching enemy. Progress stops
	/// at typeNum, and clearstage records the stage. The quest notice shows while a quest is
	/// complete, but the day quest counts only when it becomes complete.
	/// </summary>
	public void UpdateMissionAfterKilledEnemy(int enemyID)
	{
		bool isClear = false;
		for (int i = 0; i < m_arrCurrentQuest.Count; i++)
		{
			iMission ism = m_arrCurrentQuest[i];
			iQuest iq = StaticData.QuestData.Instance.GetArrQuest[ism.idnr];
			if (iq.MainType == (int) eMissionType.KillEnemy)
			{
				if (iq.SubType == 0 || iq.SubType == enemyID)
				{
					int oldProgress = ism.progress;

					ism.progress++;
					ism.clearstage = Define._stage.Int;

					if (ism.progress >= ism.typeNum)
					{
						ism.progress = ism.typeNum;
						isClear = true;
					}
					m_arrCurrentQuest[i] = ism;
					SortQuestData();
					SaveMissionData();

					if (ism.progress >= iq.TypeNum)
					{
						UIPanelForeground.Instance.obNoticQuest.SetActive(true);
						if (oldProgress < iq.TypeNum) // day quest
						{
							UIPanelDayQuest.IncreaseDayQuest(UIPanelDayQuest.eType.NormalQuest);
						}
					}
				}
			}
			else if (iq.MainType == (int) eMissionType.CollectItem)
			{
				iEnemy enemy = EnemyData.Instance.GetArrEnemy[enemyID];
				if (enemy.DropItemID > 0)
				{
					// DropItemID packs the item type in the hundreds and the drop percentage in
					// the last two digits, e.g. 315 gives type 3 at 15%.
					int dropType = enemy.DropItemID / 100;
					int dropRate = enemy.DropItemID % 100;
					if (iq.SubType == dropType && Random.Range(0, 99) < dropRate)
					{
						// The dropped item's id is eItemType.Quest plus the quest id.
						GameRuns.Instance.GetDropItem.Add((int) eItemType.Quest + ism.idnr);
					}
				}
			}
		}

		if (isClear)
		{
			// Started by name on the panel held by GameRuns, which refreshes the quest panels in
			// reset mode.
			GameRuns.Instance.m_panelMain.StartCoroutine("UpdateQuestMenu", true);
		}
	}

	public void SortQuestData()
	{
		if (m_arrCurrentQuest.Count > 1)
		{
			m_arrCurrentQuest.Sort(CompareQuestData);
		}
	}

	/// <summary>
	/// Completed quests sort before incomplete ones, and within each group lower ids come first.
	/// Example: id 5 completed sorts before id 2 in progress. Equal ids compare equal.
	/// </summary>
	private int CompareQuestData(iMission x, iMission y)
	{
		if (x.idnr != y.idnr)
		{
			if (x.progress >= x.typeNum && y.progress >= y.typeNum)
			{
				if (x.idnr < y.idnr)
				{
					return -1;
				}
				if (x.idnr > y.idnr)
				{
					return 1;
				}
			}

			if (x.progress >= x.typeNum)
			{
				return -1;
			}
			else if (y.progress >= y.typeNum)
			{
				return 1;
			}

			if (x.idnr < y.idnr)
			{
				return -1;
			}
			else if (x.idnr > y.idnr)
			{
				return 1;
			}
		}

		return 0;
	}

	/// <summary>
	/// Forced hidden when side-quest slots are full. The sound plays only when the button goes from
	/// hidden to shown.
	/// </summary>
	public void ShowQuestNotic(bool isShow)
	{
		if (GetMissionCount() >= Define.MAX_QUESTNUM + Define._questNumLv.Int)
		{
			isShow = false;
		}

		if (isShow && !m_btnNoticQuest.activeSelf)
		{
			GameRuns.Instance.play_wave("quest");
		}

		m_btnNoticQuest.SetActive(isShow);
	}


	/// <summary>
	/// Shows only the selected tab's list. Opening Shop clears the shop notice. Opening Quest with
	/// three or fewer quests resets the scroll position.
	/// </summary>
	public void ChangeTabSelect(eContentsType select)
	{
		m_tabSelected = select;

		for (int i = 0; i < (int) eContentsType.Count; i++)
		{
			m_panelList[i].gameObject.SetActive(i == (int) m_tabSelected);
		}

		if (select == eContentsType.Shop)
		{
			UIPanelForeground.Instance.obNoticShopItem.SetActive(false);
		}
		else if (select == eContentsType.Quest)
		{
			if (m_arrCurrentQuest.Count <= 3)
			{
				GetPanelMainList((int) eContentsType.Quest).ResetPosition(m_panelList[(int) eContentsType.Quest].verticalScrollBar);
			}
		}
	}

	/// <summary>
	/// Unpacks the value built by CreateTalent. A type not listed adds nothing after the prefix.
	/// </summary>
	public static string GetTalentDesc()
	{
		string result = Localization.Get("Talent") + ": ";

		int point = UIPanelForeground._TalentPoint & 0xffff;
		int attr = (UIPanelForeground._TalentPoint >> 16);
		switch ((eBuffType) attr)
		{
			case eBuffType.Attack_Percent:
				result += string.Format("+{0} {1}%", Localization.Get("AttackPower"), point);
				break;
			case eBuffType.Health_Percent:
				result += string.Format("+{0} {1}%", Localization.Get("HealthPoint"), point);
				break;
			case eBuffType.HealthRegen:
				result += string.Format("+{0} {1}", Localization.Get("AutoRegen"), point);
				break;
			case eBuffType.Critical_Percent:
				result += string.Format("+{0} {1}%", Localization.Get("CriticalPoint"), point);
				break;
			case eBuffType.Critical_Damage:
				result += string.Format("+{0} {1}%", Localization.Get("CriticalPower"), point);
				break;
			case eBuffType.AttackSpeed:
				result += string.Format("+{0} {1}%", Localization.Get("AttackSpeed"), point);
				break;
			case eBuffType.Avoid_Percent:
				result += string.Format("+{0} {1}%", Localization.Get("AvoidPoint"), point);
				break;
			case eBuffType.ObtainGold_Percent:
				result += string.Format("+{0} {1}%", Localization.Get("ObtainGoldKill"), point);
				break;
		}

		return result;
	}


	/// <summary>
	/// Also switches the game mode to Normal on every refresh. The floor shows stage plus one, so
	/// stage 0 reads "1F". The currency labels update even without a player; the HP and attack
	/// labels need one.
	/// </summary>
	public void SetLabelUpdate()
	{
		GameRuns.Instance.m_gameMode = eGameMode.Normal;

		long coin = Define._coin.Long;
		int stone = Define._stoneCount.Int;
		int stage = Define._stage.Int + 1;
		int seal = Define._sealCount.Int;

		m_strGameMoney.text = coin.ToString("#,##0");
		m_strStoneNum.text = stone.ToString();
		m_strFloor.text = string.Format("{0}F", stage);
		m_strSealCount.text = string.Format("x {0}", seal);

		var plr = GPlayer.Instance;
		if (plr == null)
		{
			return;
		}

		long maxHP = plr.GetLastHealthPoint();
		long curHP = plr.healthPoint;
		long attPoint = plr.GetLastAttackPoint();

		m_sliderPlayerHP.value = (float) curHP / (float) maxHP;
		m_strPlayerHP.text = string.Format("{0}/{1}", curHP, maxHP);

		m_strAttPoint.text = attPoint.ToString();
		m_strHPPoint.text = maxHP.ToString();

		// Before the first rebirth the title is shown; afterwards PlayerName is shown with rebirth
		// count plus one.
		m_strPlayerName.text = (Define._abilityLv.At(0) == 0 ? Localization.Get("Title") : Localization.Get("PlayerName", Define._abilityLv.At(0) + 1));
	}

	/// <summary>
	/// Clicking the tab already open changes nothing, and opening Quest also starts a reset
	/// refresh. Any click checks the runtime timer; a full-page ad shows only for players who have
	/// made no purchase and have banners enabled.
	/// </summary>
	private void onClickTab(GameObject go)
	{
		for (int i = 0; i < (int) eContentsType.Count; i++)
		{
			if (go == m_btnTab[i] && m_tabSelected != (eContentsType) i)
			{
				ChangeTabSelect((eContentsType) i);
				if (i == (int) eContentsType.Quest)
				{
					GameRuns.Instance.m_panelMain.StartCoroutine("UpdateQuestMenu", true);
				}
				break;
			}
		}

		if (m_timerRuntime >= Define.ADMOB_FULLPAGE_TIME)
		{
			m_timerRuntime = 0;

			if (Define._ispurchase == 0 && Define._isEnableBanner)
			{
				AdMobManager.Instance.ShowFullPageAd();
			}
		}
	}

	public UIPanelMainList GetPanelMainList(int index)
	{
		return m_panelList[index].GetComponent<UIPanelMainList>();
	}

	/// <summary>
	/// Puts the colleague into the first slot that is empty and bought, spawns its prefab and sets
	/// the portrait. It rebuilds skills and the colleague order. Returns false when no such slot
	/// exists.
	/// </summary>
	public bool EmployMember(iColleague db)
	{
		int[] slotIdnr = Define._armyslotidnr.ToIntArray();
		for (int i = 0; i < slotIdnr.Length; i++)
		{
			if (slotIdnr[i] == 0 && Define._armyslotbuy.At(i) > 0)
			{
				Define._armyslotidnr.SetAt(i, db.ID);
				GameRuns.Instance.CreateColleaguePrefab(db.ID, true);
				// Army levels are indexed by colleague id minus one; above level 5 the other icon
				// is used.
				var tex = db.GetIcon(Define._armyLv.At(db.ID - 1) > 5);
				GetPanelMainList((int) eContentsType.Colleague).SetTeamEditorPortrait(i, tex);

				SkillManager.Instance.initialize();
				GameRuns.Instance.UpdateColleagueSequence();
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Clears the first slot holding this colleague, removes that slot's skill object, rebuilds the
	/// colleague order and saves.
	/// </summary>
	public void TeamOutMember(iColleague db)
	{
		int[] slotIdnr = Define._armyslotidnr.ToIntArray();
		for (int i = 0; i < slotIdnr.Length; i++)
		{
			if (slotIdnr[i] == db.ID)
			{
				Define._armyslotidnr.SetAt(i, 0);
				GetPanelMainList((int) eContentsType.Colleague).SetTeamEditorPortrait(i, null);

				SkillManager.Instance.initialize();
				SkillManager.Instance.RemoveSkillObject(i);
				GameRuns.Instance.UpdateColleagueSequence();

				Define.Instance.save_information();
				break;
			}
		}
	}

	/// <summary>
	/// Shows the heal tutorial for 5 s only when the first colleague's Idnr is 15; Update hides it
	/// again.
	/// </summary>
	public void EnableHealTutorial()
	{
		if (GameRuns.Instance.GetColleague.Count == 0 || GameRuns.Instance.GetColleague[0].Idnr != 15)
		{
			return;
		}

		m_obHealTutorial.SetActive(true);
		m_timerHealTutorial = 5f;
	}

	/// <summary>
	/// Orders panels by descending local y, so the panel highest on screen comes first.
	/// </summary>
	int CompareQuestPanel(GameObject a, GameObject b)
	{
		if (a.transform.localPosition.y > b.transform.localPosition.y)
		{
			return -1;
		}
		else if (b.transform.localPosition.y > a.transform.localPosition.y)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// In reset mode it waits in 0.1 s steps, up to 100 times (about 10 s), until no panel sits
	/// above y 0. It then sorts panels top to bottom and assigns quests by index; panels past the
	/// quest count keep their content. Without reset, each panel re-initialises itself.
	/// </summary>
	public IEnumerator UpdateQuestMenu(bool isReset = false)
	{
		var arrList = GetPanelMainList((int) eContentsType.Quest).arrList;
		if (isReset)
		{
			for (int i = 0; i < 100; i++)
			{
				bool isBreak = true;
				for (int j = 0; j < arrList.Count; j++)
				{
					if (arrList[j].transform.localPosition.y > 0)
					{
						isBreak = false;
						break;
					}
				}

				yield return new WaitForSeconds(0.1f);
				if (isBreak)
				{
					break;
				}
			}

			arrList.Sort(CompareQuestPanel);
		}

		for (int i = 0; i < arrList.Count; i++)
		{
			UIPanelContentQuest content = arrList[i].GetComponent<UIPanelContentQuest>();
			if (content != null)
			{
				if (isReset)
				{
					if (i < m_arrCurrentQuest.Count)
					{
						content.initialize(m_arrCurrentQuest[i].idnr);
					}
				}
				else
				{
					content.initialize();
				}
			}
		}

		arrList = null;
	}

	private void onClickShowState(GameObject go)
	{
		UIPanelStateShow panel = GameRuns.Instance.GetPanel<UIPanelStateShow>("PanelStateShow", true);
		panel.Show();
	}

	/// <summary>
	/// Needs the stored offline timestamp. Taking the reward deletes it and sets the per-burst coin
	/// value from the current stage, which starts Update's coin bursts.
	/// </summary>
	private void onClickReturnGame(GameObject go)
	{
		if (!PlayerPrefs.HasKey("CggI_tXHmwoQAhBD"))
		{
			return;
		}

		if (m_arbeitCoinCount > 0)
		{
			PlayerPrefs.DeleteKey("CggI_tXHmwoQAhBD");
			m_arbeitGold = GameRuns.Instance.GetCoinValue(Define._stage.Int);
		}
	}

	/// <summary>
	/// Asks GameRuns for a random quest id and offers it only when the id is positive; the notice
	/// hides either way.
	/// </summary>
	private void onClickNoticQuest(GameObject go)
	{
		int idnr = GameRuns.Instance.GetMissionWithRandom();
		if (idnr > 0)
		{
			UIPanelQuestComfirm panel = GameRuns.Instance.GetPanel<UIPanelQuestComfirm>("PanelQuestComfirm", true);
			panel.Show(UIPanelQuestComfirm.eType.Ask, idnr);
		}
		ShowQuestNotic(false);
	}

	private void onClickOption(GameObject go)
	{
		UIPanelPause panel = GameRuns.Instance.GetPanel<UIPanelPause>("PanelPause", true);
		panel.Show();
	}

	private void onClickShowDayQuest(GameObject go)
	{
		UIPanelDayQuest panel = GameRuns.Instance.GetPanel<UIPanelDayQuest>("PanelDayQuest", true);
		panel.Show();
	}

	private void onClickWingEditor(GameObject go)
	{
		UIPanelWing panel = GameRuns.Instance.GetPanel<UIPanelWing>("PanelWing", true);
		panel.Show();
	}

	/// <summary>
	/// The first click pauses the game and plays the prologue once, marked by the RankingPrologue
	/// key. Later clicks open the nickname panel if the PID or user name is empty, and the ranking
	/// otherwise.
	/// </summary>
	private void onClickRanking(GameObject go)
	{
		if (!PlayerPrefs.HasKey("RankingPrologue"))
		{
			GameRuns.Instance.SetGamePause(true);
			m_panelRankingStory = GameRuns.Instance.GetPanel<UIPanelScenario>("PanelRankingPrologue", true);
			m_panelRankingStory.Show();
			PlayerPrefs.SetInt("RankingPrologue", 1);
		}
		else
		{
			if (string.IsNullOrEmpty(Define._PID) || string.IsNullOrEmpty(Define._UserName))
			{
				UIPanelNickName panel = GameRuns.Instance.GetPanel<UIPanelNickName>("PanelNickName", true);
				panel.Show();
			}
			else
			{
				UIPanelRanking panel = GameRuns.Instance.GetPanel<UIPanelRanking>("PanelRanking", true);
				panel.Show();
			}
		}
	}

	private void onClickAccessory(GameObject go)
	{
		m_obAccessoryNotic.SetActive(false);

		UIPanelAccessory panel = GameRuns.Instance.GetPanel<UIPanelAccessory>("PanelAccessory", true);
		panel.Show();
	}

	/// <summary>
	/// Shows the loading bar and hides the button, so the inventory query cannot be sent twice.
	/// </summary>
	private void onClickQueryInventoryConsume(GameObject go)
	{
		GameRuns.Instance.ShowLoadingBar(true);
		m_btnQueryInventory.SetActive(false);
		GameRuns.Instance.ConsumeQueryInventoryProduct();
	}


	/// <summary>
	/// The order matches the m_btnTab and m_panelList indices; Count is the number of tabs and
	/// serves as the loop bound.
	/// </summary>
	public enum eContentsType
	{
		Quest,
		Evolution,
		Abillity,
		Colleague,
		Shop,

		Count
	}
}
