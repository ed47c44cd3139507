// Stands in for EasyMotion2D's clip data (SpriteAnimationClip, SpriteAnimationComponent, SpriteAnimationKeyFrame, SpriteAnimationEvent, Sprite): blank clips whose events follow the clip's kind.
using UnityEngine;

namespace EasyMotion2D
{
	public class SpriteAnimationClip : Object
	{
		public SpriteAnimationComponent[] subComponents;
		internal float m_length = 0.5f;   // seconds at speed 1; no data gives a clip's length
		internal SpriteAnimationEvent[] m_events;

		// The events, at a fraction of the length, that the scripts hook for each kind of clip: an attack or skill
		// swing hits halfway and ends (GPlayer, GColleague); a death ends (GPlayer.EndDied, GEnemy.EndDie); the
		// automatic clip of an effect or a drop plays its sound, its event and its end (OnceAnimation, GItem*).
		// Idle, move and damage clips carry none.
		internal SpriteAnimationClip(string clipName, bool isDefault)
		{
			name = clipName;
			// A blank clip: a root part and one image part, each with one key frame of a blank sprite.
			subComponents = new SpriteAnimationComponent[] { new SpriteAnimationComponent(), new SpriteAnimationComponent() };
			if (isDefault) m_events = Events(0f, "PlaySound", 0.5f, "EventAnimation", 1f, "EndAnimation");
			else if (clipName.Contains("attack") || clipName.Contains("skill")) m_events = Events(0.5f, "StartAttack", 1f, "EndAttack");
			else if (clipName.EndsWith("die")) m_events = Events(1f, "EndDied", 1f, "EndDie");
			else m_events = Events();
		}

		static SpriteAnimationEvent[] Events(params object[] timeAndName)
		{
			SpriteAnimationEvent[] events = new SpriteAnimationEvent[timeAndName.Length / 2];
			for (int i = 0; i < events.Length; i++)
				events[i] = new SpriteAnimationEvent { m_at = (float)timeAndName[i * 2], m_functionName = (string)timeAndName[i * 2 + 1] };
			return events;
		}
	}

	public class SpriteAnimationComponent
	{
		public string name = string.Empty;
		public SpriteAnimationKeyFrame[] keyFrames = { new SpriteAnimationKeyFrame() };
	}

	public class SpriteAnimationKeyFrame
	{
		public Sprite sprite = new Sprite();

		public void SetSprite(Sprite newSprite)
		{
			sprite = newSprite;
		}
	}

	public class Sprite
	{
		public Rect linkedImageRect;   // blank: no image, so an empty rectangle
	}

	public class SpriteAnimationEvent
	{
		public float floatParameter;
		internal float m_at;
		internal string m_functionName;
	}
}
