/*
 * Measures elapsed real time from Time.realtimeSinceStartup, so Time.timeScale has no effect, and
 * shifts the start time forward by any paused span. For example, Play at 10, Pause at 15 and
 * Resume at 20 give a start of 15.
 */
using UnityEngine;

public class IgnoreTimeScaleTimer : MonoBehaviour {
	
	private float m_fStartTime = 0f;
	private float m_fLastPauseTime = 0f;
	
	public void Play()
	{
		m_fStartTime = Time.realtimeSinceStartup;
		m_fLastPauseTime = 0f;
	}
	public void Stop()
	{
		m_fStartTime = 0f;
		m_fLastPauseTime = 0;
	}
	public void Pause()
	{
		m_fLastPauseTime = Time.realtimeSinceStartup;
	}
	public void Resume()
	{
		if( m_fLastPauseTime > 0f )
		{
			m_fStartTime += (Time.realtimeSinceStartup - m_fLastPauseTime);
		}
	}
	
	public bool IsPlaying
	{
		get {return m_fStartTime > 0f;}
	}
	public float time
	{
		get {return m_fStartTime > 0f ? Time.realtimeSinceStartup - m_fStartTime : 0f;}
	}
}
