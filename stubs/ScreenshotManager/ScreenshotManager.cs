// Stands in for the Screenshot Manager plug-in: a screenshot is a blank texture the size of the screen; saving records the path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ScreenshotManager : MonoBehaviour
{
	public static event Action<Texture2D> OnScreenshotTaken;
	public static event Action<string> OnScreenshotSaved;

	// Paths of the images saved so far (tests may read them).
	public static readonly List<string> savedPaths = new List<string>();

	static ScreenshotManager m_instance;

	public static void SaveScreenshot(string fileName)
	{
		if (m_instance == null)
		{
			m_instance = new GameObject("ScreenshotManager").AddComponent<ScreenshotManager>();
			DontDestroyOnLoad(m_instance.gameObject);
		}
		m_instance.StartCoroutine(m_instance.Grab(fileName));
	}

	// The screen is read at the end of the frame. The save is reported before the texture is handed out, so the
	// share panel that OnScreenshotTaken opens (it closes on OnScreenshotSaved) hears only its own gallery save.
	IEnumerator Grab(string fileName)
	{
		yield return new WaitForEndOfFrame();
		Texture2D texture = new Texture2D(Screen.width, Screen.height);
		Save(Path.Combine(Application.persistentDataPath, fileName + "_" + (savedPaths.Count + 1) + ".jpg"));
		if (OnScreenshotTaken != null) OnScreenshotTaken(texture);
	}

	public static void SaveTextureToGallery(Texture2D texture, string albumName, string fileType)
	{
		Save(Path.Combine(Application.persistentDataPath, albumName, "image_" + (savedPaths.Count + 1) + "." + fileType));
	}

	static void Save(string path)
	{
		savedPaths.Add(path);
		if (OnScreenshotSaved != null) OnScreenshotSaved(path);
	}
}
