/*
 * Gives other code a single access point to the foreground overlay. Through it they reach the fade
 * sprites and the notice objects, and can check whether a fade is still on screen. It also fills
 * in the rebirth panel and shows the rebirth notice once per device after stage 100. The static
 * _TalentPoint controls whether the talent line appears on that panel.
 */
using UnityEngine;

public class UIPanelForeground : MonoBehaviour 
{
	private static UIPanelForeground m_instance = null;
	public static UIPanelForeground Instance { get { return m_instance; } }
	
	[SerializeField] private UISprite m_fadeBackgroundBlackTop;
	[SerializeField] private UISprite m_fadeBackgroundBlack;
	[SerializeField] private UISprite m_fadeBackgroundWhite;
	
	[SerializeField] private GameObject m_obNoticQuest;
	[SerializeField] private GameObject m_obNoticEvolution;
	[SerializeField] private GameObject m_obNoticRebirth;
	[SerializeField] private GameObject m_obNoticColleague;
	[SerializeField] private GameObject m_obNoticShopItem;
	[SerializeField] private GameObject m_obTouchWall;
	[SerializeField] private GameObject m_obRebirth;
	[SerializeField] private UILabel m_strRebirth;
	[SerializeField] private UILabel m_strGeneration;
	[SerializeField] private UILabel m_strTalent;
	public static int _TalentPoint;
	
	public UISprite FadeBackgroundBlackTop { get { return m_fadeBackgroundBlackTop; } }
	public UISprite FadeBackgroundBlack { get { return m_fadeBackgroundBlack; } }
	public UISprite FadeBackgroundWhite { get { return m_fadeBackgroundWhite; } }
	public GameObject obTouchWall { get { return m_obTouchWall; } }
	public GameObject obNoticQuest { get { return m_obNoticQuest; } }
	public GameObject obNoticEvolution { get { return m_obNoticEvolution; } }
	public GameObject obNoticRebirth { get { return m_obNoticRebirth; } }
	public GameObject obNoticColleague { get { return m_obNoticColleague; } }
	public GameObject obRebirth { get { return m_obRebirth; } }
	public GameObject obNoticShopItem { get { return m_obNoticShopItem; } }

	void Awake()
	{
		m_instance = this;
	}
	/// <summary>
	/// A fade counts as running while the black or the white sprite is active; the top black sprite
	/// is not checked.
	/// </summary>
	public bool isFadeRunning()
	{
		if( m_fadeBackgroundBlack.gameObject.activeSelf ) return true;
		if( m_fadeBackgroundWhite.gameObject.activeSelf ) return true;
		return false;
	}
	public void SetRebirthInfo()
	{
		m_obRebirth.SetActive( true );
		m_strRebirth.text = string.Format( "-{0}-", Localization.Get( "Evolution" ) );
		// The generation shown is the first ability level plus one, so level 0 appears as
		// generation 1.
		m_strGeneration.text = Localization.Get( "PlayerName", GameDefine.Define._abilityLv.At(0) + 1 );
		// The talent line is visible only when _TalentPoint is positive, and its text is fetched
		// only in that case.
		m_strTalent.gameObject.SetActive( _TalentPoint > 0 );
		if( m_strTalent.gameObject.activeSelf )
		{
			m_strTalent.text = UIPanelMain.GetTalentDesc();
		}
	}
	public void CheckNoticRebirth()
	{
		// Stages are zero-based, so this triggers from the stage ShowStageNotic shows as "FLOOR
		// 101".
		if( GameDefine.Define._stage.Int >= 100 )
		{
			// The PlayerPrefs key is written before the notice shows. That makes this a one-time
			// notice for the device, even if the player never opens it.
			if( !PlayerPrefs.HasKey( "NoticRebirth" ) )
			{
				PlayerPrefs.SetInt( "NoticRebirth", 1 );
				m_obNoticRebirth.SetActive( true );
			}
		}
	}
}
