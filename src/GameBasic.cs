/*
 * Base class for the scene controllers. It keeps a set of audio clips that play_wave looks up by
 * name and plays through AudioManager, and a fade flag that update_bgmfade reads each time it is
 * called.
 */
using UnityEngine;

public abstract class GameBasic : MonoBehaviour
{
    public AudioClip[] m_audioClips;

    protected bool m_bgmfade = false;

    void Start ()
    {
    }
	
	void Update ()
    {
	}

    protected void update_bgmfade(AudioSource audiosource)
    {
        if (m_bgmfade && audiosource.volume > 0)
        {
            // Volume runs from 0 to 1 and drops by the frame time, so a full-volume track fades
            // out in about one second. At zero it is clamped, stopped and the flag cleared.
            audiosource.volume -= Time.deltaTime;
            if (audiosource.volume <= 0)
            {
                audiosource.volume = 0;
                audiosource.Stop();
                m_bgmfade = false;
            }
        }
    }

    public AudioClip play_wave(string strName, bool isLoop = false)
    {
        for (int i = 0; i < m_audioClips.Length; i++)
        {
            AudioClip clip = m_audioClips[i];
            if (clip != null && clip.name == strName)
            {
                AudioManager.Instance.PlayAudioClip(clip, isLoop);
                return clip;
            }
        }

        return null;
    }

    public virtual void did_fade_end() { }
}
