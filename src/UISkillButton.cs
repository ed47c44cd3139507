/*
 * One skill slot. It shows a clickable button when both timers are zero, otherwise a progress bar
 * with an mm:ss countdown. Slots 0–3 read the skill data for the army id in their slot; index 4
 * and up is the action-skill button. Clicks go to SkillManager.onClickSkill, which calls
 * initialize, UpdateTimeProgress and UpdateTimeLabel back each frame. Data durations are in
 * milliseconds, and GetKeepTimeMax/GetCoolTimeMax convert them to seconds.
 */
using UnityEngine;

public class UISkillButton : MonoBehaviour {

    [SerializeField]
    private GameObject m_btnSkill;
    [SerializeField]
    private UIProgressBar m_progressBar;
    [SerializeField]
    private UILabel m_strRemainTime;
    [SerializeField]
    private int m_skillIndex;
    [SerializeField]
    private UITexture m_texButton;
    [SerializeField]
    private UITexture m_texProgress;
    [SerializeField]
    private GameObject m_obNoTouch;
    private StaticData.iSkill m_skillData;

    public StaticData.iSkill GetData {
        get {
            return m_skillData;
        }
    }

    void Awake() {
        GameDefine.Define.Instance.AddClickEventListener(m_btnSkill, onClickSkill);
    }

	void Start () {
    }

    void OnEnable()
    {
        if( m_obNoTouch != null ) {
            m_obNoTouch.SetActive(false);
        }
    }

    /// <summary>
    /// The button is visible only when both timers are 0. An empty slot (id 0) hides both button
    /// and bar, and index 4 and up only toggles visibility. In Ranking mode a RobCoin skill gets
    /// the no-touch overlay.
    /// </summary>
    public void initialize(float keeptimer, float cooltimer, bool isUpdateTex = true)
    {
        m_btnSkill.SetActive(cooltimer == 0f && keeptimer == 0f);
        m_progressBar.gameObject.SetActive(!m_btnSkill.activeSelf);
        if( m_skillIndex < 4 ) {
            int idnr = GameDefine.Define._armyslotidnr.At(m_skillIndex);
            if( idnr == 0 ) {
                m_btnSkill.SetActive(false);
                m_progressBar.gameObject.SetActive(false);
            }
            else {
                m_skillData = StaticData.SkillData.Instance.GetArrSkill[idnr - 1];

                if( isUpdateTex ) {
                    m_texProgress.mainTexture = m_texButton.mainTexture = m_skillData.GetIcon();
                }
                UpdateTimeProgress(keeptimer, cooltimer);
                UpdateTimeLabel(keeptimer, cooltimer);
                if( m_obNoTouch != null ) {
                    bool isNoTouch = false;
                    if( GameRuns.Instance.m_gameMode == GameDefine.eGameMode.Ranking ) {
                        GameDefine.eBuffType type = (GameDefine.eBuffType)m_skillData.BuffType;
                        if( type == GameDefine.eBuffType.RobCoin ) {
                            isNoTouch = true;
                        }
                    }
                    m_obNoTouch.SetActive(isNoTouch);
                }
            }
        }
    }

    /// <summary>
    /// Acts only while the button is visible. The action button is enabled in Battle; slot buttons
    /// follow isSkillCanRun.
    /// </summary>
    public void ChangeButtonEnable(int btnIndex, GPlayer.ePleyType state)
    {
        if( m_btnSkill.activeSelf == true ) {
            if( btnIndex >= 4 ) {
                GameDefine.Define.Instance.SetButtonEnable(m_btnSkill,
                        GPlayer.Instance.currentState == GPlayer.ePleyType.Battle);
            }
            else {
                GameDefine.Define.Instance.SetButtonEnable(m_btnSkill, isSkillCanRun());
            }
        }
    }

    public void UpdateTimeLabel(float keeptimer, float cooltimer)
    {
        if( keeptimer > 0f ) {
            // The blue-channel checks tell yellow (b = 0) from white (b = 1), so the colour is set
            // only when it changes. 125.7 s shows as "02:05".
            if( m_strRemainTime.color.b >= 0.7f ) {
                m_strRemainTime.color = Color.yellow;
            }
            int iMin = (int)(keeptimer / 60);
            int iSec = (int)(keeptimer - (iMin * 60));
            m_strRemainTime.text = string.Format("{0:00}:{1:00}", iMin, iSec);
        }
        else {
            if( m_strRemainTime.color.b <= 0.3f ) {
                m_strRemainTime.color = Color.white;
            }
            int iMin = (int)(cooltimer / 60);
            int iSec = (int)(cooltimer - (iMin * 60));
            m_strRemainTime.text = string.Format("{0:00}:{1:00}", iMin, iSec);
        }
    }

    /// <summary>
    /// KeepTime 10000 ms, KeepTimeUp 500 and level 4 give 12000. An ability bonus of 10% (level 2 ×
    /// 5 points) adds 1200, for 13200 ms, or 13.2 s.
    /// </summary>
    public float GetKeepTimeMax()
    {
        int idnr = GameDefine.Define._armyslotidnr.At(m_skillIndex);
        int colleagueLv = GPlayer.Instance.GetLastColleagueLv(idnr, false);
        int max = (m_skillData.KeepTime + (colleagueLv * m_skillData.KeepTimeUp));

        int abilityUp = 0;
        if( GameDefine.Define._abilityLv.At((int)GameDefine.eAbilityType.IncreaseKeepTime) > 0 ) {
            abilityUp += GameDefine.Define._abilityLv.At((int)GameDefine.eAbilityType.IncreaseKeepTime) *
                StaticData.AbilityData.Instance.GetArrAbility[((int)GameDefine.eAbilityType.IncreaseKeepTime)].UpdradePoint;
        }
        if( abilityUp > 0 ) {
            max += Mathf.RoundToInt(max * (abilityUp * 0.01f));
        }

        return (float)(max / 1000d);
    }

    /// <summary>
    /// Unlike the keep time, the cooldown gets no ability bonus.
    /// </summary>
    public float GetCoolTimeMax()
    {
        int idnr = GameDefine.Define._armyslotidnr.At(m_skillIndex);
        int colleagueLv = GPlayer.Instance.GetLastColleagueLv(idnr, false);
        int max = (m_skillData.CoolTime + (colleagueLv * m_skillData.CoolTimeUp));
        return (float)(max / 1000d);
    }

    /// <summary>
    /// Remaining divided by maximum, so the bar drains. The keep ratio wins while keep time is
    /// left. Only values above 1 are clamped.
    /// </summary>
    public void UpdateTimeProgress(float keeptimer, float cooltimer)
    {
        float keeptm = 0f;
        float cooltm = 0f;
        if( m_skillIndex < 4 ) {
            keeptm = keeptimer / GetKeepTimeMax();
            cooltm = cooltimer / GetCoolTimeMax();
        }
        else {
            cooltm = cooltimer / GameDefine.Define.ACTIONSKILL_COOLTIME;
        }
        float progress = (keeptimer > 0f) ? keeptm : cooltm;
        if( progress > 1f ) {
            progress = 1f;
        }
        m_progressBar.value = progress;
    }

    /// <summary>
    /// Enemy-targeting buff types need the Battle state and a living enemy; every other type can
    /// always run.
    /// </summary>
    private bool isSkillCanRun()
    {
        if( m_skillData.BuffType == (int)GameDefine.eBuffType.Poison ||
            m_skillData.BuffType == (int)GameDefine.eBuffType.RobAlarm ||
            m_skillData.BuffType == (int)GameDefine.eBuffType.AtOnceDeath ||
            m_skillData.BuffType == (int)GameDefine.eBuffType.EnemySwoon ||
            m_skillData.BuffType == (int)GameDefine.eBuffType.EnemyAttackDown ) {
            if( GPlayer.Instance.currentState != GPlayer.ePleyType.Battle
            || GEnemy.Instance == null || GEnemy.Instance.healthPoint <= 0L ) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Switches to the progress bar at once. Slot buttons start their timers through SkillManager;
    /// the action button only sets m_isReservedActionSkill on the player.
    /// </summary>
    public void onClickSkill(GameObject go)
    {
        if( !isSkillCanRun() ) {
            return;
        }

        m_btnSkill.SetActive(false);
        m_progressBar.gameObject.SetActive(true);

        if( m_skillIndex < 4 ) {
            SkillManager.Instance.onClickSkill(m_skillIndex);
        }
        else {
            GPlayer.Instance.m_isReservedActionSkill = true;
        }
    }
}
