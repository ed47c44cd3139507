using UnityEngine;

/// <summary>
/// Base of a row of UIScrollViewRecycle; the row's script overrides RestoreUpdate to draw its row
/// again.
/// </summary>
public class UIScrollViewRecycleCell : MonoBehaviour {

	[SerializeField]
	protected UITexture m_profile;

	public void Restore()
	{
		RestoreUpdate();
	}

	public virtual void RestoreUpdate()
	{
	}
}
