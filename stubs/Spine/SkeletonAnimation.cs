// Stands in for spine-unity's SkeletonAnimation (pre-3.x, global namespace): Reset starts the animation again; nothing is drawn.
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour
{
	float m_time;   // how long the animation has played

	public void Reset()
	{
		m_time = 0f;
	}

	void Update()
	{
		m_time += Time.deltaTime;
	}
}
