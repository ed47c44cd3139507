using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the game's sounds on AudioSources of one object kept across scenes. BGA is the
/// background music, on its own source; other clips are effects.
/// </summary>
public class AudioManager : MonoBehaviour {

	static AudioManager m_instance;

	AudioSource m_bga;
	AudioSource m_effect;
	List<AudioSource> m_listLoop = new List<AudioSource>();
	bool m_isBGAOn = true;
	bool m_isEffectOn = true;

	public static AudioManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject go = new GameObject("AudioManager");
				m_instance = go.AddComponent<AudioManager>();
				DontDestroyOnLoad(go);
			}
			return m_instance;
		}
	}

	void Awake()
	{
		m_bga = gameObject.AddComponent<AudioSource>();
		m_effect = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// isBGA puts the clip on the background-music source, which
	/// LoadBGM of the scene fills; the story and ranking music pass false, so it plays beside a
	/// paused or stopped BGA. A one-off effect is a one-shot; a looping clip gets a source of its
	/// own, so StopAudioClip can stop it. priority is the AudioSource's (0 highest).
	/// </summary>
	public void PlayAudioClip(AudioClip clip, bool isLoop = false, bool isBGA = false, float volume = 1f, int priority = 128)
	{
		if (isBGA == false && isLoop == false)
		{
			m_effect.PlayOneShot(clip, volume);
			return;
		}

		AudioSource source = isBGA ? m_bga : GetLoopSource();
		source.clip = clip;
		source.loop = isLoop;
		source.volume = volume;
		source.priority = priority;
		source.mute = isBGA ? !m_isBGAOn : !m_isEffectOn;
		source.Play();
	}

	AudioSource GetLoopSource()
	{
		foreach (AudioSource source in m_listLoop)
		{
			if (source.isPlaying == false)
			{
				return source;
			}
		}
		AudioSource add = gameObject.AddComponent<AudioSource>();
		m_listLoop.Add(add);
		return add;
	}

	public void StopAudioClip(AudioClip clip)
	{
		foreach (AudioSource source in m_listLoop)
		{
			if (source.clip == clip)
			{
				source.Stop();
			}
		}
	}

	public void PauseBGA()
	{
		m_bga.Pause();
	}

	public void ResumeBGA()
	{
		m_bga.UnPause();
	}

	public void StopBGA()
	{
		m_bga.Stop();
	}

	/// <summary>
	/// Music on or off; off mutes the BGA, so it keeps its place and is heard again when turned on.
	/// </summary>
	public void BGAOnOff(bool isOn)
	{
		m_isBGAOn = isOn;
		m_bga.mute = !isOn;
	}

	public void EffectOnOff(bool isOn)
	{
		m_isEffectOn = isOn;
		m_effect.mute = !isOn;
		foreach (AudioSource source in m_listLoop)
		{
			source.mute = !isOn;
		}
	}

	public bool isBGAOpend()
	{
		return m_isBGAOn;
	}
}
