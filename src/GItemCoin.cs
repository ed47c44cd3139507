/*
 * Handles a dropped coin that carries its value in an AntiHackLong. It falls and flies to the gold
 * UI slot through the base drop motion, then adds that value to the player's coins on arrival.
 * Awake creates m_cost before initialize writes the value into it.
 */
using UnityEngine;
using EasyMotion2D;

public class GItemCoin : GItemObject
{
	// Private
	private AntiHackLong	m_cost;

    // Public Methods
    public static bool      _isLuck = false;
    /// <summary>
    /// Chooses how the coin is released on arrival: true deactivates it, false refunds it to the
    /// coin pool.
    /// </summary>
    public bool isCoinBig { get; set; }

	// Monobehaviour
	void Awake()
	{
		m_cost = new AntiHackLong(0);
	}

	// Use this for initialization
	protected new void Start ()
    {
		m_collider = GetComponent<BoxCollider>();
	}

	void OnEnable()
	{
		m_strSoundName = "take_coin";
	}

	public void initialize(long cost)
	{
		m_cost.Long = cost;
		// Common
		InitializeItemObject();
		// Mine
		m_tposition = GPlayer.Instance.GetUIPosition("GoldPosition");

		GameRuns.Instance.play_wave("drop_coin", false);
	}

	// Update is called once per frame
	void Update()
    {
		if(GameDefine.Define._isPause)
			return;

		if(!m_isAlive)
			return;
		
		// Common
		if(UpdateItemDrop())
		{		
			m_isAlive = false;
			// Read once per pickup, because m_isAlive is cleared first and UpdateItemDrop returns
			// false afterwards.
			GameDefine.Define.Instance.AddCoin(m_cost.Long);
			UIPanelMain._isNeedLabelUpdate = true;

            // Mine
            if (isCoinBig)
                gameObject.SetActive(false);
            else
            {
                GameRuns.Instance.mempoolCoin.RefundObject(gameObject);
            }

		}
		
		// Mine
		if(m_waitEndFrames == 1)
		{
			// m_waitEndFrames reaches 1 on the first non-arriving flight frame, so the gold popup
			// is made once, at the resting position raised by up to 30 units.
			m_lastWaitPos.y = m_lastWaitPos.y + Random.Range(0f, 30f);
			UIPanelEffect.Instance.CreateGoldGet(m_cost.Long, GPlayer.Instance.GetMainCamera.WorldToViewportPoint(m_lastWaitPos));
		}
	}

	void EndAnimation(SpriteAnimationEvent e)
    {
	}
}
