/*
 * Bundles a public Animation and a UILabel on one component.
 */
using UnityEngine;

public class GEffectContent : MonoBehaviour
{

	public Animation m_anim;

  public UILabel m_strLabel;
}
