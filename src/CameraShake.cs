using UnityEngine;

/// <summary>
/// Shakes the two battle cameras around the spots GPlayer stores when the hero enters battle,
/// then puts them back there.
/// </summary>
public class CameraShake : MonoBehaviour {

	public static Vector3 _OriginCameraLayer00;
	public static Vector3 _OriginCameraLayer01;

	// Pixels of shake and seconds for strength 0 (an ally's hit), 1 (the hero is hit)
	// and 2 (skill hits).
	static float[] _ShakePower = new float[] { 4f, 8f, 16f };
	static float[] _ShakeTime = new float[] { 0.15f, 0.2f, 0.3f };

	Camera m_main;
	Camera m_layer0;
	float m_power;
	float m_timer = 0f;

	/// <summary>
	/// main is the camera of layer 1, layer0 the one of layer 0. A shake started during another
	/// replaces it.
	/// </summary>
	public void PlayObjectShake(Camera main, Camera layer0, int strength)
	{
		m_main = main;
		m_layer0 = layer0;
		m_power = _ShakePower[strength];
		m_timer = _ShakeTime[strength];
	}

	void Update()
	{
		if (m_timer <= 0f)
		{
			return;
		}

		m_timer -= Time.deltaTime;
		if (m_timer <= 0f)
		{
			m_main.transform.localPosition = _OriginCameraLayer01;
			m_layer0.transform.localPosition = _OriginCameraLayer00;
			return;
		}

		Vector3 offset = new Vector3(Random.Range(-m_power, m_power), Random.Range(-m_power, m_power), 0f);
		m_main.transform.localPosition = _OriginCameraLayer01 + offset;
		m_layer0.transform.localPosition = _OriginCameraLayer00 + offset;
	}
}
