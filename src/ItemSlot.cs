/*
 * Displays one accessory slot: initialize looks up the item's static data by itemID to set the
 * icon and grade, and empty clears and hides the slot.
 */
using UnityEngine;

public class ItemSlot : MonoBehaviour {

	[SerializeField]UITexture	m_texPort			= null;
	[SerializeField]UILabel		m_strGrade			= null;
	[SerializeField]GameObject	m_obNormalGrade		= null;
	[SerializeField]GameObject	m_obSevenGrade		= null;	

	int m_identity;
	public int Identity
	{
		set
		{
			m_identity = value;
		}
		get
		{
			return m_identity;
		}
	}

	void Awake()
	{

	}

	public void initialize(AccessoryManager.iAccessory item)
	{
		if(StaticData.ItemData.Instance.GetArrItem.ContainsKey(item.itemID))
		{
			StaticData.iItem itemData = StaticData.ItemData.Instance.GetArrItem[item.itemID];
			int nGrade = item.grade.Int;

			m_texPort.mainTexture = itemData.GetIcon();
			m_strGrade.text = nGrade.ToString();
			// Grades up to 6 show the number and the normal marker, while higher grades hide both
			// and show the other marker. An itemID missing from the data leaves the slot as it
			// was.
			m_obNormalGrade.SetActive(nGrade <= 6);
			m_strGrade.gameObject.SetActive(m_obNormalGrade.activeSelf);
			m_obSevenGrade.SetActive(!m_obNormalGrade.activeSelf);
		}
	}

	public void empty()
	{
		m_texPort.mainTexture = null;
		m_strGrade.text = string.Empty;
		gameObject.SetActive(false);
	}
}
