/*
 * Steps through a click-driven scenario, crossfading between step objects with a full-screen
 * sprite. Each Next click shows the sprite at alpha 0. Update then raises the alpha to 1, and
 * CameraFadingCompleted hides the current step and shows the next one. Update then lowers the
 * alpha to 0 and hides the sprite. Passing the last step sets isEndStep, which stops the fading.
 * An optional clip plays from Start and stops on disable.
 */
using UnityEngine;

public class UIPanelScenario : UIPanelBasic
{
	
	[SerializeField] private GameObject[] m_obStep;
	[SerializeField] private GameObject m_btnNext;
	[SerializeField] private AudioClip m_bgm;
	[SerializeField] private UISprite m_fadeground;
	
	
	private int m_step = 0;
	/// <summary>
	/// 0 while fading in, 1 while fading out.
	/// </summary>
	private int m_fadeType = 0;
	private bool m_isEndStep;
	
	
	public bool isEndStep
	{
		get { return m_isEndStep; }
	}
	
	
	private void Awake()
	{
		GameDefine.Define.Instance.AddClickEventListener(m_btnNext, onClickNext);
	}
	
	void Start ()
	{
		if (m_bgm != null)
		{
			AudioManager.Instance.PauseBGA();
			AudioManager.Instance.PlayAudioClip(m_bgm, true, false);
		}
	}
	
	void OnEnable()
	{
		m_step = 0;
		m_isEndStep = false;
	}
	
	void OnDisable()
	{
		if (m_bgm != null)
		{
			AudioManager.Instance.StopAudioClip(m_bgm);
		}
	}

	public void Show()
	{
	}

	
	void Update () 
	{
		if (!m_isEndStep && m_fadeground.gameObject.activeSelf)
		{
			if (m_fadeType == 0)
			{
				// Alpha changes by one unit per second, so each half of the fade lasts about one
				// second.
				m_fadeground.alpha += (Time.deltaTime * 1.0f);
				if (m_fadeground.alpha >= 1.0f)
				{
					m_fadeground.alpha = 1.0f;
					m_fadeType = 1;
					if (CameraFadingCompleted(0))
					{
						m_isEndStep = true;
					}
				}	
			}
			else
			{
				m_fadeground.alpha -= (Time.deltaTime * 1.0f);
				if (m_fadeground.alpha <= 0.0f)
				{
					m_fadeground.gameObject.SetActive(false);
					m_fadeground.alpha = 0.0f;
					m_fadeType = 0;
					CameraFadingCompleted(1);
				}
			}
		}
	}
	
	
	private bool CameraFadingCompleted(int endType)
	{
		if (endType == 0)
		{
			m_obStep[m_step].SetActive(false);
			m_step++;
			if (m_step >= m_obStep.Length)
			{
				return true;
			}
			m_obStep[m_step].SetActive(true);
		}
		return false;
	}
	
	
	private void onClickNext(GameObject go)
	{
		m_fadeType = 0;
		m_fadeground.alpha = 0.0f;
		m_fadeground.gameObject.SetActive(true);
	}
}
