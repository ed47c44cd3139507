using UnityEngine;

/// <summary>
/// The slot of one row in UIScrollViewRecycle, holding the row's cell.
/// </summary>
public class UIScrollViewRecycleContent : MonoBehaviour {

	public UIScrollViewRecycleCell cell;
}
