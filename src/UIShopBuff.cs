/*
 * Shows up to three shop buff bars. BeginStoreBuff puts a type into the first free slot unless it
 * is already shown. Every 0.5 s while enabled, InvokeUpdateBuff reads the buff's start time from
 * PlayerPrefs and fills its bar with the elapsed fraction. Expired buffs are cleared, and
 * SortBuffItem repacks the rest. Type indexes the icon-name and key arrays, so it must be 0–2.
 */
using UnityEngine;
using System;

public class UIShopBuff : MonoBehaviour
{
    [SerializeField]
    private UIProgressBar[] m_progress;
    [SerializeField]
    private UISprite[] m_Icons;

    /// <summary>
    /// -1 marks an empty slot.
    /// </summary>
    private int [] m_type = new int[3];
    private string[] m_strIconName = new string[]{ "shopBufAtt", "shopBufAtt", "shopBufGold" };

    void Awake()
    {
        m_type[0] = -1;
        m_type[1] = -1;
        m_type[2] = -1;
    }

	void Start () {
	}

    void OnEnable()
    {
        InvokeRepeating("InvokeUpdateBuff", 0.1f, 0.5f);
    }

    void OnDisable()
    {
        CancelInvoke();
    }

    public void BeginStoreBuff(int type)
    {
        for(int i=0; i<3; ++i) {
            if( m_type[i] == type ) {
                return;         // pass bcs already exist buff item
            }
        }
        for(int i=0; i<3; ++i) {
            if( m_type[i] == -1 ) {
                m_type[i] = type;
                m_progress[i].gameObject.SetActive(true);
                m_progress[i].value = 0f;
                m_Icons[i].spriteName = m_strIconName[type];
                break;
            }
        }
    }

    void InvokeUpdateBuff()
    {
        string [] startTimeKeys = new string[]{
            "CggI_kXHmwoQAhAP",
            "CggI_kXHmwoQAhAQ",
            "CggI_tXHmwoQAhAR"
        };

        for(int i=0; i<3; ++i) {
            int type = m_type[i];
            if( type <= -1 ) {
                continue;
            }

            float remainTime = 0f;
            string key = startTimeKeys[type];
            // Type 1 lasts 1200 s and the others 600 s. A type-0 buff started 150 s ago has 450 s
            // left, so its bar reads 1 − 450/600 = 0.25.
            int maxTime = (type == 1) ? 1200 : 600;
            // Without a stored start time, remainTime stays 0, so the slot is treated as expired.
            if( PlayerPrefs.HasKey(key) ) {
                TimeSpan ts = GameDefine.Define.Instance.DeltaTime(long.Parse(PlayerPrefs.GetString(key)), DateTime.Now.ToBinary());
                remainTime = maxTime - (float)ts.TotalSeconds;
            }
            if( remainTime <= 0f ) {
                m_type[i] = -1;
                m_progress[i].gameObject.SetActive(false);
                SortBuffItem();
                // Stops this pass, since SortBuffItem repacks the slots and refreshes them itself.
                break;
            }

            m_progress[i].value = 1f - (remainTime / (float)maxTime);
        }
    }

    /// <summary>
    /// Collects the live types, clears every slot and re-adds them in order so they fill from slot
    /// 0, then refreshes once. Each nested pass removes at least one expired buff, so the recursion
    /// ends.
    /// </summary>
    void SortBuffItem()
    {
        System.Collections.Generic.List<int> ls = new System.Collections.Generic.List<int>();
        for(int i=0; i<3; ++i) {
            if( m_type[i] > -1 ) {
                ls.Add(m_type[i]);
            }
            m_type[i] = -1;
        }
        if( ls.Count > 0 ) {
            foreach(var v in ls) {
                this.BeginStoreBuff(v);
            }
            InvokeUpdateBuff();
        }
        ls = null;

        for(int i=0; i<3; ++i) {
            if( m_type[i] == -1 ) {
                m_progress[i].gameObject.SetActive(false);
            }
        }
    }

}
