// Stands in for Unity's built-in components (Camera, Collider/BoxCollider, AudioSource, Animation, ParticleSystem, GUITexture): state only, nothing drawn or played.
using System.Collections.Generic;

namespace UnityEngine
{
	// An orthographic camera looking down +z; the viewport spans 2*orthographicSize in height.
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;

		float halfHeight { get { return orthographicSize; } }
		float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * 2f * halfWidth, p.y + (v.y - 0.5f) * 2f * halfHeight, p.z + v.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			return new Vector3((w.x - p.x) / (2f * halfWidth) + 0.5f, (w.y - p.y) / (2f * halfHeight) + 0.5f, w.z - p.z);
		}
		public Ray ScreenPointToRay(Vector3 s) { return new Ray { origin = ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, 0f)) }; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default(RaycastHit); return false; }
	}

	// A ray along z hits the box when its origin lies inside the box's x/y extent.
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			if (!enabled || !gameObject.activeInHierarchy) return false;
			Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(transform.lossyScale, size) * 0.5f;
			Vector3 o = ray.origin;
			if (Mathf.Abs(o.x - c.x) > Mathf.Abs(s.x) || Mathf.Abs(o.y - c.y) > Mathf.Abs(s.y)) return false;
			hitInfo = new RaycastHit { point = new Vector3(o.x, o.y, c.z), collider = this };
			return true;
		}
	}

	// A clip "plays" for its length (for ever when looping) until stopped; nothing is heard.
	public class AudioSource : Behaviour
	{
		float m_start = -1f;
		bool m_paused;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public int priority { get; set; } = 128;
		public bool isPlaying { get { return m_start >= 0f && !m_paused && clip != null && (loop || Time.time - m_start < clip.length); } }
		public void Play() { m_start = Time.time; m_paused = false; }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		public void Stop() { m_start = -1f; }
		public void Pause() { m_paused = true; }
		public void UnPause() { m_paused = false; }
	}

	public class AnimationState
	{
		public float normalizedTime { get; set; }
	}

	// Legacy animation: a clip "plays" for its length and then stops, as a non-looping clip does; it plays automatically when
	// enabled, and its clip's events reach the object's scripts as their times pass (a MonoBehaviour here, so frames reach it).
	public class Animation : MonoBehaviour
	{
		readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
		float m_startTime = -1f;
		float m_eventsSent = -1f;   // the clip time up to which events were sent
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		void OnEnable() { if (playAutomatically && clip != null) Play(); }
		void Update()
		{
			if (m_startTime < 0f || clip == null) return;
			float t = Mathf.Min(Time.time - m_startTime, clip.length), from = m_eventsSent;
			m_eventsSent = t;
			foreach (AnimationEvent e in clip.m_events.ToArray())
				if (e.time > from && e.time <= t) gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
		}
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!m_states.TryGetValue(name, out s)) m_states[name] = s = new AnimationState();
				if (clip != null && name == clip.name) s.normalizedTime = m_startTime < 0f ? 0f : Mathf.Clamp01((Time.time - m_startTime) / clip.length);
				return s;
			}
		}
		public bool isPlaying { get { return m_startTime >= 0f && clip != null && Time.time - m_startTime < clip.length; } }
		public bool Play() { if (clip == null) clip = new AnimationClip { name = name }; m_startTime = Time.time; m_eventsSent = -1f; return true; }
		public void Stop() { m_startTime = -1f; }
	}

	public class ParticleSystem : Component
	{
		public bool loop { get; set; } = true;
		public Color startColor { get; set; } = Color.white;
		public bool isPlaying { get; private set; }
		public bool isStopped { get { return !isPlaying; } }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class GUITexture : Behaviour
	{
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture { get; set; }
	}
}
