/*
 * Maps a point seen by the player's main camera to the same viewport spot in the world space of a
 * serialized UI camera, so UI can sit over gameplay objects. Instance is set in Awake.
 */
using UnityEngine;

public class UICameraEffect : MonoBehaviour
{
    static private UICameraEffect m_instance = null;

    [SerializeField]
	private Camera	m_camera;

    public static UICameraEffect Instance
    {
        get {
            return m_instance;
        }
    }

	void Awake()
	{
        m_instance = this;
	}

	void Start () {
	
	}

    void OnEnable()
    {
    }

    /// <summary>
    /// Goes from world to viewport on the main camera, then from viewport back to world on
    /// m_camera. The z value carries through as depth.
    /// </summary>
    public Vector3 GetPosition(Vector3 p)
    {
        p = GPlayer.Instance.GetMainCamera.WorldToViewportPoint(p);
        p = m_camera.ViewportToWorldPoint(p);

        return p;
    }
}
