/*
 * Popup that shows one colleague's portrait, level, description and skill. Show reads the base
 * level from _armyLv and adds any bonus from GetLastColleagueLvAdd to the name text. It then uses
 * base plus bonus for the description and skill texts. Colleagues above MAX_ARMYLV get a green
 * name, the alternate icon and an auto-skill toggle. The toggle's state is stored in a
 * PlayerPrefsX int array indexed by colleague ID.
 */
using UnityEngine;
using StaticData;

public class UIPanelColleagueState : UIPanelBasic
{
    [SerializeField]
    GameObject m_btnOK;
    [SerializeField]
    UITexture m_texPortrait;
    [SerializeField]
    UITexture m_texSkill;
    [SerializeField]
    UILabel m_strName;
    [SerializeField]
    UILabel m_strDesc;
    [SerializeField]
    UILabel m_strSkillName;
    [SerializeField]
    UILabel m_strSkillDesc;
    [SerializeField]
    UISliderButton m_btnAutoSkill;

    void Awake()
    {
        GameDefine.Define.Instance.AddClickEventListener(m_btnOK, onClickExit);
    }

    void Start()
    {

    }

    void Update()
    {
        UpdateBackSpaceKey();
    }

    StaticData.iColleague m_data;
    public void Show(StaticData.iColleague data)
    {
        m_data = data;

        // _armyLv and the skill table are read at ID-1, while the auto-skill array is indexed
        // directly by ID.
        int level = GameDefine.Define._armyLv.At(data.ID - 1);
        m_btnAutoSkill.gameObject.SetActive(level > GameDefine.Define.MAX_ARMYLV);

        int additionalPoint = GPlayer.Instance.GetLastColleagueLvAdd();
        if (additionalPoint > 0)
        {
            // Example: level 5 with bonus 2 shows "-Name- Lv5(+2)", and with no bonus it shows
            // "Name Lv 5".
            m_strName.text = string.Format("-{0}- Lv{1}(+{2})", Localization.Get(data.NameCode), level, additionalPoint );
        }
        else
        {
            m_strName.text = Localization.Get(data.NameCode) + " Lv " + level;
        }
        m_strName.color = level > GameDefine.Define.MAX_ARMYLV ? Color.green : Color.white;

        m_texPortrait.mainTexture = data.GetIcon(level > GameDefine.Define.MAX_ARMYLV);

        // Name colour and portrait use the base level, and the texts below use base plus bonus,
        // e.g. 5 + 2 = 7.
        level += additionalPoint;

        m_strDesc.text = UIPanelContentColleague.GetDesc1(data, level) + "\n" + UIPanelContentColleague.GetDesc2(data, level);


        StaticData.iSkill skill = StaticData.SkillData.Instance.GetArrSkill[data.ID - 1];
        m_texSkill.mainTexture = skill.GetIcon();
        m_strSkillName.text = Localization.Get(skill.NameCode);
        m_strSkillDesc.text = skill.GetDesc(level);

        if (m_btnAutoSkill.gameObject.activeSelf)
        {
            int[] arrAutoSkill = PlayerPrefsX.GetIntArray("CggI_tXHmwoQAhCB");
            m_btnAutoSkill.SetBackground(arrAutoSkill[data.ID] > 0);

            // The handler is attached only when the toggle is visible. It relies on m_data, set
            // above, to know which entry to write.
            m_btnAutoSkill.delegateClick = onClickAutoSkill;
        }
    }

    void onClickExit(GameObject go)
    {
        OnOut();
    }

    void onClickAutoSkill(bool isOn)
    {
        int[] arrAutoSkill = PlayerPrefsX.GetIntArray("CggI_tXHmwoQAhCB");
        // Loads the whole array, changes one entry and writes all of it back, so the other
        // colleagues' flags are kept.
        arrAutoSkill[m_data.ID] = isOn ? 1 : 0;
        PlayerPrefsX.SetIntArray("CggI_tXHmwoQAhCB", arrAutoSkill);
    }
}
