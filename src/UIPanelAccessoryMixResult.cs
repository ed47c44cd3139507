/*
 * Result popup for a mixed accessory. Show plays a sound, points the viewport at the first game
 * camera and restarts the skeleton animation when quality allows. It also blanks the name and
 * icon, then starts a coroutine that fills in name, icon and grade after a delay. The exit button
 * is ignored until that reveal has set the icon. The back key, handled in UIPanelBasic, closes the
 * panel without that check.
 */
using UnityEngine;
using System.Collections;
using StaticData;

public class UIPanelAccessoryMixResult : UIPanelBasic {

    [SerializeField]
    GameObject m_btnExit;
    [SerializeField]
    UILabel m_strName;
    [SerializeField]
    UITexture m_tex;
    [SerializeField]
    UILabel m_strGrade;
    [SerializeField]
    GameObject m_obNormalGrade;
    [SerializeField]
    GameObject m_obSevenGrade;
    [SerializeField]
    UIViewport m_viewport;
    [SerializeField]
    SkeletonAnimation m_anim;

    void Awake()
    {
        GameDefine.Define.Instance.AddClickEventListener(m_btnExit, onClickExit);
    }

    void Start () {
	
	}

    void Update()
    {
        UpdateBackSpaceKey();
    }

    public void Show(AccessoryManager.iAccessory item)
    {
        GameRuns.Instance.play_wave("draw", false);

        m_viewport.sourceCamera = GameRuns.Instance.m_camera[0];

        // The animation only plays when _enablequality is set, and its active state later picks
        // the reveal delay.
        m_anim.gameObject.SetActive(GameDefine.Define._enablequality);
        if (m_anim.gameObject.activeSelf)
        {
            m_anim.Reset();
        }


        m_strName.gameObject.SetActive(false);
        // A null texture marks the result as not yet revealed, which onClickExit checks.
        m_tex.mainTexture = null;
        StartCoroutine(OpenAccessory(item));
    }

    IEnumerator OpenAccessory(AccessoryManager.iAccessory item)
    {
        //애니메이션의 타이밍에 맞춰서 
        float delayTime = 0.6f;
        if (!m_anim.gameObject.activeSelf)
        {
            delayTime = 0.1f;
        }
        // The wait is 0.6 s while the animation plays and 0.1 s when it is hidden.
        yield return new WaitForSeconds(delayTime);

        iItem db = ItemData.Instance.GetArrItem[item.itemID];

        m_strName.gameObject.SetActive(true);
        int grade = item.grade.Int;
        m_strName.text = Localization.Get(db.NameCode);
        m_strGrade.text = grade.ToString();
        m_tex.mainTexture = db.GetIcon();
        // Same grade rule as the mix cells: 6 or less shows the number, 7 and above shows the
        // special frame.
        m_obNormalGrade.SetActive(grade <= 6);
        m_strGrade.gameObject.SetActive(m_obNormalGrade.activeSelf);
        m_obSevenGrade.SetActive(!m_obNormalGrade.activeSelf );
    }

    void onClickExit(GameObject go)
    {
        // Exit does nothing until OpenAccessory has assigned the icon.
        if (null == m_tex.mainTexture)
        {
            return;
        }

        OnOut();
    }
}
