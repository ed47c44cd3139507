/*
 * Moves a projectile right each frame toward the single enemy instance. When it gets within a
 * random distance of the enemy, or the gap starts to grow, it spawns a pooled hit effect where it
 * is, damages the enemy and deactivates itself. initialize must set damage, source index and hit
 * distance first.
 */
using UnityEngine;
using EasyMotion2D;

public class GBullet : GObject 
{
	// 변수 : 움직이는 속도
	private const float			MOVE_SPEED			= 220f;

	// 변수 : 화살 데미지
	private long				m_damagePoint		= 0;
	// 변수 : 화살 애니매이션
	private SpriteAnimation		m_anim;	

	private int m_originidnr;
	private float				m_dmglen;				// 딜레이 길이

	// 함수 : 생성자
	public GBullet()
	{
	}

	void Awake() 
	{
		m_anim = GetComponent<SpriteAnimation>();
	}

	void Start()
	{
		EasyMotion2D.SpriteRenderer render = m_anim.GetComponent<EasyMotion2D.SpriteRenderer>();
		render.depth	= 102;
	}

	// 함수 : 업데이트
	void Update () 
	{
		if (GameDefine.Define._isPause == true)
			return;

		GEnemy enemy = GEnemy.Instance;
		if (enemy == null)
		{
			gameObject.SetActive(false);
			return;
		}


		Vector3 pos = transform.localPosition;
		// The gap before the move is kept so that a bullet that overshoots the enemy, making the
		// gap grow, still counts as a hit.
		float prevlen = Mathf.Abs(pos.x - enemy.GetPosition().x);
		
		pos.x += MOVE_SPEED * Time.deltaTime;
		transform.localPosition = pos;

		float len = Mathf.Abs(pos.x - enemy.GetPosition().x);
		if (len < m_dmglen || prevlen < len)
		{
			// With originidnr 3 the path is Prefabs/Army02hit.
			string respath	= string.Format("Prefabs/Army{0:00}hit", m_originidnr-1);		// 리소스 경로
			
			GameObject obj = GameRuns.Instance.GetMemPoolObjectFromResource(respath);
			
			obj.transform.localPosition = transform.localPosition;
			obj.transform.localScale = Vector3.one;

			OnceAnimation anim = obj.GetComponent<OnceAnimation>();
			if (anim != null)
				anim.initialize(false);

			enemy.SetDamage(m_damagePoint, false);
			
			gameObject.SetActive(false);
		}
	}

	public void initialize(int originidnr, long damage)
	{
		if (damage < 0) damage = 0;
		
		m_damagePoint = damage;
		m_originidnr = originidnr;

		// Each bullet hits at a different distance between 3 and 30 units.
		m_dmglen = Random.Range(3f, 30f);
	}
}
