using UnityEngine;

/// <summary>
/// An on/off switch: a click flips it, shows the new state and tells delegateClick.
/// </summary>
public class UISliderButton : MonoBehaviour {

	public delegate void BoolDelegate(bool isOn);

	[SerializeField]
	GameObject m_obOn;

	bool m_isOn;
	public BoolDelegate delegateClick;

	void Awake()
	{
		GameDefine.Define.Instance.AddClickEventListener(gameObject, onClick);
	}

	/// <summary>
	/// Shows a state without telling delegateClick.
	/// </summary>
	public void SetBackground(bool isOn)
	{
		m_isOn = isOn;
		m_obOn.SetActive(isOn);
	}

	void onClick(GameObject go)
	{
		SetBackground(!m_isOn);
		if (delegateClick != null)
		{
			delegateClick(m_isOn);
		}
	}
}
