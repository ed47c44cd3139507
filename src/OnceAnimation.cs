/*
 * Drives a one-shot EasyMotion2D sprite effect: animation-event handlers fade it, play a sound,
 * notify listeners and mark it finished, after which Update refunds it to a pool, destroys it or
 * deactivates it. initialize restarts playback with m_life at 0, and EndAnimation sets it to -1.
 */
using UnityEngine;

using EasyMotion2D;

public class OnceAnimation : MonoBehaviour
{
	[SerializeField] private AudioClip m_clip;
	public UnityEngine.GameObject m_obFollowObject = null;
	public MemoryPoolPrefabs m_useMemPool = null;
	// 시스템 사용
	private float m_alphaBlendFactor = 0.0f;
	[SerializeField] private bool m_isDestory = true;
	private int m_life = 1;
	public delegate void onAnimationDelegate(string strName);
    public onAnimationDelegate onEndAnimation = null;
    public onAnimationDelegate onEventAnimation = null;

    private EasyMotion2D.SpriteAnimation m_anim = null;
	private EasyMotion2D.SpriteRenderer m_renderer = null;

    private void Start() {
	    m_anim = this.GetComponent<EasyMotion2D.SpriteAnimation>();
        m_renderer = this.GetComponent<EasyMotion2D.SpriteRenderer>();		
	}
    private void OnEnable()
    {
	    // Clears the end callback on each enable so a pooled instance does not report to the
	    // previous user's listener.
	    onEndAnimation = null;
	    // A reused effect starts opaque; it fades again only when its clip raises AlphaBlend.
	    m_alphaBlendFactor = 0.0f;

        if (m_renderer != null)
        {
            m_renderer.color = Color.white;
        }
    }
	private void OnDisable() {
		m_obFollowObject = null;
	}
    private void OnDestroy() 
    {
        if(onEndAnimation != null) 
        {
            onEndAnimation(this.gameObject.name);
        }
    }
	public void initialize(bool isDestory) {
		m_isDestory = isDestory;
		m_life = 0;
		if(m_anim != null) 
		{
			m_anim.StopAll();
			m_anim.Play();
		}
	}
	private void Update() 
	{
		// Pool refund takes priority over m_isDestory; with neither, the object is just
		// deactivated.
		if(m_life < 0) 
		{
			if(m_useMemPool != null) 
			{
				m_useMemPool.RefundObject(gameObject);
			} 
			else if(m_isDestory) 
			{
				DestroyImmediate(gameObject);
			} 
			else 
			{
				gameObject.SetActive(false);
			}
		}
		else 
		{
			if(m_alphaBlendFactor > 0.0f && m_renderer != null) 
			{
				// Alpha drops by the factor per second: a factor of 2 takes a fully opaque sprite
				// to transparent in 0.5 seconds.
				m_renderer.color.a -= Time.deltaTime * m_alphaBlendFactor;
			}
			if(m_obFollowObject != null) {
				// Copies the target's localPosition, so the positions match only relative to each
				// object's own parent.
				transform.localPosition = m_obFollowObject.transform.localPosition;
			}
		}
	}
	
    private void EventAnimation(EasyMotion2D.SpriteAnimationEvent evt) 
	{
        if(onEventAnimation != null) 
		{
            onEventAnimation(this.gameObject.name);
        }
    }
    private void PlaySound(EasyMotion2D.SpriteAnimationEvent evt) 
	{
        if(m_clip != null) 
		{
			AudioManager.Instance.PlayAudioClip(m_clip);
        }
    }
    private void AlphaBlend(EasyMotion2D.SpriteAnimationEvent evt) 
	{
        // The event's float parameter becomes the fade rate that Update applies every frame.
        m_alphaBlendFactor = evt.floatParameter;
    }
    private void EndAnimation(EasyMotion2D.SpriteAnimationEvent evt) 
	{
       	m_life = -1;
    }
    private void OnceAnimationEvent(EasyMotion2D.SpriteAnimationEvent evt) 
    {
        GameObject.FindWithTag("GameState").SendMessage("OnceAnimationEvent" , this.gameObject.name);
    }
}
