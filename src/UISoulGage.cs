/*
 * Shows one soul slot's progress toward the next evolution level. initialize either sets up a
 * count display or shows MAX when no next level exists. SetSoulIcon reads the next level's cost
 * and soul type for this slot and sets the icon sprite and colors. Update checks the shared soul
 * count every 0.05 s, updates the bar and text, and plays particles. When the bar is full it
 * switches the icon to its full variant and loops the effect.
 */
using UnityEngine;

public class UISoulGage : MonoBehaviour
{
    [SerializeField]
    private UIProgressBar m_progress;
    [SerializeField]
    private UISprite m_sprIcon;
    [SerializeField]
    private UILabel m_strCount;
    [SerializeField]
    private int m_slot;
    [SerializeField]
    private UISprite m_foreground;
    [SerializeField]
    private ParticleSystem m_sysParticle;

    private int m_lastCount;
    private float m_timer;
    private int m_maxcount;

    void Awake()
    {
        // -1 is below any real count, so the first check in Update always refreshes the display.
        m_lastCount = -1;
    }

    void Start()
    {

    }

    void OnEnable()
    {
        if(m_sysParticle != null)
        {
            m_sysParticle.Stop();
        }
    }

    public void initialize()
    {
        // A next level exists when evolutionLv + 1 is a valid index. For example, with 5 entries,
        // levels 0–3 show a count and level 4 shows MAX.
        if (GameDefine.Define._evolutionLv.Int + 1 < StaticData.EvolutionData.Instance.GetArrEvolution.Count)
        {
            m_progress.value = 0;
            // Must run before the text line, because it sets m_maxcount. The bar is at 0 here, so
            // the empty icon variant is chosen.
            SetSoulIcon();
            m_strCount.text = GameDefine.Define._seoulCount.At(m_slot) + "/" + m_maxcount;
        }
        else
        {
            // A zero max makes Update return early, so a MAX gauge is never checked again.
            m_maxcount = 0;
            m_progress.value = 1.0f;
            m_strCount.text = "MAX";
        }

        if (m_sysParticle != null)
        {
            m_sysParticle.Stop();
            // Loop is turned off so a later burst plays once, until the gauge fills and loop is
            // turned back on.
            m_sysParticle.loop = false;
        }
    }

    /// <summary>
    /// 진화 미션에 사용되는 손패지 타입 아이콘으로 교체.
    /// 여기도 StaticData의 값들을 받아서 재설정
    /// </summary>
    private void SetSoulIcon()
    {
        int soulType = 0;
        // The variant depends on the bar's current value. Update sets the bar to 1 before calling
        // this, so a full gauge gets "01".
        string spriteSuffix = (m_progress.value >= 1.0f) ? "01" : "00";
        StaticData.iEvolution nextEvolution = StaticData.EvolutionData.Instance.GetArrEvolution[GameDefine.Define._evolutionLv.Int + 1];
        // Slots 0 and 1 use the first and second soul fields. Any other slot value uses the third.
        if (m_slot == 0)
        {            
            m_maxcount = nextEvolution.Soul1Cost;
            // Soul types are stored 1-based and turned into 0-based here. For example, Soul2Type 3
            // gives soulType 2 and the sprite "item_soul02_00".
            soulType = nextEvolution.Soul1Type - 1;
            m_sprIcon.spriteName = string.Format("item_soul{0:00}_{1}", soulType, spriteSuffix);
        }
        else if (m_slot == 1)
        {            
            m_maxcount = nextEvolution.Soul2Cost;
            soulType = nextEvolution.Soul2Type - 1;
            m_sprIcon.spriteName = string.Format("item_soul{0:00}_{1}", soulType, spriteSuffix);
        }
        else
        {
            m_maxcount = nextEvolution.Soul3Cost;
            soulType = nextEvolution.Soul3Type - 1;
            m_sprIcon.spriteName = string.Format("item_soul{0:00}_{1}", soulType, spriteSuffix);
        }
        m_sprIcon.MakePixelPerfect();

        // 파티클 색상 지정
        Color particleColor = Color.white;
        // A soul type outside 0–6 keeps the previous foreground color and gives white particles.
        switch (soulType)
        {
            case 0:
                m_foreground.color = new Color(205 / 255f, 36 / 255f, 36 / 255f);
                particleColor = new Color(210 / 255f, 82 / 255f, 82 / 255f);
                break;
            case 1:
                m_foreground.color = new Color(142 / 255f, 205 / 255f, 36 / 255f);
                particleColor = new Color(23 / 255f, 255 / 255f, 0 / 255f);
                break;
            case 2:
                m_foreground.color = new Color( 36 / 255f, 173 / 255f, 205 / 255f);
                particleColor = new Color(0 / 255f, 71 / 255f, 240 / 255f);
                break;
            case 3:
                m_foreground.color = new Color(205 / 255f, 96 / 255f, 36 / 255f);
                particleColor = new Color(205 / 255f, 96 / 255f, 36 / 255f);
                break;
            case 4:
                m_foreground.color = new Color(205 / 255f, 36 / 255f, 172 / 255f);
                particleColor = new Color(253 / 255f, 15 / 255f, 207 / 255f);
                break;
            case 5:
                m_foreground.color = new Color(205 / 255f, 159 / 255f, 36 / 255f);
                particleColor = new Color(184 / 255f, 157 / 255f, 86 / 255f);
                break;
            case 6:
                m_foreground.color = new Color( 85 / 255f, 36 / 255f, 205 / 255f);
                particleColor = new Color(73 / 255f, 10 / 255f, 230 / 255f);
                break;
        }

        if (m_sysParticle != null)
        {
            m_sysParticle.startColor = particleColor;
        }
    }
	
	void Update()
	{
        if (m_maxcount == 0) return;

        m_timer += Time.deltaTime;
        // Checks run at most once every 0.05 s. Resetting to 0 drops any leftover time instead of
        // carrying it over.
        if (m_timer > 0.05f)
        {
            m_timer = 0;

            int previousCount = m_lastCount;
            if(m_lastCount != GameDefine.Define._seoulCount.At(m_slot))
            {
                m_lastCount = GameDefine.Define._seoulCount.At(m_slot);
                // The casts avoid integer division: 3 of 10 gives 0.3. A count above the cost is
                // clamped to 1 below.
                m_progress.value = (float)m_lastCount / (float)m_maxcount;
                if (m_progress.value >= 1.0f)
                {
                    m_progress.value = 1.0f;
                    SetSoulIcon();
                }            

                m_strCount.text = GameDefine.Define._seoulCount.At(m_slot) + "/" + m_maxcount;

                // Particle effects run only when the quality option is on.
                if(m_sysParticle != null && GameDefine.Define._enablequality)
                {
                    // previousCount is -1 only on the first refresh, so the initial fill plays no
                    // burst unless the gauge is already full.
                    if (previousCount > -1 || m_progress.value >= 1.0f)
                    {
                        m_sysParticle.Stop();
                        m_sysParticle.Play();
                    }

                    if(m_progress.value >= 1.0f)
                    {
                        // Once full, the effect keeps repeating until initialize turns loop off
                        // again.
                        m_sysParticle.loop = true;
                    }
                }
            }
        }
	}
}
