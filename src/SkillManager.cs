/*
 * Tracks how long each skill stays active ("keep") and how long it cools down, in two 30-entry
 * arrays indexed by skill id, and drives the on-screen skill buttons from them. Each Update maps
 * the four army-slot ids from GameDefine.Define._armyslotidnr to buttons 0–3 and id 29 to button
 * 4. It counts the timers down, refreshes each button's bar and label, and saves through
 * save_information_skilltime when a timer runs out. onClickSkill, called from UISkillButton,
 * starts the timers and spawns effect objects, whose animation callbacks apply damage or instant
 * kills. The arrays round-trip as JSON float arrays through the ToJson/FromJson methods and are
 * also saved on app pause while any timer runs.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class SkillManager : MonoBehaviour
{
    /// <summary>
    /// Assigned only by the Instance getter, which builds its own GameObject on first access.
    /// </summary>
    private static SkillManager m_instance = null;
    /// <summary>
    /// Both timer arrays are indexed by skill id, so every slot id and the action-skill id 29 must
    /// be below this.
    /// </summary>
    private const int MAX_SCOUNT = 30;
    /// <summary>
    /// Stopped and cleared when a RobAlarm skill's keep time ends.
    /// </summary>
    private AudioClip m_skill01Clip;
    /// <summary>
    /// Raised on resume so that the next unpaused Update calls ApplyLeaveTime exactly once.
    /// </summary>
    private bool m_isNeedUpdate = false;

    /// <summary>
    /// Remaining active seconds per skill id. A value of 0 means the skill is not running.
    /// </summary>
    private float [] m_timer_keep = new float[MAX_SCOUNT];
    /// <summary>
    /// Remaining cooldown seconds per skill id. A value of 0 means the skill is ready.
    /// </summary>
    private float [] m_timer_cool = new float[MAX_SCOUNT];
    /// <summary>
    /// Snapshot of the four slot ids, refreshed at the start of every Update pass.
    /// </summary>
    private int [] m_slotIndexer = new int[4];

    public static SkillManager Instance
    {
        get
        {
            // On first access it creates a GameObject named SkillManager, adds this component and
            // marks it to survive scene loads.
            if( m_instance == null ) {
                GameObject go = new GameObject("SkillManager");
                m_instance = go.AddComponent<SkillManager>();
                GameObject.DontDestroyOnLoad(go);
            }
            return m_instance;
        }
    }

	void OnApplicationPause(bool paused) {
        if( paused ) {
            // Stores the pause moment as DateTime.ToBinary ticks, written as a string under a
            // fixed PlayerPrefs key.
            PlayerPrefs.SetString("CggI_tXHmwoQAhBI", System.DateTime.Now.ToBinary().ToString());

            // The break makes the save run at most once, and only if some timer is still running.
            for(int i=0; i<MAX_SCOUNT; ++i) {
                if( m_timer_keep[i] > 0f || m_timer_cool[i] > 0f ) {
                    GameDefine.Define.Instance.save_information_skilltime();
                    break;
                }
            }
        }
        else {
            m_isNeedUpdate = true;
        }
	}

    void Awake()
    {

	}

    void Start()
    {
	}

    /// <summary>
    /// Pushes the current timers into the four slot buttons and the action button. Button 4 always
    /// reads skill id 29. An empty slot (id 0) reads entry 0, and its button hides itself.
    /// </summary>
    public void initialize()
    {
        int index = 0;
        for(int i=0; i<4; ++i) {
            index = GameDefine.Define._armyslotidnr.At(i);
            GameRuns.Instance.GetSkillButton(i).initialize(m_timer_keep[index], m_timer_cool[index]);
        }

        index = 29;
        GameRuns.Instance.GetSkillButton(4).gameObject.SetActive(true);
        GameRuns.Instance.GetSkillButton(4).initialize(m_timer_keep[index], m_timer_cool[index]);
    }

    /// <summary>
    /// Running timers are set to 0.01 rather than 0. This keeps them above zero, so the next Update
    /// still counts them down and runs the normal expiry path: button reset, RemoveSkillObject and
    /// save.
    /// </summary>
    public void EmptyTime()
    {
        for(int i=0; i<MAX_SCOUNT; ++i) {
            if( m_timer_keep[i] > 0f ) {
                m_timer_keep[i] = 0.01f;
            }
            if( m_timer_cool[i] > 0f ) {
                m_timer_cool[i] = 0.01f;
            }
        }
    }

    /// <summary>
    /// Returns true if any slotted skill with a positive keep timer has the given buff type. Ids of
    /// 0 or less are empty slots. Skill data is zero-based, hence the id-1 lookup.
    /// </summary>
    public bool isRunSkill(GameDefine.eBuffType type)
    {
        for(int i=0;i<4;++i) {
            int index = GameDefine.Define._armyslotidnr.At(i);
            if( index <= 0 ) {
                continue;
            }
            if( m_timer_keep[index] > 0f ) {
                StaticData.iSkill skilldata = StaticData.SkillData.Instance.GetArrSkill[index-1];
                if( skilldata.BuffType == (int)type ) {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns 1.0 when no active slotted skill has the type. Otherwise it returns (NormalPoint +
    /// UpgradePoint × level) × 0.01 for the first match; for example NormalPoint 20, UpgradePoint 5
    /// and level 3 give 0.35.
    /// </summary>
    public float GetSkillBufPercent(GameDefine.eBuffType type, bool isCutLv5=false)
    {
        float ret = 1.0f;
        for(int i=0;i<4;++i) {
            int index = GameDefine.Define._armyslotidnr.At(i);
            if( index <= 0 ) {
                continue;
            }
            if( m_timer_keep[index] > 0f ) {
                StaticData.iSkill skilldata = StaticData.SkillData.Instance.GetArrSkill[index-1];
                if( skilldata.BuffType == (int)type ) {
                    int colleagueLv = GPlayer.Instance.GetLastColleagueLv(index, isCutLv5);
                    ret = (skilldata.NormalPoint + (skilldata.UpgradePoint * colleagueLv)) * 0.01f;
                    break;
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Only removes the pause timestamp if it exists. No elapsed time is applied to the timers
    /// here.
    /// </summary>
    void ApplyLeaveTime()
    {
        if( PlayerPrefs.HasKey("CggI_tXHmwoQAhBI") ) {
            PlayerPrefs.DeleteKey("CggI_tXHmwoQAhBI");
        }
    }

	void Update()
    {
        // Skips the whole frame while the game is paused or when no GameRuns instance exists.
        if( GameDefine.Define._isPause || !GameRuns.Instance ) {
            return;
        }
        if( m_isNeedUpdate ) {
            m_isNeedUpdate = false;

            ApplyLeaveTime();
        }

        for(int i=0; i<4; ++i) {
            m_slotIndexer[i] = GameDefine.Define._armyslotidnr.At(i);
        }

        bool isUpdatedPrefs = false;
        float deltaTime = Time.deltaTime;
        // Caps the decrement at 0.1 s, so a frame that took 0.5 s removes only 0.1 s from each
        // timer.
        if( deltaTime > 0.1f ) {
            deltaTime = 0.1f;
        }
        // Finds the button for skill id i. The first matching slot wins. Id 29 maps to button 4
        // only when no slot holds 29. With index -1 the timers still run, but no button is
        // updated.
        for(int i=0; i<MAX_SCOUNT; ++i) {
            int index = -1;
            if( i == m_slotIndexer[0] ) {
                index = 0;
            }
            else if( i == m_slotIndexer[1] ) {
                index = 1;
            }
            else if( i == m_slotIndexer[2] ) {
                index = 2;
            }
            else if( i == m_slotIndexer[3] ) {
                index = 3;
            }
            else if( i == 29 ) {
                index = 4;
            }

            if( m_timer_keep[i] > 0f ) {
                // Keeps the whole seconds so the label redraws only when they change: 13.01 →
                // 12.99 redraws, while 12.98 → 12.95 does not.
                int prevSeconds = (int)m_timer_keep[i];
                m_timer_keep[i] -= deltaTime;
                if( index > -1 ) {
                    // Any remaining time of 3600 s or more is replaced with the button's computed
                    // maximum.
                    if( m_timer_keep[i] >= 3600f ) {
                        m_timer_keep[i] = GameRuns.Instance.GetSkillButton(index).GetKeepTimeMax();
                    }
                    GameRuns.Instance.GetSkillButton(index).UpdateTimeProgress(m_timer_keep[i], 0f);
                    if( prevSeconds != (int)m_timer_keep[i] ) {
                        GameRuns.Instance.GetSkillButton(index).UpdateTimeLabel(m_timer_keep[i], 0f);
                    }
                }

                // On expiry the timer is clamped to 0 and a save is flagged. The button is reset
                // without reloading its texture, and the skill's lingering effects are removed.
                if( m_timer_keep[i] <= 0f ) {
                    isUpdatedPrefs = true;
                    m_timer_keep[i] = 0f;
                    if( index > -1 ) {
                        GameRuns.Instance.GetSkillButton(index).initialize(m_timer_keep[i], m_timer_cool[i], false);
                        RemoveSkillObject(index);
                    }
                }
            }
            if( m_timer_cool[i] > 0f ) {
                int prevSeconds = (int)m_timer_cool[i];
                m_timer_cool[i] -= deltaTime;
                if( index > -1 ) {
                    if( m_timer_cool[i] >= 3600f ) {
                        m_timer_cool[i] = GameRuns.Instance.GetSkillButton(index).GetCoolTimeMax();
                    }
                    GameRuns.Instance.GetSkillButton(index).UpdateTimeProgress(0f, m_timer_cool[i]);
                    // The cooldown label is written only while no keep time is left, so the active
                    // countdown keeps the label.
                    if( prevSeconds != (int)m_timer_cool[i] && m_timer_keep[i] <= 0f ) {
                        GameRuns.Instance.GetSkillButton(index).UpdateTimeLabel(0f, m_timer_cool[i]);
                    }
                }

                // When the cooldown ends, the button is reset and its enabled state is worked out
                // again from the player's current state.
                if( m_timer_cool[i] <= 0f ) {
                    isUpdatedPrefs = true;
                    m_timer_cool[i] = 0f;
                    if( index > -1 ) {
                        GameRuns.Instance.GetSkillButton(index).initialize(0f, m_timer_cool[i], false);
                        GameRuns.Instance.GetSkillButton(index).ChangeButtonEnable(index, GPlayer.Instance.currentState);
                    }
                }
            }
        }

        // Saves at most once per frame, however many timers ended.
        if( isUpdatedPrefs ) {
            GameDefine.Define.Instance.save_information_skilltime();
        }

        UpdateAutoSkillRun();
    }

    /// <summary>
    /// Builds up frame time until it reaches one second; it is then reset to 0, so any time past
    /// one second is dropped.
    /// </summary>
    float m_timerAutoSkillRun = 0f;
    /// <summary>
    /// Once per second, checks the slots in order. It clicks the first one whose skill is ready
    /// (cooldown exactly 0), whose army level at id-1 is above 5, and whose entry at position id in
    /// a PlayerPrefsX int array is positive. The break fires at most one skill per check, and
    /// onClickSkill still applies isSkillCanRun.
    /// </summary>
    void UpdateAutoSkillRun()
    {
        m_timerAutoSkillRun += Time.deltaTime;
        if( m_timerAutoSkillRun >= 1f ) {
            m_timerAutoSkillRun = 0f;
            for(int slot_index=0; slot_index < 4; ++slot_index ) {
                int idnr = GameDefine.Define._armyslotidnr.At(slot_index);
                UISkillButton skillButton = GameRuns.Instance.GetSkillButton(slot_index);
                if( !skillButton ) {
                    continue;
                }
                if( idnr <= 0 || m_timer_cool[idnr] != 0f || GameDefine.Define._armyLv.At(idnr-1) <= 5 ) {
                    continue;
                }

                int [] autoRun = PlayerPrefsX.GetIntArray("CggI_tXHmwoQAhCB");
                if( autoRun[idnr] > 0 ) {
                    skillButton.onClickSkill(null);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Runs when the Army01skill animation ends. The kill chance is percent%, since
    /// Random.Range(0,100) returns 0–99; a percent of 15 succeeds on 15 of 100 values. It uses
    /// skill data entry 1 and the colleague level of id 2.
    /// </summary>
    void didEndOnceAnimation(string strName)
    {
        bool isKilled = false;
        if( strName.Contains("Army01skill") ) {
            GEnemy enemy = GEnemy.Instance;
            if( enemy && enemy.healthPoint > 0L ) {
                int colleagueLv = GPlayer.Instance.GetLastColleagueLv(2, true);
                StaticData.iSkill skilldata = StaticData.SkillData.Instance.GetArrSkill[1];
                int percent = skilldata.NormalPoint + (skilldata.UpgradePoint * colleagueLv);

                // Bosses can never be killed this way; they, and failed rolls, get the miss
                // effect. The damage of max health + 100 ensures the kill.
                if( !enemy.isNormalBossEnemy()
                && !enemy.isBigBossEnemy()
                && UnityEngine.Random.Range(0, 100) < percent ) {
                    isKilled = true;
                    enemy.SetDamage(enemy.maxHealthPoint + 100L, true);
                }
                else {
                    GameRuns.Instance.CreateGameObject("Prefabs/Missef2x", GEnemy.Instance.GetPosition(), new Vector3(2f, 2f));
                }
            }
            if( isKilled && GameDefine.Define._enablequality && GEnemy.Instance != null ) {
                GameRuns.Instance.CreateGameObject("Prefabs/Army01SkillEft", new Vector3(2f, 1.04f, 0f), Vector3.one);
            }
        }
    }

    /// <summary>
    /// Chooses effects from the buff type of the army's skill, looked up at Idnr-1. AtOnceDeath and
    /// EnemySwoon hand their gameplay to animation callbacks. Health_Percent changes health at
    /// once. EnemyAttackDown spawns nothing.
    /// </summary>
    void CreateSkillObject(GColleague army)
    {
        GameRuns gameRuns = GameRuns.Instance;
        switch(StaticData.SkillData.Instance.GetArrSkill[army.Idnr-1].BuffType) {
            case (int)GameDefine.eBuffType.AtOnceDeath: {
                Vector3 effectPosition = GEnemy.Instance.GetHeadPosition();
                GameRuns.Instance.play_wave("skill_army01");
                GameObject gob = gameRuns.CreateGameObject("Prefabs/Army01skill", effectPosition, Vector3.one);
                OnceAnimation oa = gob.GetComponent<OnceAnimation>();
                if( oa != null ) {
                    oa.onEndAnimation = didEndOnceAnimation;
                }
                break;
            }
            case (int)GameDefine.eBuffType.Attack_Percent:
            case (int)GameDefine.eBuffType.DamageBuff: {
                if( GameDefine.Define._enablequality ) {
                    GameRuns.Instance.CreateGameObject("Prefabs/BuffEft", GPlayer.Instance.GetPosition(), Vector3.one);
                }
                break;
            }
            case (int)GameDefine.eBuffType.Critical_Percent:
            case (int)GameDefine.eBuffType.Critical_Damage:
            case (int)GameDefine.eBuffType.Avoid_Percent:
            case (int)GameDefine.eBuffType.AttackSpeed:
            case (int)GameDefine.eBuffType.FinalDamageIncrease: {
                if( GameDefine.Define._enablequality ) {
                    GameRuns.Instance.CreateGameObject("Prefabs/BuffEft", GPlayer.Instance.GetPosition(), Vector3.one);
                }
                break;
            }
            case (int)GameDefine.eBuffType.ArmyAttackSpeed: {
                foreach(GColleague col in GameRuns.Instance.GetColleague) {
                    GameRuns.Instance.CreateGameObject("Prefabs/BuffEft", col.transform.localPosition, new Vector3(0.7f, 0.7f, 0.7f));
                }
                break;
            }
            case (int)GameDefine.eBuffType.ArmySelfAttackSpeed: {
                GameRuns.Instance.CreateGameObject("Prefabs/BuffEft", army.transform.localPosition, new Vector3(0.7f, 0.7f, 0.7f));
                break;
            }
            case (int)GameDefine.eBuffType.EnemyAttackDown: {
                break;
            }
            case (int)GameDefine.eBuffType.Health_Percent: {
                Vector3 effectPosition = GPlayer.Instance.GetPosition();
                effectPosition.y += 60f;
                GameRuns.Instance.play_wave("skill_army04");
                GameObject gob = gameRuns.CreateGameObject("Prefabs/Army04skill", effectPosition, Vector3.one);
                OnceAnimation oa = gob.GetComponent<OnceAnimation>();
                if( oa != null ) {
                    oa.m_obFollowObject = GPlayer.Instance.gameObject;
                }

                // Adds the gap between GetLastHealthPoint and maxHealthPoint: a last value of 1200
                // over a max of 1000 adds 200. RemoveSkillObject clamps health back when the skill
                // ends.
                long addHP = GPlayer.Instance.GetLastHealthPoint() - GPlayer.Instance.maxHealthPoint;
                GPlayer.Instance.healthPoint += addHP;
                gameRuns.SetLabelUpdate();
                break;
            }
            case (int)GameDefine.eBuffType.EnemySwoon: {
                Vector3 headPosition = GEnemy.Instance.GetHeadPosition();
                headPosition.x -= 80f;
                headPosition.y -= 30f;
                GameObject gob = gameRuns.CreateGameObject("Prefabs/Army11skill", headPosition, Vector3.one);
                OnceAnimation oa = gob.GetComponent<OnceAnimation>();
                if( oa != null ) {
                    oa.onEventAnimation = onEnemySwoonAnimation;
                    oa.onEndAnimation = onEnemySwoonAnimationEnd;
                }
                break;
            }
        }
    }

    /// <summary>
    /// Applies the EnemySwoon hit as last attack × GetSkillBufPercent: an attack of 5000 at 0.35
    /// deals 1750. If the skill's keep time has already ended, the factor is 1.0 and the full
    /// attack is dealt.
    /// </summary>
    void onEnemySwoonAnimation(string strName)
    {
        GameRuns.Instance.m_cameraShake.PlayObjectShake(GPlayer.Instance.GetMainCamera, GPlayer.Instance.GetLayerCamera0, 2);

        GEnemy enemy = GEnemy.Instance;
        if( enemy && enemy.healthPoint > 0L ) {
            float percent = GetSkillBufPercent(GameDefine.eBuffType.EnemySwoon, true);
            long damage = (long)(GPlayer.Instance.GetLastAttackPoint(false) * percent);
            enemy.SetDamage(damage);
            UIPanelEffect.Instance.CreateDamageFont00(damage);
        }

        GameRuns.Instance.play_wave("skill_army11");
    }
    /// <summary>
    /// Stores the lingering effect on the enemy so that RemoveSkillObject can destroy it when the
    /// skill ends.
    /// </summary>
    void onEnemySwoonAnimationEnd(string strName)
    {
        if( GEnemy.Instance != null ) {
            Vector3 position = GEnemy.Instance.GetHeadPosition();
            position.x -= 30f;
            position.y += 10f;
            GEnemy.Instance.m_obEffet = GameRuns.Instance.CreateGameObject("Prefabs/Army11skill01", position, Vector3.one);
        }
    }

    /// <summary>
    /// Overrides the remaining keep time of the first running slotted skill with this buff type. It
    /// does nothing if none is running.
    /// </summary>
    public void SetKeepTimeForced(GameDefine.eBuffType type, float forcedTime)
    {
        for(int i=0;i<4;++i) {
            int index = GameDefine.Define._armyslotidnr.At(i);
            if( index <= 0 ) {
                continue;
            }
            if( m_timer_keep[index] > 0f ) {
                StaticData.iSkill skilldata = StaticData.SkillData.Instance.GetArrSkill[index-1];
                if( skilldata.BuffType == (int)type ) {
                    m_timer_keep[index] = forcedTime;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Undoes lasting effects when a slot skill's keep time ends; the action button (index 4 and
    /// up) is ignored. The enemy's stored effect is destroyed for every skill type. Health_Percent
    /// clamps health down to GetLastHealthPoint, and AtOnceAttack makes the first matching
    /// colleague attack.
    /// </summary>
    public void RemoveSkillObject(int index)
    {
        if( index >= 4 ) {
            return;
        }

        UIPanelMain panelMain = GameRuns.Instance.m_panelMain;
        StaticData.iSkill skilldata = GameRuns.Instance.GetSkillButton(index).GetData;
        if( GEnemy.Instance != null ) {
            Destroy(GEnemy.Instance.m_obEffet);
            GEnemy.Instance.m_obEffet = null;
        }

        if( skilldata.BuffType == (int)GameDefine.eBuffType.RobAlarm ) {
            if( m_skill01Clip != null ) {
                AudioManager.Instance.StopAudioClip(m_skill01Clip);
                m_skill01Clip = null;
            }
        }
        else if( skilldata.BuffType == (int)GameDefine.eBuffType.Health_Percent ) {
            long health = GPlayer.Instance.GetLastHealthPoint();
            if( GPlayer.Instance.healthPoint > health ) {
                GPlayer.Instance.healthPoint = health;
            }
            GameRuns.Instance.SetLabelUpdate();
        }
        else if( skilldata.BuffType == (int)GameDefine.eBuffType.AtOnceAttack) {
            foreach(GColleague army in GameRuns.Instance.GetColleague) {
                if( army.GetData.BuffType1 == (int)GameDefine.eBuffType.AtOnceAttack ||
                    army.GetData.BuffType2 == (int)GameDefine.eBuffType.AtOnceAttack ) {
                    army.InvokeAttack();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// For a slot, sets the keep and cooldown timers of that slot's skill id to the button's
    /// maxima, each only if the data duration is positive. It then spawns effects and runs the
    /// skill on the slot's colleague. The action button instead triggers the player action and
    /// fixes id 29's cooldown at 10 s. Every path saves immediately.
    /// </summary>
    public void onClickSkill(int index)
    {
        if( index < 4 ) {
            int idnr = GameDefine.Define._armyslotidnr.At(index);
            StaticData.iSkill skilldata = GameRuns.Instance.GetSkillButton(index).GetData;
            if( skilldata.KeepTime > 0 ) {
                m_timer_keep[idnr] = GameRuns.Instance.GetSkillButton(index).GetKeepTimeMax();
            }

            if( skilldata.CoolTime > 0 ) {
                m_timer_cool[idnr] = GameRuns.Instance.GetSkillButton(index).GetCoolTimeMax();
            }

            GColleague army = null;
            if( GameRuns.Instance.GetColleagueWithSlotIndex(index, ref army) ) {
                this.CreateSkillObject(army);
                army.RunSkill();
            }
        }
        else
        {
            GPlayer.Instance.onClickActionSkill();
            m_timer_cool[29] = 10f;
        }

        GameDefine.Define.Instance.save_information_skilltime();
    }

    /// <summary>
    /// Writes all MAX_SCOUNT cooldowns in id order, the order FromJsonStringCooltime reads back.
    /// </summary>
    public string ToJsonStringCooltime()
    {
        List<float> ls = new List<float>();
        for(int i=0;i<MAX_SCOUNT;++i) {
            ls.Add(m_timer_cool[i]);
        }
        return MiniJSON.Json.Serialize(ls.ToArray());
    }
    public string ToJsonStringKeeptime()
    {
        List<float> ls = new List<float>();
        for(int i=0;i<MAX_SCOUNT;++i) {
            ls.Add(m_timer_keep[i]);
        }
        return MiniJSON.Json.Serialize(ls.ToArray());
    }

    /// <summary>
    /// Fills entries from index 0 in array order. The JSON array must hold at most MAX_SCOUNT
    /// numbers, and entries past its length keep their earlier values.
    /// </summary>
    public void FromJsonStringCooltime(string strJsonArray)
    {
        int count = 0;
        List<object> ls = MiniJSON.Json.Deserialize(strJsonArray) as List<object>;
        foreach(var v in ls) {
            m_timer_cool[count++] = (float)Convert.ToDouble(v);
        }
    }

    /// <summary>
    /// Same contract as FromJsonStringCooltime, applied to the keep timers.
    /// </summary>
    public void FromJsonStringKeeptime(string strJsonArray)
    {
        int count = 0;
        List<object> ls = MiniJSON.Json.Deserialize(strJsonArray) as List<object>;
        foreach(var v in ls) {
            m_timer_keep[count++] = (float)Convert.ToDouble(v);
        }
    }
}
