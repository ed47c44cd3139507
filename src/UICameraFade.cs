/*
 * Runs a full-screen shader transition on this camera. BeginFading resets a value to -1.5, and
 * Update raises it by 0.5 per second up to 1.5, a span of 6 s. The shader receives 1.25 − |value|
 * clamped to 0..1. CameraFadingCompleted fires with 0 when the value crosses zero and with 1 at
 * the end.
 */
using UnityEngine;

public class UICameraFade : MonoBehaviour
{
	//Singleton
	static UICameraFade m_instance = null;
    public static event System.Action<int> CameraFadingCompleted;

    [SerializeField]
    private Shader[]	m_allShaders;
	private Material	m_cameraShaderMaterial;
	private bool	m_isFading = false;
	private float 	m_value = -1.5f;
	private float 	m_fadespeed = 0.5f;

    public static UICameraFade Instance
    {
        get {
            return m_instance;
        }
    }
    public bool isFading {
        get {
            return m_isFading;
        }
    }

    void Awake()
    {
        m_instance = this;
        // Overwrites the first two serialized entries, so the array needs at least two elements.
        m_allShaders[0] = Resources.Load("Shader/Random Squares Grow") as Shader;
        m_allShaders[1] = Resources.Load("Shader/Random Rectangles Grow") as Shader;
    }

    void Start()
    {
        m_cameraShaderMaterial = new Material(m_allShaders[0]);
        m_cameraShaderMaterial.SetInt("fadeToBackgroundColour", 0);
        m_cameraShaderMaterial.shader = m_allShaders[0];
    }

	void Update () {
        
        if (m_isFading)
        {
            float oldValue = m_value;
            m_value += (Time.deltaTime * m_fadespeed);
            
            if(oldValue < 0 && m_value >= 0) {
                if( CameraFadingCompleted != null ) {
                    CameraFadingCompleted(0);
                }
			}
			else if (m_value >= 1.5)
			{
				m_value = 1.5f;
				m_isFading = false;
                if( CameraFadingCompleted != null ) {
                    CameraFadingCompleted(1);
                }
			}
        }

        if (m_cameraShaderMaterial.HasProperty("value"))
        {
            // A value of -0.5 gives 0.75, 0.2 gives 1.05 clamped to 1, and ±1.5 gives 0.
            m_cameraShaderMaterial.SetFloat("value", Mathf.Clamp(1.25f - Mathf.Abs(m_value), 0, 1));
        }
	}

	void OnRenderImage(RenderTexture sourceRenderTexture, RenderTexture destinationRenderTexture)
	{
        sourceRenderTexture.wrapMode = TextureWrapMode.Repeat;
		Graphics.Blit(sourceRenderTexture, destinationRenderTexture, m_cameraShaderMaterial);
	}

    public void BeginFading(int type)
    {
        m_value = -1.5f;
        m_isFading = true;
        // A type at or beyond the shader count keeps the current shader.
        if( type < m_allShaders.Length ) {
            m_cameraShaderMaterial.shader = m_allShaders[type];
        }
    }
}
