using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Loads WWW requests for Server, one coroutine each, on an object kept across scenes. Header and
/// post data gathered in WWWRequest go with the next LoadWWWAsync.
/// </summary>
public class WWWManager : MonoBehaviour {

	public delegate void CallbackLoadComplete(WWWObject wwwobject);

	public class WWWObject
	{
		public WWW www;
		public CallbackLoadComplete callback;
		public bool isTimeOut;
	}

	public class Request
	{
		public Dictionary<string,string> dicHeader = new Dictionary<string,string>();
		public WWWForm form = new WWWForm();

		public void AddHeaderData(string key, string value)
		{
			dicHeader[key] = value;
		}

		public void AddPostData(string key, string value)
		{
			form.AddField(key, value);
		}
	}

	static WWWManager m_instance;

	public float timeout_time = 30f;
	public CallbackLoadComplete CallbackTimeOut = null;
	public Request WWWRequest = new Request();

	List<WWWObject> m_listLoading = new List<WWWObject>();

	public static WWWManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject go = new GameObject("WWWManager");
				m_instance = go.AddComponent<WWWManager>();
				DontDestroyOnLoad(go);
			}
			return m_instance;
		}
	}

	public static bool IsProtocolPath(string url)
	{
		return url.Contains("://");
	}

	public static bool IsSuccessWWWObject(WWWObject wwwobject)
	{
		return wwwobject.isTimeOut == false && string.IsNullOrEmpty(wwwobject.www.error);
	}

	/// <summary>
	/// is_post sends the header and post data of WWWRequest, otherwise a plain GET; either way
	/// WWWRequest starts empty for the next request.
	/// </summary>
	public void LoadWWWAsync(string url, bool is_post, CallbackLoadComplete callback)
	{
		WWWObject wwwobject = new WWWObject();
		wwwobject.www = is_post ? new WWW(url, WWWRequest.form.data, WWWRequest.dicHeader) : new WWW(url);
		wwwobject.callback = callback;
		WWWRequest = new Request();

		m_listLoading.Add(wwwobject);
		StartCoroutine(LoadWWW(wwwobject));
	}

	/// <summary>
	/// A request still loading after timeout_time seconds (real time, so a paused game still
	/// times out) goes to CallbackTimeOut and then to its own callback as failed, so its caller
	/// always gets an answer, unless CallbackTimeOut stopped all loads.
	/// </summary>
	IEnumerator LoadWWW(WWWObject wwwobject)
	{
		float start = Time.realtimeSinceStartup;
		while (wwwobject.www.isDone == false)
		{
			if (Time.realtimeSinceStartup - start >= timeout_time)
			{
				wwwobject.isTimeOut = true;
				wwwobject.www.Dispose();
				if (CallbackTimeOut != null)
				{
					CallbackTimeOut(wwwobject);
				}
				break;
			}
			yield return null;
		}

		if (m_listLoading.Remove(wwwobject) && wwwobject.callback != null)
		{
			wwwobject.callback(wwwobject);
		}
	}

	public void StopAllLoadWWW()
	{
		StopAllCoroutines();
		foreach (WWWObject wwwobject in m_listLoading)
		{
			wwwobject.www.Dispose();
		}
		m_listLoading.Clear();
	}
}
