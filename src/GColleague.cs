/*
 * Drives one allied army unit that follows the player and fires at the current enemy. initialize
 * picks the unit's data row and, through RenewalSequence and initPosition, places it behind the
 * player by its order among filled army slots. Update reads the player's state to request moves
 * and queue attacks, but SetAnim only records a pending state and clip; OnGUI applies it, so
 * m_currentstate changes only there. Attack clips raise StartAttack and EndAttack events, which
 * spawn a bullet through onAttack and then either replay the clip or return to idle. RunSkill
 * applies the unit's skill and tints this unit, every colleague or the player.
 */
using UnityEngine;
using EasyMotion2D;

public class GColleague : GClient
{
  public enum eActionType{ 
		Idle = 0
		, Move
		, Attack
	};

	/// <summary>
	/// Spacing per slot: the unit with sequence n keeps 80 * (n + 1) behind the player, so the
	/// first unit trails by 80 and the third by 240.
	/// </summary>
	const float _Distance = 80f;

	int m_idnr;

	int m_slotindex;

	/// <summary>
	/// m_currentstate is the state in force; m_changestate is the pending one written by SetAnim
	/// and copied over in OnGUI together with m_changeanim.
	/// </summary>
	eActionType m_currentstate;
	eActionType m_changestate;

	Vector3 m_playerPosition;
	int m_sequence;

	StaticData.iColleague m_data;
	float m_distance;
	/// <summary>
	/// Set when the current clip should restart on the next OnGUI, either after an attack ends with
	/// the enemy alive or on the StormSword tick.
	/// </summary>
	bool m_animRetry = false;

  #region property
  public int Idnr
	{
		get { return m_idnr; }
	}
	public StaticData.iColleague GetData
	{ get { return m_data; } }
  #endregion

  /// <summary>
  /// Accumulates time for the SkullWarrior 0.2 s attack tick in UpdateActionTimer.
  /// </summary>
  float m_timerExt;

	void Awake()
	{
    m_anim = GetComponent<SpriteAnimation>();
    m_render = GetComponent<EasyMotion2D.SpriteRenderer>();
    EasyMotion2D.SpriteRenderer r = m_anim.GetComponent<EasyMotion2D.SpriteRenderer>();
    r.depth = 109;
 }
	void Start()
	{
    // A unit spawned while a buff skill is already running picks up that skill's blend colour here
    // rather than waiting for RunSkill.
    CheckBuffBlend();
	}
	
	void OnDisable()
	{
		// Clears any InvokeAttack queued by CheckAttack, so a pending delayed attack is dropped
		// with the unit.
		CancelInvoke ();
	}
	
	/// <summary>
	/// Counts the filled slots (id &gt; 0) that come before this unit's own slot. Example: slots 3,
	/// 0, 5, 7 with m_idnr 7 give sequence 2, because 3 and 5 are counted and the empty 0 is
	/// skipped. If the id is in no slot, every filled slot is counted.
	/// </summary>
	public void RenewalSequence()
	{
		m_sequence = 0;
		for(int i=0; i<GameDefine.Define._armyslotidnr.GetSize(); i++)
		{
			int slotIdnr = GameDefine.Define._armyslotidnr.At(i);
			if(slotIdnr == m_idnr)
			{ 				
				break; 
			}
			else if(slotIdnr > 0)
			{ m_sequence++; }
		}
		initPosition();
	}

	/// <summary>
	/// idnr is 1-based, since row idnr-1 of the colleague table is used. RenewalSequence places the
	/// unit correctly only once the slot list holds this id.
	/// </summary>
	public void initialize(int idnr)
	{
    m_idnr = idnr;
		m_data = StaticData.ColleagueData.Instance.GetArrColleague[idnr-1];
		RenewalSequence();
	}
  
  /// <summary>
  /// Picks the buff tied to this army type and, if that skill is running, applies the blend colour
  /// from skill row m_idnr-1. StormSword and ArmySelfAttackSpeed tint this unit, ArmyAttackSpeed
  /// tints every colleague, and the rest tint the player. Only the first matching branch runs, so
  /// for WolfMan a running ArmySelfAttackSpeed takes precedence over AttackSpeed.
  /// </summary>
  protected void CheckBuffBlend()
  {
    GameDefine.eArmyType type = (GameDefine.eArmyType)m_idnr;
    if (type == GameDefine.eArmyType.SkullWarrior
        && SkillManager.Instance.isRunSkill(GameDefine.eBuffType.StormSword))
    {
      SetBuffBlendColor(GameDefine.eBuffType.StormSword, StaticData.SkillData.Instance.GetArrSkill[m_idnr - 1].BlendColor);
    }
    else if (type == GameDefine.eArmyType.Dracula
             && SkillManager.Instance.isRunSkill(GameDefine.eBuffType.ArmyAttackSpeed))
    {
      for (int i = 0; i < GameRuns.Instance.GetColleague.Count; ++i)
      {
        GColleague col = GameRuns.Instance.GetColleague[i];
        col.SetBuffBlendColor(GameDefine.eBuffType.ArmyAttackSpeed, StaticData.SkillData.Instance.GetArrSkill[m_idnr - 1].BlendColor);
      }
    }
    else if (type == GameDefine.eArmyType.WolfMan
             && SkillManager.Instance.isRunSkill(GameDefine.eBuffType.ArmySelfAttackSpeed))
    {
      SetBuffBlendColor(GameDefine.eBuffType.ArmySelfAttackSpeed, StaticData.SkillData.Instance.GetArrSkill[m_idnr - 1].BlendColor);
    }
    else if (type == GameDefine.eArmyType.FrozenCorpse
             && SkillManager.Instance.isRunSkill(GameDefine.eBuffType.Avoid_Percent))
    {
      GPlayer.Instance.SetBuffBlendColor(GameDefine.eBuffType.Avoid_Percent, StaticData.SkillData.Instance.GetArrSkill[m_idnr - 1].BlendColor);
    }
    else if (type == GameDefine.eArmyType.Dragon
             && SkillManager.Instance.isRunSkill(GameDefine.eBuffType.FinalDamageIncrease))
    {
      GPlayer.Instance.SetBuffBlendColor(GameDefine.eBuffType.FinalDamageIncrease, StaticData.SkillData.Instance.GetArrSkill[m_idnr - 1].BlendColor);
    }
    else if (type == GameDefine.eArmyType.Golem
             && SkillManager.Instance.isRunSkill(GameDefine.eBuffType.DamageBuff))
    {
      GPlayer.Instance.SetBuffBlendColor(GameDefine.eBuffType.DamageBuff, StaticData.SkillData.Instance.GetArrSkill[m_idnr - 1].BlendColor);
    }
    else if (type == GameDefine.eArmyType.NineFox
             && SkillManager.Instance.isRunSkill(GameDefine.eBuffType.Critical_Percent))
    {
      GPlayer.Instance.SetBuffBlendColor(GameDefine.eBuffType.Critical_Percent, StaticData.SkillData.Instance.GetArrSkill[m_idnr - 1].BlendColor);
    }
    else if (type == GameDefine.eArmyType.WolfMan
             && SkillManager.Instance.isRunSkill(GameDefine.eBuffType.AttackSpeed))
    {
      GPlayer.Instance.SetBuffBlendColor(GameDefine.eBuffType.AttackSpeed, StaticData.SkillData.Instance.GetArrSkill[m_idnr - 1].BlendColor);
    }
    else if (type == GameDefine.eArmyType.Minotaurus
             && SkillManager.Instance.isRunSkill(GameDefine.eBuffType.Critical_Damage))
    {
      GPlayer.Instance.SetBuffBlendColor(GameDefine.eBuffType.Critical_Damage, StaticData.SkillData.Instance.GetArrSkill[m_idnr - 1].BlendColor);
    }
    else if (type == GameDefine.eArmyType.Tororo
             && SkillManager.Instance.isRunSkill(GameDefine.eBuffType.Attack_Percent))
    {
      GPlayer.Instance.SetBuffBlendColor(GameDefine.eBuffType.Attack_Percent, StaticData.SkillData.Instance.GetArrSkill[m_idnr - 1].BlendColor);
    }
  }
  
	/// <summary>
	/// x is the player's x minus m_distance, so units line up to the left of the player; y is
	/// pinned at -550 and z keeps its current local value. Example: a player at x 100 with sequence
	/// 1 gives distance 160 and x -60.
	/// </summary>
	public void initPosition()
	{
		m_distance = _Distance * (m_sequence+1);
		
		Vector3 vecPlayer = GPlayer.Instance.GetPosition();
		Vector3 vec = transform.localPosition;
		
		vec.x = vecPlayer.x - m_distance;
		vec.y = -550;
		transform.localPosition = vec;
	}

	void Update()
	{
    // While paused, nothing moves, no attack is queued, and neither the buff colours nor the
    // action timer advance.
    if (GameDefine.Define._isPause)
    {
      return;
    }
    
		GPlayer plr = GPlayer.Instance;
		m_playerPosition = GPlayer.Instance.GetPosition();
		// States act on the value applied by the last OnGUI, so a SetAnim call made here takes
		// effect only after that OnGUI runs.
		switch(m_currentstate)
		{
		case eActionType.Idle:
			CheckMove(plr);
			CheckAttack(plr);
			break;
		case eActionType.Move:
			{
				Vector3 vpos = transform.localPosition;
				// The base step is 400 * 0.47 * 2 = 376 units per second, cut to 75.2 while the
				// player is out of battle. Movement only goes toward +x.
				float speed = (plr.currentState == GPlayer.ePleyType.OutBattle) ? 0.2f : 1f;
        vpos.x += Time.smoothDeltaTime * 400 * 0.47f * 2f * speed;
				// Stops on horizontal distance alone, while CheckMove starts a move on the full
				// vector distance. The new position is still written this frame even when Idle is
				// requested.
				if(Mathf.Abs(vpos.x - m_playerPosition.x) <= m_distance)
				{
					SetAnim(eActionType.Idle, "idle");
				}
				transform.localPosition = vpos;
			}break;
		// In Attack the unit only checks whether to start moving; it stays in Attack while the
		// player is in Battle, with EndAttack replaying the clip.
		case eActionType.Attack:
			CheckMove(plr);
			break;
    }
    
    UpdateBuffBlendColor();
    UpdateActionTimer();
	}
  
  /// <summary>
  /// Only SkullWarrior uses this. Every 0.2 s, while the player is in battle, the enemy is alive
  /// and StormSword runs, it fires a bullet directly and flags the attack clip to restart,
  /// independent of animation events.
  /// </summary>
  void UpdateActionTimer()
  {
    if(m_idnr == (int)GameDefine.eArmyType.SkullWarrior)
    {
      m_timerExt += Time.deltaTime;
      if(m_timerExt >= 0.2f)
      {
        m_timerExt = 0f;
				if(GPlayer.Instance.currentState == GPlayer.ePleyType.Battle)
				{
					if(GEnemy.Instance != null && GEnemy.Instance.healthPoint > 0)
					{
						if(SkillManager.Instance.isRunSkill(GameDefine.eBuffType.StormSword))
						{
							if(SkillManager.Instance.isRunSkill(GameDefine.eBuffType.StormSword))
								{
								// The clip name is set directly rather than through SetAnim, so
								// m_currentstate is left unchanged; OnGUI's retry branch plays it.
								m_currentanim = string.Format("Army{0:00}attack", m_data.ID - 1);
								
								m_animRetry = true;
								onAttack ();
								
							}
						}
					}
				}
			}
		}
  }
  
	/// <summary>
	/// Requests Move only while the player is appearing or out of battle and this unit is farther
	/// than m_distance from the player, measured as full vector distance.
	/// </summary>
	void CheckMove(GPlayer plr)
	{
		switch(plr.currentState)
		{
		case GPlayer.ePleyType.Appearance:
		case GPlayer.ePleyType.OutBattle:
      if ((plr.GetPosition() - transform.localPosition).magnitude > m_distance)
      {
        SetAnim(eActionType.Move, "move");
      }
			break;
		}
	}
	
	public void InvokeAttack()
	{
		SetAnim(eActionType.Attack, "attack");
	}
	
	/// <summary>
	/// Queues an attack only when the unit is not in Move, an enemy exists with health above 0, and
	/// the player is in Battle.
	/// </summary>
	void CheckAttack(GPlayer plr)
	{
    GEnemy enemy = GEnemy.Instance;
    if (m_currentstate == eActionType.Move
        || enemy == null || enemy.healthPoint <= 0
      )
    {
      return;
    }
    
		switch(plr.currentState)
		{
		case GPlayer.ePleyType.Battle:
			// The random delay of up to 1.5 s staggers the units so they don't all open fire on
			// the same frame; one delayed attack is queued at a time.
			if (!IsInvoking("InvokeAttack")) Invoke("InvokeAttack", UnityEngine.Random.Range(0, 1.5f));
			break;
		}
	}
	
  /// <summary>
  /// Builds the clip name from the data ID minus one, padded to two digits: ID 3 with "move" gives
  /// "Army02move".
  /// </summary>
  public string GetAnimString(string strName)
  {
    return string.Format("Army{0:00}{1}", m_data.ID - 1, strName);
  }

	/// <summary>
	/// Only records the request. A request for the state already in force is ignored, but a newer
	/// request for a different state overwrites an older pending one.
	/// </summary>
	protected void SetAnim(eActionType eType, string strName)
	{
    string name = GetAnimString(strName);
    if (eType != m_currentstate)
    {
      m_changestate = eType;
      m_changeanim = name;
    }
	}
	
	/// <summary>
	/// Applies the pending state and clip when the pending name differs from the playing one, and
	/// sets attack clip speed from the player's army attack speed for this id. The name comparison
	/// keeps repeated OnGUI calls within one frame from restarting the clip.
	/// </summary>
	void OnGUI()
	{
    if(m_anim != null)
    {
      if (!string.IsNullOrEmpty(m_changeanim) && m_changeanim != m_currentanim)
      {
        m_currentstate = m_changestate;
        m_currentanim = m_changeanim;
        m_anim.Stop();
        m_anim.Play(m_changeanim);
        if (m_currentanim != null && m_currentanim.Contains("attack"))
        {
          m_anim[m_currentanim].speed = GPlayer.Instance.GetLastArmyAttackSpeed(m_idnr);
        }
        m_isPlaying = true;
      }

      AnimationValidation();
    }

    // Replays the current clip from the start, which keeps attacks looping while the enemy lives,
    // and reapplies the attack speed.
    if (m_animRetry)
    {
      m_animRetry = false;
      m_anim.Stop();
      m_anim.Play(m_currentanim);
      
      if (m_currentanim != null && m_currentanim.Contains("attack"))
      {
        m_anim[m_currentanim].speed = GPlayer.Instance.GetLastArmyAttackSpeed(m_idnr);
      }
    }
	}
  
  /// <summary>
  /// Uses skill row m_idnr-1 and the colleague level. The first block only plays the shared button
  /// sound, the second tints the player for player-targeted buffs, and the switch applies the
  /// effect itself. Types the switch does not list still get the sound and colour. Labels are
  /// refreshed at the end.
  /// </summary>
  public void RunSkill()
  {
    GPlayer plr = GPlayer.Instance;
    
    StaticData.iSkill data = StaticData.SkillData.Instance.GetArrSkill[m_idnr-1];
		int lv = GPlayer.Instance.GetLastColleagueLv(m_idnr, true);
		GameDefine.eBuffType type = (GameDefine.eBuffType)data.BuffType;
    if (type == GameDefine.eBuffType.StormSword
        || type == GameDefine.eBuffType.Avoid_Percent
        || type == GameDefine.eBuffType.Health_Percent
        || type == GameDefine.eBuffType.ArmyAttackSpeed
        || type == GameDefine.eBuffType.Critical_Percent
        || type == GameDefine.eBuffType.AttackSpeed
        || type == GameDefine.eBuffType.Critical_Damage
        || type == GameDefine.eBuffType.RobCoin
        || type == GameDefine.eBuffType.FinalDamageIncrease
        || type == GameDefine.eBuffType.DamageBuff
        || type == GameDefine.eBuffType.Attack_Percent
      )
    {
      GameRuns.Instance.play_wave("button_skill", false);
    }
    
    if (type == GameDefine.eBuffType.Avoid_Percent
        || type == GameDefine.eBuffType.FinalDamageIncrease
        || type == GameDefine.eBuffType.DamageBuff
        || type == GameDefine.eBuffType.Critical_Percent
        || type == GameDefine.eBuffType.AttackSpeed
        || type == GameDefine.eBuffType.Critical_Damage
        || type == GameDefine.eBuffType.Attack_Percent
      )
    {
      GPlayer.Instance.SetBuffBlendColor(type, StaticData.SkillData.Instance.GetArrSkill[m_data.ID-1].BlendColor);
    }
		switch(type)
		{
		case GameDefine.eBuffType.Heal:
			{
          GameRuns.Instance.play_wave("skill_army07", false);
          
          GameObject obj = GameRuns.Instance.GetMemPoolObjectFromResource("Prefabs/Potionef");
          obj.transform.localPosition = plr.GetPosition();
          obj.transform.localScale = Vector3.one;
          OnceAnimation once = obj.GetComponent<OnceAnimation>();
          if (once != null)
          {
            once.initialize(false);
            once.m_obFollowObject = plr.gameObject;
          }
          
				// 회복
				float point = (data.NormalPoint + (data.UpgradePoint * lv)) * 0.01f;
				// This is a percent of max health: NormalPoint 10, UpgradePoint 2 and level 5 give
				// 0.20, so with max 5000 and current 4500 the sum 5500 is capped to 5000.
				long hp = plr.healthPoint + (long)(plr.maxHealthPoint * point);
				if(hp >= plr.maxHealthPoint)
				{ hp = plr.maxHealthPoint; }
				plr.healthPoint = hp;
			}break;
		case GameDefine.eBuffType.RobCoin:
			{
				// Unlike the heal, this factor is not scaled by 0.01: a stage coin value of 100
				// with NormalPoint 3, UpgradePoint 1 and level 2 yields 500, paid as one big coin
				// placed at the origin.
				long amount = GameRuns.Instance.GetCoinValue(GameDefine.Define._stage.Int) * (data.NormalPoint + (data.UpgradePoint * lv));
				
        GameObject obj = GameRuns.Instance.GetMemPoolObjectFromResource("Prefabs/ItemCoinBig"); 
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
				GItemCoin item = obj.GetComponent<GItemCoin>();
        item.initialize(amount);
				item.isCoinBig = true;
			}break;
		case GameDefine.eBuffType.ArmyAttackSpeed:
			for(int i=0; i<GameRuns.Instance.GetColleague.Count; i++)
			{
				GColleague col = GameRuns.Instance.GetColleague[i];
        col.SetBuffBlendColor(type, StaticData.SkillData.Instance.GetArrSkill[m_data.ID-1].BlendColor);
			}
			break;
      
		case GameDefine.eBuffType.ArmySelfAttackSpeed:
      SetBuffBlendColor(type, StaticData.SkillData.Instance.GetArrSkill[m_data.ID-1].BlendColor);
			break;
      
		case GameDefine.eBuffType.StormSword:
      GameRuns.Instance.play_wave("skill_army00", false);
      
			// The sword effect spawns 50 units below the enemy's head point; GetHeadPosition
			// returns zero for a dead enemy.
			Vector3 v = GEnemy.Instance.GetHeadPosition();
			v.y -= 50;
			GameRuns.Instance.CreateGameObject("Prefabs/Army00skill", v, Vector3.one);
      SetBuffBlendColor(type, StaticData.SkillData.Instance.GetArrSkill[m_data.ID-1].BlendColor);
			break;
		case GameDefine.eBuffType.Meteo:
			{
        GameRuns.Instance.play_wave("skill_army12", false);
        
				GameObject obj = GameRuns.Instance.CreateGameObject("Prefabs/Army12skill", 
                           GEnemy.Instance.GetPosition(),
                           UnityEngine.Vector3.one);
        
        // No damage is dealt here; the effect's animation event calls onAttackMeteoAnimation, so
        // the hit lands when the clip reaches that event.
        OnceAnimation once = obj.GetComponent<OnceAnimation>();
        if (once != null)
        {
          once.onEventAnimation = onAttackMeteoAnimation;
        }
			}break;
			
		}
    
		GameRuns.Instance.SetLabelUpdate();
  }
   
  /// <summary>
  /// In Ranking mode the hit is dropped while the panel reports the enemy is being destroyed.
  /// Damage is the player's attack times the skill percent (2000 at 0.5 gives 1000), applied with
  /// isDmgAct false so the enemy does not play its hit clip.
  /// </summary>
  void onAttackMeteoAnimation(string strName)
  {
    if(GameRuns.Instance.m_gameMode == GameDefine.eGameMode.Ranking)
    {
      UIPanelRankingMain panel = GameRuns.Instance.GetPanel<UIPanelRankingMain>("PanelRankingMain", true);
      if(panel.isDestoringEnemy())
      {
       return;
      }
    }
    
    StaticData.iSkill data = StaticData.SkillData.Instance.GetArrSkill[m_idnr-1];
    int lv = GPlayer.Instance.GetLastColleagueLv(m_idnr, true);
    float percent = (data.NormalPoint + (data.UpgradePoint * lv)) * 0.01f;
    long atk = (long)(GPlayer.Instance.GetLastAttackPoint(false) * percent);
    GEnemy.Instance.SetDamage(atk, false);
    
    UIPanelEffect.Instance.CreateDamageFont00(atk);

		GameRuns.Instance.m_cameraShake.PlayObjectShake(GPlayer.Instance.GetMainCamera, GPlayer.Instance.GetLayerCamera0, 0);
  }
  
	/// <summary>
	/// Damage is a percent of the player's attack: AttackPower 50, AttackPowerUP 5 and level 2 give
	/// 60%, so an attack of 1000 becomes 600. The bullet spawns at an offset from the unit, and the
	/// offset is larger for Dragon.
	/// </summary>
	void onAttack()
	{
    if (GameDefine.Define._isPause)
    {
      return;
    }
    
		int lv = GPlayer.Instance.GetLastColleagueLv(m_data.ID, false);
		long lastAtk = GPlayer.Instance.GetLastAttackPoint(false);
		attPoint = (long)(lastAtk * ((m_data.AttackPower + (m_data.AttackPowerUP * lv))* 0.01f));
		
		Vector3 pos = transform.localPosition;
		
		if(m_data.ID == (int)GameDefine.eArmyType.Dragon)
		{ 
      pos.x += 70;
      pos.y += 53;
		}
		else
		{
      pos.x += 35;
      pos.y += 40;
		}

    int armyIdx = m_data.ID - 1;
    string efPath = string.Format("Prefabs/Army{0:00}ef", armyIdx);
    // Above MAX_ARMYLV, indices 0, 5, 8, 10 and 13 switch to the Armyx prefab (index 5 gives
    // "Prefabs/Armyx05ef"); all other indices keep the normal prefab.
    if(GameDefine.Define._armyLv.At(armyIdx) > GameDefine.Define.MAX_ARMYLV)
    {
      if(armyIdx == 0 || armyIdx == 5 || armyIdx == 8 ||  armyIdx == 10 ||  armyIdx == 13)
      {
        efPath = string.Format("Prefabs/Armyx{0:00}ef", armyIdx);
      }
    }
    
    GameObject obj = GameRuns.Instance.GetMemPoolObjectFromResource(efPath);
    GBullet bullet = obj.GetComponent<GBullet>();      
		bullet.transform.localPosition = pos;
    bullet.initialize(m_data.ID, attPoint);
	}
	
	/// <summary>
	/// Animation event from the attack clip. SkullWarrior under StormSword skips it because
	/// UpdateActionTimer fires on its own tick.
	/// </summary>
	void StartAttack(SpriteAnimationEvent e)
	{
		if(m_idnr == (int)GameDefine.eArmyType.SkullWarrior
       && SkillManager.Instance.isRunSkill(GameDefine.eBuffType.StormSword)
      )
		{
			return;
		}
    onAttack();
	}
  
	/// <summary>
	/// Animation event at clip end: with a live enemy the same clip replays on the next OnGUI,
	/// otherwise Idle is requested.
	/// </summary>
	void EndAttack(SpriteAnimationEvent e)
	{		
    GEnemy enemy = GEnemy.Instance;
    if (enemy != null && enemy.healthPoint > 0)
    {
      m_animRetry = true;
    }
    else
    {
			SetAnim(eActionType.Idle, "idle");
    }
	}
}
