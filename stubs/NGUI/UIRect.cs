// Stand-in for NGUI's UIRect: the base of widgets and panels, holding their alpha.
using UnityEngine;

public class UIRect : MonoBehaviour
{
	float m_alpha = 1f;

	public virtual float alpha
	{
		get { return m_alpha; }
		set { m_alpha = value; }
	}
}
