/*
 * Fades the screen to a colour or texture, loads a level by build index, then fades back out over
 * the new scene. Each call spawns a separate "Fade" object with its own LevelLoadFade and
 * GUITexture, and DoFade runs on that object, which outlives the load and destroys itself once
 * transparent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelLoadFade : MonoBehaviour {
	// Levelload 모든씬 종료시 그대로 유지되서 셋팅해 준다.
	static private LevelLoadFade m_Instance = null;

	static public LevelLoadFade Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new GameObject("LevelLoadFade").AddComponent<LevelLoadFade>();
			}
			return m_Instance; 
		}
	}
	
	
    // Use this for initialization
    void Start () {
	
    }
	
    // Update is called once per frame
    void Update () {
	
    }

    /// <summary>
    /// 화면 페이딩 효과 후 레벨 로딩, fadeTexture가 null 이면 백색 페이딩
    /// </summary>
    public void FadeAndLoadLevel(int level, Texture2D fadeTexture, float fadeLength) 
    {
        if (fadeTexture == null) 
        {
            FadeAndLoadLevel(level, Color.white, fadeLength);
            return;
        }
        GameObject fadeObject = new GameObject("Fade");
        fadeObject.AddComponent<LevelLoadFade>();
        fadeObject.AddComponent<GUITexture>();
        // Viewport 0.5, 0.5 centres the GUITexture; the large z draws it above GUI elements with
        // smaller z.
        fadeObject.transform.position = new Vector3(0.5f, 0.5f, 1000);
        fadeObject.GetComponent<GUITexture>().texture = fadeTexture;
        LevelLoadFade fade = (LevelLoadFade)fadeObject.GetComponent("LevelLoadFade");
        // The caller owns this texture, so DoFade is told not to destroy it.
        fade.StartCoroutine(fade.DoFade(level, fadeLength, false));
    }
    /// <summary>
    /// 화면 페이딩효과 후 레벨로드
    /// </summary>
    public void FadeAndLoadLevel(int level, Color color, float fadeLength) 
    {
        Texture2D fadeTexture = new Texture2D(1, 1);
        fadeTexture.SetPixel(0, 0, color);
        fadeTexture.Apply();
        GameObject fadeObject = new GameObject("Fade");
        fadeObject.AddComponent<LevelLoadFade>();
        fadeObject.AddComponent<GUITexture>();
        fadeObject.transform.position = new Vector3(0.5f, 0.5f, 1000);
        fadeObject.GetComponent<GUITexture>().texture = fadeTexture;
        // The generated texture must survive the load because the fade out still draws it; DoFade
        // frees it afterwards since destroyTexture is true.
        DontDestroyOnLoad(fadeTexture);
        LevelLoadFade fade = (LevelLoadFade)fadeObject.GetComponent("LevelLoadFade");
        fade.StartCoroutine(fade.DoFade(level, fadeLength, true));
    }
    /// <summary>
    /// 화면 페이딩 효과 코루틴
    /// </summary>
    private IEnumerator DoFade(int level, float fadeLength, bool destroyTexture) 
    {
        // Keeps the fade object alive across Application.LoadLevel so the second loop can run over
        // the new scene.
        DontDestroyOnLoad(gameObject);
        Color color = GetComponent<GUITexture>().color;
        color.a = 0.0f;
        GetComponent<GUITexture>().color = color;
        float time = 0.0f;
        while (time < fadeLength) {
            time += Time.deltaTime;
            color = GetComponent<GUITexture>().color;
            // With fadeLength 2 and time 0.5, alpha is 0.25; a fadeLength of 0 or less skips the
            // loop and goes straight to opaque.
            color.a = Mathf.InverseLerp(0.0f, fadeLength, time);
            GetComponent<GUITexture>().color = color;
            yield return 0;
        }
        color = GetComponent<GUITexture>().color;
        color.a = 1.0f;
        GetComponent<GUITexture>().color = color;
        // One frame with the full cover drawn before the level switches.
        yield return 0;

        Application.LoadLevel(level);
        time = 0.0f;
        while (time < fadeLength) {
            time += Time.deltaTime;
            color = GetComponent<GUITexture>().color;
            // Reversed bounds give 1 - time/fadeLength: time 0.5 of 2 gives 0.75.
            color.a = Mathf.InverseLerp(fadeLength, 0.0f, time);
            GetComponent<GUITexture>().color = color;
            yield return 0;
        }
        color = GetComponent<GUITexture>().color;
        color.a = 0.0f;
        GetComponent<GUITexture>().color = color;
        yield return 0;
        Destroy(gameObject);
        if (destroyTexture) 
        {
            Destroy(GetComponent<GUITexture>().texture);
        }
    }
}
