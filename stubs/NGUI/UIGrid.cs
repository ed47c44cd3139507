// Stand-in for NGUI's UIGrid: on repositionNow, lays its active children out in name order, one cell apart.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	const float kCellHeight = 200f; // NGUI's default cell size; the scenes' own sizes are unknown

	public bool repositionNow;

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf) list.Add(t);
		}
		list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < list.Count; ++i)
		{
			list[i].localPosition = new Vector3(0f, -i * kCellHeight, list[i].localPosition.z);
		}
	}
}
