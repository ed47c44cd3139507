/*
 * Handles two callbacks: onAnimationEvent passes this object to m_delegateEvent, and
 * onAnimationEnded deactivates the object when the serialized flag is set.
 */
using UnityEngine;

public class UIAnimationEvent : MonoBehaviour
{
    public UIEventListener.VoidDelegate m_delegateEvent = null;
    [SerializeField] private bool m_isDisableAfterAnimEnded = false;
    void Start()
    {

    }

    private void onAnimationEvent()
    {
        if( m_delegateEvent != null)
        {
            m_delegateEvent(this.gameObject);
        }
    }

    private void onAnimationEnded()
    {
        if( m_isDisableAfterAnimEnded == true)
        {
            this.gameObject.SetActive(false);
        }
    }


}
