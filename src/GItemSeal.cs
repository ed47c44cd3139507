using UnityEngine;
using EasyMotion2D;

/// <summary>
/// Seal pickup that adds one seal on arrival and is then destroyed.
/// </summary>
public class GItemSeal : GItemObject {
	// Private
	private SpriteAnimation	m_anim;
	
	// Public Methods
	
	// Private Methods
	void Awake()
	{
		m_anim = gameObject.GetComponent<SpriteAnimation>();
	}
	
	// Use this for initialization
	protected new void Start ()
	{
		m_collider = GetComponent<BoxCollider>();
	}
	
	void OnEnable()
	{
		m_strSoundName = "take_item";
	}
	
	public void initialize()
	{
		// Common
		InitializeItemObject();
		// Mine
		m_tposition = GPlayer.Instance.GetUIPosition("SealPosition");
	}
	
	// Update is called once per frame
	void Update () {
		if(GameDefine.Define._isPause)
			return;
		
		if(!m_isAlive)
			return;
		
		// Common
		if(UpdateItemDrop())
		{		
			m_isAlive = false;
			// Counted before the label refresh flag so the next refresh shows the new total.
			GameDefine.Define._sealCount.Int += 1;
			UIPanelMain._isNeedLabelUpdate = true; 
			
			DestroyImmediate(gameObject);
		}
	}
	
	void EndAnimation(SpriteAnimationEvent e)
    {
	}
}
