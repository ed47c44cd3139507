/*
 * A single selectable accessory cell in the accessory mix panel. initialize fills the cell's icon
 * and grade from the item table and clears its focus. A click asks the mix panel to accept this
 * cell's IndexPath as a material, and the cell shows focus only if the panel agrees. UnSelected
 * lets the panel clear the focus again.
 */
using UnityEngine;
using StaticData;

public class UIPanelAccessoryMixContent : MonoBehaviour {

    [SerializeField]
    GameObject m_obFocus;
    [SerializeField]
    UITexture m_tex;
    [SerializeField]
    UILabel m_strGrade;
    [SerializeField]
    GameObject m_obNormalGrade;
    [SerializeField]
    GameObject m_obSevenGrade;

    int m_indexPath;
    public int IndexPath {
        get { return m_indexPath; }
        set { m_indexPath = value; }
    }

    AccessoryManager.iAccessory m_data;

    void Awake() {
        GameDefine.Define.Instance.AddClickEventListener(gameObject, onClickSelect);
    }

	void Start () {
	
	}

    /// <summary>
    /// If itemID is not in ItemData, the method returns before it sets IndexPath or any widget, so
    /// the cell keeps its previous index and visuals.
    /// </summary>
    public void initialize(AccessoryManager.iAccessory item, int index)
    {
        if(false == ItemData.Instance.GetArrItem.ContainsKey(item.itemID))
        {
            return;
        }

        IndexPath = index;

        iItem db = ItemData.Instance.GetArrItem[item.itemID];
        int grade = item.grade.Int;

        m_obFocus.SetActive(false);
        m_tex.mainTexture = db.GetIcon();
        m_strGrade.text = grade.ToString();
        // Grades up to 6 show the number over the normal frame. Grade 7 and above hides the number
        // and shows only the seven-grade frame, e.g. 6 → normal, 7 → seven.
        m_obNormalGrade.SetActive( grade <= 6);
        m_strGrade.gameObject.SetActive(m_obNormalGrade.activeSelf);
        m_obSevenGrade.SetActive(!m_obNormalGrade.activeSelf);
    }

    public void UnSelected()
    {
        m_obFocus.SetActive(false);
    }

    void onClickSelect(GameObject go)
    {
        // A focused cell ignores further clicks, so its index is not submitted to the panel again.
        if (m_obFocus.activeSelf)
        {
            return;
        }

        UIPanelAccessoryMix mix = GameRuns.Instance.GetPanel<UIPanelAccessoryMix>("PanelAccessoryMix", true);
        if (mix.SelectedMixMaterialItem(IndexPath))
        {
            m_obFocus.SetActive(true);
        }
    }
}
