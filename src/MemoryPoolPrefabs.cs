using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A pool of instances of one prefab, under this object. A refunded instance is turned off and
/// handed out again before a new one is made.
/// </summary>
public class MemoryPoolPrefabs : MonoBehaviour {

	public GameObject m_prefab;

	Stack<GameObject> m_stackFree = new Stack<GameObject>();

	public GameObject GetObject()
	{
		GameObject go;
		if (m_stackFree.Count > 0)
		{
			go = m_stackFree.Pop();
		}
		else
		{
			go = Instantiate(m_prefab);
			go.transform.parent = transform;
		}
		go.SetActive(true);
		return go;
	}

	public void RefundObject(GameObject go)
	{
		go.SetActive(false);
		m_stackFree.Push(go);
	}
}
