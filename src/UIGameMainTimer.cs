using UnityEngine;

/// <summary>
/// The game's main clock, on an object kept across scenes. Define.initialize starts it; nothing in
/// the game reads it back yet.
/// </summary>
public class UIGameMainTimer : MonoBehaviour {

	static UIGameMainTimer m_instance;

	float m_startTime = 0f;

	public static UIGameMainTimer Instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject go = new GameObject("UIGameMainTimer");
				m_instance = go.AddComponent<UIGameMainTimer>();
				DontDestroyOnLoad(go);
			}
			return m_instance;
		}
	}

	public void Initialize()
	{
		m_startTime = Time.time;
	}
}
