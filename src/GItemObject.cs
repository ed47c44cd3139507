/*
 * Provides the base motion shared by dropped pickups. InitializeItemObject launches the item near
 * the enemy rectangle, and each subclass then calls UpdateItemDrop every frame until it returns
 * true on arrival at m_tposition. The motion has three phases: an arc through MoveCoin that
 * bounces on the floor at y = -550 until vertical speed falls to 3 or less, an idle wait that a
 * tap shortens, and a straight flight. Subclasses must set m_collider, m_tposition and
 * m_strSoundName.
 */
using UnityEngine;
using EasyMotion2D;

public class GItemObject : GObject
{
	// Private
	protected const float ItemWaitTime = 4f;

	/// <summary>
	/// UpdateItemDrop returns false while this is false.
	/// </summary>
	protected bool			m_isAlive = false;
	
	protected BoxCollider	m_collider;
	protected float			m_speedy;
	protected float			m_speedx;
	protected float			m_accelerat;
	
	protected Vector3		m_tposition;	// Targer Position

	protected float			m_timerWait;
	protected Vector3		m_lastWaitPos;

	/// <summary>
	/// Counts flight frames that did not arrive; reset to 0 on initialize.
	/// </summary>
	protected int			m_waitEndFrames;

	private float			m_lastIdleTime;

	protected string		m_strSoundName = "take_coin";

	// Monobehaviour
	void Awake()
	{
	}
	
	// Use this for initialization
	protected void Start()
	{
	}
	
	void OnEnable()
	{
	}
	// Mine
	protected void InitializeItemObject()
	{
		m_isAlive = true;
		
		// Integer Range gives a horizontal speed from 100 to 599.
		m_speedx = Random.Range(100, 600);
		m_speedy = Random.Range(14.0f, 18.0f);
		m_accelerat = -10.8f;
		
		m_timer = 1f;
		
		// Change position.
		Vector3 v = transform.localPosition;
		v.x = GameRuns.Instance.GetEnemyRect.x + Random.Range(50, 100);
		v.y = GameRuns.Instance.GetEnemyRect.y - 70f;
		v.z = 1f;
		transform.localPosition = v;
		
		
		m_waitEndFrames = 0;

		// Example: idle level 1 gives 4 - 2.4 = 1.6 s, while level 2 gives -0.8, which is clamped
		// to 0.05 s.
		m_lastIdleTime = ItemWaitTime;
		if (GameDefine.Define._itemIdleTimeLv.Int >= 1)
		{
			m_lastIdleTime -= GameDefine.Define._itemIdleTimeLv.Int * 2.4f;
		}
		m_lastIdleTime = Mathf.Clamp(m_lastIdleTime, 0.05f, ItemWaitTime);
	}
	
	bool isClicked()
	{			
		if(InputHelper.IsPressed && m_collider != null)
		{
			// Only this item's own collider is tested, with the ray origin's z forced to 0; a hit
			// plays m_strSoundName.
			Ray ray = GPlayer.Instance.GetMainCamera.ScreenPointToRay(InputHelper.TouchPos);
			
			Vector3 orgPoint = ray.origin;
			orgPoint.z = 0;
			ray.origin = orgPoint;
			
			RaycastHit hit;
			
			if(m_collider.Raycast(ray, out hit, Mathf.Infinity))
			{
				GameRuns.Instance.play_wave(m_strSoundName, false);
				return true;
			}
		}
		
		return false;
	}
	
	protected bool UpdateItemDrop()
	{
		// Already Destroyed
		if(!m_isAlive)
			return false;
		
		Vector3 p = transform.localPosition;
		
		if(m_speedy > 3f)
		{
			float bound = -550f;
			
			if(MoveCoin(ref p))
			{
				// On a floor hit, y drops to 40% of its speed and x to half, and the arc restarts
				// at time 0. For example, speedy 15 becomes 6 and then 2.4, which ends the arc at
				// the second floor hit.
				p.y = bound + 0.1f;
				
				m_speedy *= 0.4f;
				m_speedx *= 0.5f;
				
				m_timer = 0f; // Reset timer.
				
				MoveCoin(ref p); // Second MoveCoin.
			}
			
			// Refilled on every arc frame, so the idle countdown starts only once the item
			// settles.
			m_timerWait = m_lastIdleTime;
			transform.localPosition = p;
			
			m_lastWaitPos = p;
		}
		else
		{
			// Time waiting
			if(m_timerWait <= 0f)
			{
				// Move to target
				Vector3 v = (m_tposition - p);	// Vector somewhere
				v.z = 0;
				float _distance = v.magnitude;	// Distance

				v.Normalize();			// Normalize Speed
				
				float speed = 2000;
				p += v * speed * Time.deltaTime;

				v = (m_tposition - p);
				v.z = 0;
				
				// Arrival is counted within 10 units, or when the step overshot and left the
				// target farther away than before.
				if(v.magnitude < 10f ||	_distance < v.magnitude)
				{
					// Arrived.
					return true;
				}
				else 
				{
					transform.localPosition = p;
					m_waitEndFrames++;
				}
			}
			else
			{
				if(isClicked())
				{
					// A tap leaves almost no wait, so the flight starts on the next frame.
					m_timerWait = 0.01f;
				}

				m_timerWait -= Time.deltaTime;
				
				if(m_timerWait <= 0f)
					m_timerWait	= 0f;
			}
		}
		
		return false;
	}
	
	bool MoveCoin(ref Vector3 p)
	{
		float bound = -550f;
		
		Vector3 next = p;
		
		next.x -= m_speedx * Time.deltaTime;
		// Adds speedy*t + 0.5*a*t² to y each frame, with t advancing 8 times real time. With
		// speedy 15, the step turns downward once t passes about 2.78.
		next.y += m_speedy * m_timer + 0.5f * m_accelerat * (m_timer * m_timer);
		
		if(next.x < 30)
			next.x = 30;

		m_timer += Time.deltaTime * 8f;

		// floor
		if(next.y <= bound)
		{
			// p is left unchanged so the caller can place the bounce.
			return true;
		}
		else
		{
			p = next;
		}
		
		return false;
	}
}
