// Stands in for Prime31's AbstractManager: the hidden object through which the plug-ins' results reach the game on a later frame, as from the native side.
using System;
using System.Collections;
using UnityEngine;

namespace Prime31
{
	public class AbstractManager : MonoBehaviour
	{
		static AbstractManager m_host;

		internal static void Later(Action deliver)
		{
			if (m_host == null)
			{
				m_host = new GameObject("Prime31Manager").AddComponent<AbstractManager>();
				DontDestroyOnLoad(m_host.gameObject);
			}
			m_host.StartCoroutine(Deliver(deliver));
		}

		static IEnumerator Deliver(Action deliver)
		{
			yield return null;
			deliver();
		}
	}
}
