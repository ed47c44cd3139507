/*
 * Runs the single current enemy, which GameRuns exposes as Instance. OnEnable resets it and sets
 * health and attack from the stage or ranking formulas, cutting boss health by a wing buff. Each
 * Update either fades a dead enemy out and deactivates it, or rolls timed attacks on the player.
 * SetDamage lowers health and, on death, triggers drops, sounds and ranking points. Clip changes
 * are stored in m_changeanim and played in OnGUI under the current clip's prefix.
 */
using UnityEngine;
using EasyMotion2D;

public class GEnemy : GClient
{
	[SerializeField]
	private int m_idnr;
  public static int _KilledEnemyIdnr = 0;

  public GameObject m_obEffet;
	bool m_isDead = false;
	EasyMotion2D.SpriteRenderer m_renderer;
  /// <summary>
  /// Alpha lost per second once dead, so 0.4 fades out in 2.5 s. OnEnable resets it by mode, and
  /// CreateItem may lower it for boss or lucky kills.
  /// </summary>
  float m_alphaFactor = 0.4f;
	/// <summary>
	/// Seconds within each attack cycle at which an attack chance is rolled. Row 0 is used below
	/// stage 100 and row 1 from stage 100 on. The last entry always attacks and restarts the cycle,
	/// so cycles last 19 s and 15 s.
	/// </summary>
	static float[,] _AttackStageTime = new float[2, 4] {
		{ 5, 9, 15, 19 }, { 3, 5, 13, 15 } };

  /// <summary>
  /// m_timerDamage counts down the 0.3 s hit clip, and m_dmgSum gathers damage dealt while that
  /// clip is showing.
  /// </summary>
  float m_timerDamage = 0;
  long m_dmgSum;
  #region property
  public static GEnemy Instance
  {
    get { return GameRuns.Instance.GetEnemy; }
  }
  public int Idnr
  {
    get { return m_idnr; }
  }
  public bool isDead
  {
    get { return m_isDead; }
  }
  #endregion
  bool m_isDisable;
  public bool isDisable
  {
    get { return m_isDisable; }
    set { m_isDisable = value; }
  }

	void Awake() {}
  
  void Start()
  {
  }
  
  void OnEnable()
  {
    m_anim = GetComponent<SpriteAnimation>();
    m_renderer = GetComponent<EasyMotion2D.SpriteRenderer>();
    // Resets the enemy for reuse: full opacity, y pinned at -550, alive again, and fresh stats.
    m_renderer.color.a = 1;
    
    Vector3 v = transform.localPosition;
    v.y = -550;
    transform.localPosition = v;

    m_isDead = false;
    
    // m_idnr indexes the enemy table directly, with no -1 offset.
    StaticData.iEnemy data = StaticData.EnemyData.Instance.GetArrEnemy[m_idnr];
    long hp = 0;
    if(GameRuns.Instance.m_gameMode == GameDefine.eGameMode.Normal)
    {
      hp = CommonDefine.CalculationEnemyHealthPoint(GameDefine.Define._stage.Int);
    }
    else
    {
		  hp = CommonDefine.CalculationEnemyHealthPointForRanking();
    }

		// 스테이지 clear는 현재 stage에 +1이 더해져 있음.
		// Boss를 hp 감소.
		int stage = GameDefine.Define._stage.Int+1;
		// Every multiple of 100 is also a multiple of 10, so this matches every tenth stage.
		// Example: a buff point of 20 becomes 0.2 and cuts 10000 health to 8000.
		if (stage % 100 == 0 || stage % 10 == 0)
			{
			double bossHpDecrease = StaticData.WingData.Instance.GetBuffPoint(GameDefine.eBuffType.BossHPDecrease) * 0.01f;
			if (bossHpDecrease > 0)	{
				hp -= (long)(hp * bossHpDecrease);
			}
		}

    // Health and max health are both set after the boss cut, so the enemy starts full at the
    // reduced value.
    maxHealthPoint = healthPoint = hp;

    if(GameRuns.Instance.m_gameMode == GameDefine.eGameMode.Normal)
    {
      attPoint = CommonDefine.CalculationEnemyAttackPoint(this);
    }
    else
    {
		  attPoint = CommonDefine.CalculationEnemyAttackPointForRanking(this);
    }
    
    GameRuns.Instance.SetEnemyName(Localization.Get(data.NameCode));
    
    GameRuns.Instance.SetEnemyHPSlider(this);
    
    // Ranking enemies fade twice as fast, taking 1.25 s instead of 2.5 s.
    m_alphaFactor = (GameRuns.Instance.m_gameMode == GameDefine.eGameMode.Normal) ? 0.4f : 0.8f;
	}
	
	void OnDisable()
	{
		if(m_obEffet != null)
    {
      Destroy(m_obEffet);
      m_obEffet = null;
    }
	}

  public void SetLabelInfo()
  {
    StaticData.iEnemy data = StaticData.EnemyData.Instance.GetArrEnemy[m_idnr];
    GameRuns.Instance.SetEnemyName(Localization.Get(data.NameCode));
    
    GameRuns.Instance.SetEnemyHPSlider(this);
  }

	void Update()
	{
    if (GameDefine.Define._isPause)
    {
      return;
    }
    
		// A dead enemy skips attacks and fades. At zero alpha, Normal mode counts a day-quest
		// entry for table entries whose AppearanceType0 is 99, and then the object is deactivated.
		if(m_isDead)
		{
			m_renderer.color.a -= Time.deltaTime * m_alphaFactor;
			if(m_renderer.color.a <= 0)
			{
        m_renderer.color.a = 0;

        if(GameRuns.Instance.m_gameMode == GameDefine.eGameMode.Normal)
        {
          if(StaticData.EnemyData.Instance.GetArrEnemy[Idnr].AppearanceType0 == 99)
          {
            UIPanelDayQuest.IncreaseDayQuest(UIPanelDayQuest.eType.Nuclear);
          }
        }
        gameObject.SetActive(false);
        
			}
		}
    else
    {

      // A disabled enemy stays alive but does not attack.
      if(m_isDisable)
      {
        return;
      }
      
			CheckAttack();
		}
    
    // hit damage
    if(m_timerDamage > 0)
    {
      // This runs while dead or disabled too; when the timer expires, the idle clip is requested
      // through OnGUI.
      m_timerDamage -= Time.deltaTime;
      if(m_timerDamage <= 0)
      {
        m_timerDamage = 0;
        m_changeanim = "idle";
      }
    }
	}
  
  bool m_isRankingMob;
  public bool isRankingMob
  {
    get{ return m_isRankingMob; }
    set{ m_isRankingMob = value; }
  }
  
  /// <summary>
  /// Works only in Battle and checks once for each whole second crossed. Example on row 0: at
  /// second 9 the roll passes on 0-74 of 0-99, a 75% chance, and seconds not in the table do
  /// nothing. At the last entry per is 100, and Random.Range(0, 100) tops out at 99, so that roll
  /// always hits.
  /// </summary>
  void CheckAttack()
	{
    if(GPlayer.Instance.currentState != GPlayer.ePleyType.Battle)
    {
      return;
    }
    
    int beforeSecond = (int)m_timer;
		m_timer += Time.deltaTime;
    int nextSecond = (int)m_timer;
    
    if (beforeSecond != nextSecond)
    {
      int level = (GameDefine.Define._stage.Int < 100) ? 0 : 1;
      int per = 20;
      if (nextSecond == _AttackStageTime[level, 0])
      {
        per = 25;
      }
      else if (nextSecond == _AttackStageTime[level, 1])
      {
        per = 75;
      }
      else if (nextSecond == _AttackStageTime[level, 2])
      {
        per = 50;
      }
      else if (nextSecond == _AttackStageTime[level, 3])
      {
        per = 100;
        m_timer = 0f;
      }
      else
      {
        return;
      }

      if( Random.Range(0, 100) < per)
      {
				long point = attPoint;
				if(SkillManager.Instance.isRunSkill(GameDefine.eBuffType.EnemyAttackDown))
				{
					// For example, a percent of 0.3 turns an attack of 1000 into 700.
					float percent = SkillManager.Instance.GetSkillBufPercent(GameDefine.eBuffType.EnemyAttackDown, false);
					// Only this hit is lowered; attPoint keeps its value, so the reduction does not
					// compound.
					point -= (long)(point * percent);
				}

        // Under EnemySwoon a successful roll is spent with no damage, while the timer still
        // advances.
        if(SkillManager.Instance.isRunSkill(GameDefine.eBuffType.EnemySwoon))
        {
          return;
        }
        
				GPlayer.Instance.SetDamage(point);
			}
		}
	}
	
	/// <summary>
	/// Uses the first keyframe sprite of the second subcomponent in the first clip. The rect is
	/// centred on the renderer's x and starts at its y plus the sprite height: a renderer at (0,
	/// -550) with a 200x300 sprite gives x -100 and y -250.
	/// </summary>
	public Rect GetRect()
	{
		EasyMotion2D.Sprite spr = null;
		SpriteAnimationClip[] clip = SpriteAnimationUtility.GetAnimationClips(m_anim);
    
    if(clip.Length > 0
      && clip[0].subComponents.Length > 1
      && clip[0].subComponents[1].keyFrames.Length > 0
      )
    {
		  spr = clip[0].subComponents[1].keyFrames[0].sprite;
    }

		Rect r = spr.linkedImageRect;
		Vector3 v = m_renderer.transform.localPosition;
		return new Rect(v.x - r.width * 0.5f, v.y + r.height, r.width, r.height);
	}
	
	/// <summary>
	/// With the GetRect example this is (0, -250), the rect's y. A dead enemy returns zero.
	/// </summary>
	public Vector3 GetHeadPosition()
	{
		if(m_isDead)
		{
			return Vector3.zero;			
		}
		
		Rect r = GetRect();
		Vector3 v = m_renderer.transform.localPosition;
		return new Vector3(r.center.x, v.y + r.height, v.z);
	}
	
	/// <summary>
	/// r.center.y is the rect's y plus half its height, so the GetRect example gives -250 + 150 =
	/// -100.
	/// </summary>
	public Vector3 GetCenterPosition()
	{
		if(m_isDead)
		{
			return Vector3.zero;			
		}
		
		Rect r = GetRect();
		Vector3 v = m_renderer.transform.localPosition;
		return new Vector3(r.center.x, r.center.y, v.z);
	}
	
	public Vector3 GetPosition()
	{
		if(m_isDead)
		{
			return Vector3.zero;			
		}
		
		return m_renderer.transform.localPosition;
	}
	
	/// <summary>
	/// Both boss checks use _stage + 1: _stage 99 gives 100, which is true here and also for
	/// isNormalBossEnemy.
	/// </summary>
	public bool isBigBossEnemy()
	{ return ((GameDefine.Define._stage.Int + 1) % 100) == 0; }
	
	public bool isNormalBossEnemy()
	{ return ((GameDefine.Define._stage.Int + 1) % 10) == 0; }

	/// <summary>
	/// Returns 1 when this hit kills and 0 otherwise. Nothing happens while the enemy is dead or
	/// disabled, or when the player has no health left. Health is clamped to 0 on death, and the HP
	/// slider is refreshed on every applied hit.
	/// </summary>
	public int SetDamage(long damage, bool isDmgAct = true)
	{	
		int r = 0;
		if(m_isDead
       || GPlayer.Instance.healthPoint <= 0
       || m_isDisable
      )
		{
      return r;
    }
		
		healthPoint -= damage;
		if(healthPoint <= 0)
		{
      GEnemy._KilledEnemyIdnr = m_idnr;
			healthPoint = 0;
			m_isDead = true;
			
			CreateItem();
			
			r = 1;
			m_changeanim = "die";
      
      SkillManager.Instance.SetKeepTimeForced(GameDefine.eBuffType.EnemyAttackDown, 0.01f);
      
      if(GameRuns.Instance.m_gameMode == GameDefine.eGameMode.Normal)
      {
        bool isBossDie = isBigBossEnemy();
        GameRuns.Instance.play_wave(isBossDie ? "bossdie" : "enemydie", false);
        // A big boss kill offers the photo; its id is the floor, as the share text "Cleared {0}F" reads it.
        if(isBossDie) GameRuns.Instance.GetPanel<UIPanelPhotograph>("PanelPhotograph", true).Show(UIPanelPhotograph.eType.KillBoss, GameDefine.Define._stage.Int + 1);
      }
      else
      { 
        GameRuns.Instance.play_wave("enemydie", false);
        UIPanelRankingMain.Instance.totalKillCount++;
        // Ranking kills add 15 points for id 62 and 4 for any other id.
        UIPanelRankingMain.Instance.obtainPoint += m_idnr == 62 ? 15 : 4;
        UIPanelMain._isNeedLabelUpdate = true;
      }
      
      if(m_obEffet != null)
      {
        Destroy(m_obEffet);
        m_obEffet = null;
      }
		}
    else if(isDmgAct)
    {
      // A non-lethal hit shows the damage clip for 0.3 s; hits during that window only add to
      // m_dmgSum and do not restart the clip.
      m_dmgSum += damage;
      if(m_dmgSum > 0
        && m_timerDamage == 0
        )
      {
        m_dmgSum = 0;
        m_changeanim = "damage";
        m_timerDamage = 0.3f;
      }
    }
		GameRuns.Instance.SetEnemyHPSlider(this);
    return r;
  }
  
	/// <summary>
	/// Queues drops in GameRuns' drop list; ranking mobs and disabled enemies drop nothing. The
	/// tier follows the stage: every 100th stage is grade 2, every other 10th is grade 1, and the
	/// rest are grade 0. The int Random.Range excludes its upper bound, so the count runs from the
	/// grade's min up to one below its max.
	/// </summary>
	void CreateItem()
	{
    if(isRankingMob
      || isDisable
      )
    {
      return;
    }
    
		StaticData.DropData data = StaticData.DropData.Instance;
		
		int stage = GameDefine.Define._stage.Int + 1;
		
		int count = 0;
		
		int grade = 0;		
		if(stage % 100 == 0)
		{
			count = Random.Range(data.minCount[2], data.maxCount[2]);
			grade = 2;
		}
		else if(stage % 10 == 0)
		{
			count = Random.Range(data.minCount[1], data.maxCount[1]);
			grade = 1;
		}
		else
		{ 
			count = Random.Range(data.minCount[0], data.maxCount[0]); 
			grade = 0;
		}
		
		// This is a weighted pool, with each type added as many times as its per value. For
		// example, coin 6 and seal 2 make a pool of 8 in which coin has a 6 in 8 chance on the
		// first pick. Picked entries are removed, so no entry is drawn twice.
		System.Collections.Generic.List<int> pool = new System.Collections.Generic.List<int>();

		int coin = data.perCoin[grade];
		int accessory = data.perAccessory[grade];
		int seal = data.perSeal[grade];
    
    int stone = data.perStone[grade];
    
    
    // A full bag removes accessories from the pool and shows a notice.
    if(AccessoryManager.Instance.isBagFull())
    {
      accessory = 0;
      UISpeechBalloon.Instance.AddNormalSpeech(Localization.Get("BagFullMsg"), false, 8f);
    }
    
		for(int i=0; i<coin; i++)
		{
			pool.Add((int)GameDefine.eItemType.EnemyKillCoin);
		}
		
		for(int i=0; i<accessory; i++)
		{
			pool.Add((int)GameDefine.eItemType.Accessory);
		}
		
		for(int i=0; i<seal; i++)
		{
			pool.Add((int)GameDefine.eItemType.Seal);
		}
		
		for(int i=0; i<stone; i++)
		{
			pool.Add((int)GameDefine.eItemType.Stone);
		}
		
    // Kills of table entries with AppearanceType0 100000 set GItemCoin._isLuck, which doubles each
    // coin drawn and slows the fade.
    GItemCoin._isLuck = (StaticData.EnemyData.Instance.GetArrEnemy[m_idnr].AppearanceType0 == 100000);
    if(GItemCoin._isLuck)
    {
      m_alphaFactor = 0.27f;
    }
    else if(grade == 1)
    {
      m_alphaFactor = 0.35f;
    }
    else if (grade == 2)
    {
      m_alphaFactor = 0.30f;
    }
    
		for(int i=0; i<count; i++)
		{
			int pick = Random.Range(0, pool.Count);
			int item = pool[pick];
			pool.RemoveAt(pick);
			
			int times = 1;
			if(GItemCoin._isLuck && item == (int)GameDefine.eItemType.EnemyKillCoin)
			{
				times = 2;
			}
			
			for(int j=0; j<times; j++)
			{
				GameRuns.Instance.GetDropItem.Add(item);
			}
		}
		
		// Soul drops aim at the next evolution level, if the table has one. Each of up to
		// maxSoul[grade] rolls adds a soul only if it matches one of the three required types and
		// the owned count, plus souls dropped so far, is still below its cost; owning 9 of a cost
		// of 10 allows one more. Soul type 1 maps to Seoul01.
		if(GameDefine.Define._evolutionLv.Int + 1 < StaticData.EvolutionData.Instance.GetArrEvolution.Count)
		{
			StaticData.iEvolution ev = StaticData.EvolutionData.Instance.GetArrEvolution[GameDefine.Define._evolutionLv.Int + 1];
			
			int[] tType = { ev.Soul1Type, ev.Soul2Type, ev.Soul3Type };
			int[] tCost = { ev.Soul1Cost, ev.Soul2Cost, ev.Soul3Cost };
			
			
			
			int[] tOwned = {
				GameDefine.Define._seoulCount.At(0),
				GameDefine.Define._seoulCount.At(1),
				GameDefine.Define._seoulCount.At(2)
			};
			
			for(int i=0; i<StaticData.DropData.Instance.maxSoul[grade]; i++)
			{
				int soulType = StaticData.DropData.Instance.RandomEvolutionSoulType(grade);
				if(soulType == tType[0] && tOwned[0] < tCost[0])
				{
					GameRuns.Instance.GetDropItem.Add((int)GameDefine.eItemType.Seoul01 + soulType - 1);
					tOwned[0]++;
				}
				else if(soulType == tType[1] && tOwned[1] < tCost[1])
				{
					GameRuns.Instance.GetDropItem.Add((int)GameDefine.eItemType.Seoul01 + soulType - 1);
					tOwned[1]++;
				}
				else if(soulType == tType[2] && tOwned[2] < tCost[2])
				{
					GameRuns.Instance.GetDropItem.Add((int)GameDefine.eItemType.Seoul01 + soulType - 1);
					tOwned[2]++;
				}
			}
		}
    
    // Missions are updated after drops are queued, using this enemy's id.
    GameRuns.Instance.m_panelMain.UpdateMissionAfterKilledEnemy(m_idnr);
	}
	
	void OnGUI()
	{
    // Plays the pending clip by keeping the first 3 characters (Normal) or 4 (Ranking) of the
    // current clip name and appending m_changeanim: a clip starting "abc" with "die" plays
    // "abcdie". Clearing m_changeanim makes each request play once, and single-character names are
    // ignored.
    if(m_anim != null && m_changeanim != null && m_changeanim.Length > 1)
    {
      int prefixLen = (GameRuns.Instance.m_gameMode == GameDefine.eGameMode.Normal) ? 3 : 4;
      string clipName = m_anim.clip.name.Substring(0, prefixLen) + m_changeanim;
      m_changeanim = string.Empty;
      m_anim.Stop();
      m_anim.Play(clipName);
      m_isPlaying = true;
    }
	}
  
	void EndDie(SpriteAnimationEvent e){}
}
