/*
 * Shows pooled floating labels for damage numbers and gold pickups, plus a boss warning and a
 * stage notice. Each Create method reuses an inactive clone from its pool, or clones the scene
 * template under the template's parent when none is free. It then positions the clone, sets its
 * text and restarts its animation. Update later hides every clone whose animation has reached its
 * end, which returns it to the pool. Instance is set only in Awake, so callers get null before
 * this component has woken.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanelEffect : MonoBehaviour 
{
	/// <summary>
	/// The last UIPanelEffect to run Awake becomes the shared instance; nothing clears it when that
	/// object is destroyed.
	/// </summary>
	private static UIPanelEffect m_instance = null;
	public static UIPanelEffect Instance { get { return m_instance; } }
	
	[SerializeField] private GameObject m_damage00font52;
	[SerializeField] private GameObject m_damage01font58;
	[SerializeField] private GameObject m_damage02font58;
	[SerializeField] private GameObject m_obBosswarning;
	[SerializeField] private GameObject m_obGoldGet;
	[SerializeField] private GameObject m_obStageNotic;
	
	[SerializeField] private UILabel m_strStageNotic;
	
	/// <summary>
	/// One pool per label kind. A clone that is inactive counts as free. The templates themselves
	/// are never added, so the pools start empty and grow on demand.
	/// </summary>
	List< GEffectContent > m_arrDamage00 = new List< GEffectContent >();
	List< GEffectContent > m_arrDamage01 = new List< GEffectContent >();
	List< GEffectContent > m_arrDamage02 = new List< GEffectContent >();
	List< GEffectContent > m_arrGoldGet = new List< GEffectContent >();

	void Awake()
	{
		m_instance = this;
	}
	/// <summary>
	/// Shows a damage number using the font-52 template at a fixed spot that depends on the game
	/// mode.
	/// </summary>
	public void CreateDamageFont00( long damage )
	{
		GEffectContent content = null;
		foreach( GEffectContent c in m_arrDamage00 )
		{
			if( !c.gameObject.activeSelf ) 
			{
				content = c;
				break;
			}
		}
		// No free clone exists, so the pool grows by one. With three numbers still animating, this
		// call makes a fourth clone.
		if( content == null ) 
		{
			GameObject obj = Instantiate( m_damage00font52 );
			obj.transform.parent = m_damage00font52.transform.parent;
			obj.transform.localScale = Vector3.one;
			content = obj.GetComponent< GEffectContent >();
			m_arrDamage00.Add( content );
		}
		// The Normal game mode places the number at x 187, any other mode at x 70; y and z are the same in
		// both.
		float x = GameRuns.Instance.m_gameMode == GameDefine.eGameMode.Normal ? 187.0f : 70.0f;
		content.gameObject.transform.localPosition = new Vector3( x, 210.0f, -10.0f );
		content.gameObject.transform.localScale = Vector3.one;
		content.gameObject.SetActive( true );
		content.m_strLabel.text = damage.ToString();
		// Stopping before Play restarts a reused clone's clip from the beginning instead of
		// letting it continue from where it was.
		content.m_anim.Stop();
		content.m_anim.Play();
	}
	/// <summary>
	/// Shows a damage number from the normal or the super pool, chosen by isSuper.
	/// </summary>
	public void CreateDamageFont01( long damage, bool isSuper )
	{
		// Nothing is shown while no enemy instance exists.
		if( GEnemy.Instance == null ) return;
		GEffectContent content = null;
		// Super hits use their own pool and template, so normal and super clones never swap looks.
		List< GEffectContent > list = isSuper ? m_arrDamage02 : m_arrDamage01;
		foreach( GEffectContent c in list )
		{
			if( !c.gameObject.activeSelf ) 
			{
				content = c;
				break;
			}
		}
		if( content == null ) 
		{
			GameObject obj = Instantiate( isSuper ? m_damage02font58 : m_damage01font58 );
			// Clones of both templates are parented under the normal template's parent.
			obj.transform.parent = m_damage01font58.transform.parent;
			obj.transform.localScale = Vector3.one;
			content = obj.GetComponent< GEffectContent >();
			if( isSuper )
			{
				m_arrDamage02.Add( content );
			}
			else
			{
				m_arrDamage01.Add( content );
			}
		}
		float x = GameRuns.Instance.m_gameMode == GameDefine.eGameMode.Normal ? 187.0f : 70.0f;
		content.gameObject.transform.localPosition = new Vector3( x, 210.0f, -10.0f );
		// Super hits are drawn 30% larger than normal ones.
		content.gameObject.transform.localScale = isSuper ? new Vector3( 1.3f, 1.3f, 1.3f ) : Vector3.one;
		content.gameObject.SetActive( true );
		content.m_strLabel.text = damage.ToString();
		content.m_anim.Stop();
		content.m_anim.Play();
	}
	/// <summary>
	/// pos is read as a viewport point of the first camera in GameRuns, where (0.5, 0.5) is the
	/// screen centre.
	/// </summary>
	public void CreateGoldGet( long gold, Vector3 pos )
	{
		GEffectContent content = null;
		foreach( GEffectContent c in m_arrGoldGet )
		{
			if( !c.gameObject.activeSelf ) 
			{
				content = c;
				break;
			}
		}
		if( content == null ) 
		{
			GameObject obj = Instantiate( m_obGoldGet );
			obj.transform.parent = m_obGoldGet.transform.parent;
			obj.transform.localScale = Vector3.one;
			content = obj.GetComponent< GEffectContent >();
			m_arrGoldGet.Add( content );
		}
		// First converts the viewport point to world space, then into the local space of the
		// label's parent, so the label lines up with that screen spot.
		pos = GameRuns.Instance.m_camera[0].ViewportToWorldPoint( pos );
		pos = content.transform.parent.InverseTransformPoint( pos );
		// Zeroing z keeps the label on the parent's plane, whatever depth the conversion produced.
		pos.z = 0;
		content.gameObject.transform.localPosition = pos;
		content.gameObject.transform.localScale = Vector3.one;
		content.gameObject.SetActive( true );
		content.m_strLabel.text = gold.ToString();
		content.m_anim.Stop();
		content.m_anim.Play();
	}
	/// <summary>
	/// Runs every frame. A clone stays active only until its clip's normalized time reaches 1.
	/// </summary>
	void Update()
	{
		UpdateDamageFont00();
		UpdateDamageFont01();
		UpdateGoldGet();
	}
	void UpdateDamageFont00()
	{
		for( int i=0; i<m_arrDamage00.Count; ++i )
		{
			GEffectContent obj = m_arrDamage00[i];
			if( obj.gameObject.activeSelf )
			{
				// The state is looked up by the clip's name, so the check follows the clip
				// assigned to that clone's Animation.
				if( obj.m_anim[obj.m_anim.clip.name].normalizedTime >= 1.0f )
				{
					obj.gameObject.SetActive( false );
				}
			}
		}
	}
	void UpdateDamageFont01()
	{
		for( int i=0; i<m_arrDamage01.Count; ++i )
		{
			GEffectContent obj = m_arrDamage01[i];
			if( obj.gameObject.activeSelf )
			{
				if( obj.m_anim[obj.m_anim.clip.name].normalizedTime >= 1.0f )
				{
					obj.gameObject.SetActive( false );
				}
			}
		}
		for( int i=0; i<m_arrDamage02.Count; ++i )
		{
			GEffectContent obj = m_arrDamage02[i];
			if( obj.gameObject.activeSelf )
			{
				if( obj.m_anim[obj.m_anim.clip.name].normalizedTime >= 1.0f )
				{
					obj.gameObject.SetActive( false );
				}
			}
		}
	}
	void UpdateGoldGet()
	{
		for( int i=0; i<m_arrGoldGet.Count; ++i )
		{
			GEffectContent obj = m_arrGoldGet[i];
			if( obj.gameObject.activeSelf )
			{
				if( obj.m_anim[obj.m_anim.clip.name].normalizedTime >= 1.0f )
				{
					obj.gameObject.SetActive( false );
				}
			}
		}
	}
	/// <summary>
	/// Only activates the warning object; this class never hides it again.
	/// </summary>
	public void ShowBossWarning()
	{
		m_obBosswarning.SetActive( true );
	}
	public void ShowStageNotic()
	{
		m_obStageNotic.SetActive( true );
		// The stage counter is zero-based, so a stored stage of 0 shows "FLOOR 1".
		m_strStageNotic.text = "FLOOR " + (GameDefine.Define._stage.Int + 1);
	}
}
