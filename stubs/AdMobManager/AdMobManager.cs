// Stands in for the game's AdMob wrapper AdMobManager: there is no ad network here, so no interstitial is shown.
using UnityEngine;

public class AdMobManager : MonoBehaviour
{
	static AdMobManager m_instance;

	public static AdMobManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new GameObject("AdMobManager").AddComponent<AdMobManager>();
				DontDestroyOnLoad(m_instance.gameObject);
			}
			return m_instance;
		}
	}

	// How many interstitials the game asked for (tests read it).
	public static int fullPageAds;

	public void ShowFullPageAd()
	{
		fullPageAds++;
		Debug.Log("AdMob: no ad network here, full-page ad not shown");
	}
}
