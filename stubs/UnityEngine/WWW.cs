// Stands in for UnityEngine.WWW and WWWForm: each request goes to the in-process handler registered for its host and is answered on the next frame.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		public delegate byte[] HostHandler(string url, byte[] postData, Dictionary<string, string> headers);
		static readonly Dictionary<string, HostHandler> s_hosts = new Dictionary<string, HostHandler>(StringComparer.OrdinalIgnoreCase);
		public static void RegisterHost(string host, HostHandler handler) { s_hosts[host] = handler; }
		internal static void ResetHosts() { s_hosts.Clear(); }

		readonly byte[] m_postData;
		readonly Dictionary<string, string> m_headers;
		readonly int m_frame;
		byte[] m_bytes;

		public WWW(string url) : this(url, null, new Dictionary<string, string>()) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, new Dictionary<string, string>()) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			m_postData = postData;
			m_headers = headers;
			m_frame = Time.frameCount;
			Engine.s_requests.Add(this);
		}

		public string url { get; private set; }
		public bool isDone { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get { return m_bytes ?? new byte[0]; } }
		public string text { get { return m_bytes == null ? string.Empty : Encoding.UTF8.GetString(m_bytes).TrimStart('\uFEFF'); } }
		/// <summary>
		/// Always a new blank 2x2 texture here, whatever the response held; Unity decodes the
		/// downloaded image into it.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(2, 2); } }
		/// <summary>
		/// Does nothing in this stub, so the texture keeps its contents; Unity loads the downloaded
		/// image into it.
		/// </summary>
		public void LoadImageIntoTexture(Texture2D tex) { }
		public void Dispose() { Engine.s_requests.Remove(this); }

		// Called by the frame loop: a request is answered on the frame after the one that made it.
		internal bool Answer()
		{
			if (Time.frameCount <= m_frame) return false;
			Uri uri;
			HostHandler handler;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || !s_hosts.TryGetValue(uri.Host, out handler))
				error = "Cannot resolve destination host";
			else
			{
				try { m_bytes = handler(url, m_postData, m_headers); }
				catch (Exception e) { error = (e.InnerException ?? e).Message; }
			}
			isDone = true;
			return true;
		}

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}

	// Fields are sent url-encoded, as Unity sends a form without binary parts.
	public class WWWForm
	{
		readonly StringBuilder m_fields = new StringBuilder();
		public void AddField(string fieldName, string value)
		{
			if (m_fields.Length > 0) m_fields.Append('&');
			m_fields.Append(WebUtility.UrlEncode(fieldName)).Append('=').Append(WebUtility.UrlEncode(value));
		}
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data { get { return Encoding.UTF8.GetBytes(m_fields.ToString()); } }
		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}
}
