// Stands in for EasyMotion2D's SpriteAnimation and SpriteAnimationState: with no clip data here, a clip "plays" for a fixed time and raises the events its kind carries.
using System.Collections.Generic;
using UnityEngine;

namespace EasyMotion2D
{
	public class SpriteAnimation : MonoBehaviour
	{
		readonly List<SpriteAnimationClip> m_clips = new List<SpriteAnimationClip>();
		readonly Dictionary<string, SpriteAnimationState> m_states = new Dictionary<string, SpriteAnimationState>();
		SpriteAnimationState m_current;   // null when stopped
		int m_plays;                      // counts Play and Stop calls, so a change made by an event handler ends the pass

		// The clip played automatically: a blank one named after the object ("(Clone)" left off), as no data gives one.
		public SpriteAnimationClip clip
		{
			get
			{
				AddDefaultClip();
				return m_clips[0];
			}
		}

		// The default clip first, then each clip played by name so far.
		internal SpriteAnimationClip[] clips
		{
			get
			{
				AddDefaultClip();
				return m_clips.ToArray();
			}
		}

		void AddDefaultClip()
		{
			if (m_clips.Count == 0) m_clips.Add(new SpriteAnimationClip(gameObject.name.Replace("(Clone)", string.Empty), true));
		}

		public SpriteAnimationState this[string name]
		{
			get
			{
				SpriteAnimationState state;
				if (!m_states.TryGetValue(name, out state))
				{
					AddDefaultClip();
					SpriteAnimationClip c = m_clips.Find(k => k.name == name);
					if (c == null) m_clips.Add(c = new SpriteAnimationClip(name, false));
					state = m_states[name] = new SpriteAnimationState(c);
				}
				return state;
			}
		}

		void OnEnable()
		{
			Play();
		}

		public bool Play()
		{
			return Play(clip.name);
		}

		public bool Play(string name)
		{
			m_current = this[name];
			m_current.m_time = 0f;
			m_current.m_nextEvent = 0;
			m_current.m_paused = false;
			m_plays++;
			return true;
		}

		public void Stop()
		{
			m_current = null;
			m_plays++;
		}

		public void StopAll()
		{
			Stop();
		}

		public void Pause(string name)
		{
			if (m_current != null && m_current.m_clip.name == name) m_current.m_paused = true;
		}

		public void Resume(string name)
		{
			if (m_current != null && m_current.m_clip.name == name) m_current.m_paused = false;
		}

		// A clip that has reached its end holds its last frame and still counts as playing until it is stopped.
		public bool IsPlaying(string name)
		{
			return m_current != null && m_current.m_clip.name == name && !m_current.m_paused;
		}

		// The events reach the object's components and its parents' (the hero's clip plays on a child of GPlayer).
		void Update()
		{
			SpriteAnimationState state = m_current;
			if (state == null || state.m_paused) return;
			state.m_time += Time.deltaTime * state.speed;
			int plays = m_plays;
			SpriteAnimationEvent[] events = state.m_clip.m_events;
			while (plays == m_plays && this != null && state.m_nextEvent < events.Length
				&& events[state.m_nextEvent].m_at * state.m_clip.m_length <= state.m_time)
			{
				SpriteAnimationEvent evt = events[state.m_nextEvent++];
				for (Transform t = transform; t != null; t = t.parent)
					t.gameObject.SendMessage(evt.m_functionName, evt, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public class SpriteAnimationState
	{
		internal readonly SpriteAnimationClip m_clip;
		internal float m_time;
		internal int m_nextEvent;
		internal bool m_paused;

		internal SpriteAnimationState(SpriteAnimationClip clip) { m_clip = clip; }

		public float speed { get; set; } = 1f;
	}

	public static class SpriteAnimationUtility
	{
		public static SpriteAnimationClip[] GetAnimationClips(SpriteAnimation animation)
		{
			return animation.clips;
		}
	}
}
