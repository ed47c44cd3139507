/*
 * Base for combat characters: holds current health, max health and attack in AntiHackLong
 * wrappers, and tracks the current animation name plus a wanted playing flag. SetAnimPause and
 * AnimationValidation keep the sprite animation matching that flag, and SetBuffBlendColor tints
 * the renderer while a buff is active. UpdateBuffBlendColor, polled each frame, checks once a
 * second whether the buff skill is still running and restores white with the normal blend mode
 * when it is not.
 */
using UnityEngine;
using EasyMotion2D;

public class GClient : GObject 
{
	// 변수 : 하트 총량
	protected AntiHackLong		m_chp				= new AntiHackLong(0);
	protected AntiHackLong		m_mhp				= new AntiHackLong(0);
	protected AntiHackLong		m_attpoint			= new AntiHackLong(0);

	// 변수 : 클라이언트 애니매이션
	public SpriteAnimation		m_anim				= null;
	protected string			m_changeanim;
	protected string			m_currentanim;
	protected bool				m_animdirectly;		// 바로 전환	
	protected bool				m_isPlaying			= false;
	
	protected EasyMotion2D.SpriteRenderer	m_render			= null;

	// 변수 : 영웅의 버프 조건
	protected GameDefine.eBuffType	m_currentBuff	= GameDefine.eBuffType.None;
	protected float				m_timerBuffBlend	= 0f;
	
	// 함수 : 생성자
	public GClient()
	{
	}

	/// 프로퍼티 : [해킹 방지] 현재 체력
	public virtual long healthPoint
	{
		get { return m_chp.Long; }
		set { m_chp.Long = value; }
	}

	public long maxHealthPoint
	{
		get { return m_mhp.Long; }
		set { m_mhp.Long = value; }
	}

	public long attPoint
	{
		get { return m_attpoint.Long; }
		set { m_attpoint.Long = value; }
	}

	public bool isPlaying
	{
		get { return m_isPlaying; }
		set { m_isPlaying = value; }
	}

	void Awake()
	{
	}

	void Start () 
	{
     }
	
	void OnEnable() 
	{
	}

	public void SetAnimPause(bool isPause)
	{
		if (m_anim != null && m_currentanim != null && m_currentanim.Length > 0)
		{
			if (isPause == true)
			{
				m_anim.Pause(m_currentanim);
				m_isPlaying			= false;
			}
			else
			{
				m_anim.Resume(m_currentanim);
				m_isPlaying			= true;
			}
		}
	}

	protected void AnimationValidation()
	{
		// Null or one-character names count as no animation, so nothing is played or paused.
		if (m_currentanim == null || m_currentanim.Length < 2) return;

		if (m_isPlaying == false)
		{
			if (m_anim.IsPlaying(m_currentanim) == true)
				m_anim.Pause(m_currentanim);
		}
		else
		{
			if (m_anim.IsPlaying(m_currentanim) == false)
				m_anim.Play(m_currentanim);
		}
	}

	/// 버프에 의한 색상 변화
	public void SetBuffBlendColor(GameDefine.eBuffType buf, Color clr)
	{
		m_currentBuff		= buf;

		if (m_render != null)
		{
			m_render.color	= clr;

			// Index 0 of the shared blend modes is used with no buff, and index 1 for any buff.
			m_render.renderMode = (buf == GameDefine.eBuffType.None)
								? GameRuns.Instance.m_alphaBlendMode[0]
								: GameRuns.Instance.m_alphaBlendMode[1];
		}
	}

	/// 버프가 끝나면 색상 복원
	protected void UpdateBuffBlendColor()
	{
		if (m_currentBuff != GameDefine.eBuffType.None)
		{
			m_timerBuffBlend		+= Time.deltaTime;
			// The skill check runs once per second. The timer resets to zero, so a frame ending at
			// 1.03 s drops the extra 0.03 s.
			if (m_timerBuffBlend >= 1.0f)
			{
				m_timerBuffBlend = 0.0f;
				
				if (SkillManager.Instance.isRunSkill(m_currentBuff) == false)
				{
					// 버프가 없으면 되돌리자
					SetBuffBlendColor(GameDefine.eBuffType.None, Color.white);
				}
			}
		}
	}
}
