/*
 * Base for popup panels. OnIn replays the optional intro animation. OnOut shrinks the panel to
 * zero scale and deactivates it. Subclasses call UpdateBackSpaceKey from Update so that Escape or
 * Q closes them.
 */
using UnityEngine;

public class UIPanelBasic : MonoBehaviour {

    public Animation m_popupIntro;

	void Awake () {
	
	}

	void Start () {
	
	}

    public virtual void OnIn()
    {
        if (null != m_popupIntro)
        {
            m_popupIntro.Stop();
            m_popupIntro.Play();
        }
    }

    public virtual void OnOut()
    {
        if (null != m_popupIntro)
        {
            m_popupIntro.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
        }

        gameObject.SetActive(false);
    }

	protected bool isClickBackSpaceKey()
	{
		return (Input.GetKeyUp(KeyCode.Escape)
		        ||Input.GetKeyUp(KeyCode.Q)
		        );
	}

    protected void UpdateBackSpaceKey()
    {
        if (isClickBackSpaceKey())
        {
            UIPanelMessageBox question = FindObjectOfType<UIPanelMessageBox>();
            // Closing is skipped while a UIPanelMessageBox is active, so the key does not shut the
            // panel that sits behind an open message.
            if (null == question || !question.gameObject.activeSelf)
            {
                OnOut();
            }
        }
    }
}
