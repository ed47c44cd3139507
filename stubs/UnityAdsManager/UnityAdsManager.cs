// Stands in for the game's Unity Ads wrapper UnityAdsManager: there is no ad network here, so a rewarded video reports failure unless a test sets it to finish.
using System;
using System.Collections;
using UnityEngine;

public class UnityAdsManager : MonoBehaviour
{
	// Set only by a test's own call: true makes a rewarded video report that it was watched to the end.
	public static bool testFinished;

	static UnityAdsManager m_instance;

	public static UnityAdsManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new GameObject("UnityAdsManager").AddComponent<UnityAdsManager>();
				DontDestroyOnLoad(m_instance.gameObject);
			}
			return m_instance;
		}
	}

	public void ShowAdsVedio(int id, Action onSuccess, Action onFailed)
	{
		StartCoroutine(ShowVideo(onSuccess, onFailed));
	}

	// The result comes on a later frame, as from the ad network.
	IEnumerator ShowVideo(Action onSuccess, Action onFailed)
	{
		yield return null;
		if (testFinished) onSuccess();
		else onFailed();
	}
}
