// Stands in for AutoFade (the Unity-wiki community script): fades out over the engine's frames, loads the level, fades back in; nothing is drawn.
using System.Collections;
using UnityEngine;

public class AutoFade : MonoBehaviour
{
	static AutoFade m_instance;
	bool m_fading;
	float m_alpha;   // how far the fade colour covers the screen

	public static void LoadLevel(string levelName, float fadeOutTime, float fadeInTime, Color color)
	{
		if (m_instance == null)
		{
			m_instance = new GameObject("AutoFade").AddComponent<AutoFade>();
			DontDestroyOnLoad(m_instance.gameObject);
		}
		// A fade already running keeps its level.
		if (m_instance.m_fading) return;
		m_instance.m_fading = true;
		m_instance.StartCoroutine(m_instance.Fade(levelName, fadeOutTime, fadeInTime));
	}

	IEnumerator Fade(string levelName, float fadeOutTime, float fadeInTime)
	{
		while (m_alpha < 1f)
		{
			yield return null;
			m_alpha = Mathf.Clamp01(m_alpha + Time.deltaTime / fadeOutTime);
		}
		Application.LoadLevel(levelName);
		while (m_alpha > 0f)
		{
			yield return null;
			m_alpha = Mathf.Clamp01(m_alpha - Time.deltaTime / fadeInTime);
		}
		m_fading = false;
		// GameBasic.did_fade_end is the scene controller's hook for a finished fade.
		GameObject scene = GameObject.Find(levelName);
		if (scene != null) scene.SendMessage("did_fade_end", SendMessageOptions.DontRequireReceiver);
	}
}
