using UnityEngine;

/// <summary>
/// Base for game objects; m_timer is the shared time value that subclasses drive.
/// </summary>
public class GObject : MonoBehaviour
{
	// Private
	protected float		m_timer;
	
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
}
