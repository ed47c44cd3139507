/*
 * Lets the player pick one of five languages, numbered 0 to 4 in the order English, Korean,
 * Chinese, Japanese and Spanish. Clicking the language already in use does nothing. Any other
 * choice is stored in m_select, and a two-button message box asks for confirmation. On OK, the
 * choice is saved, the language is applied and the GameRuns scene is reloaded behind a black fade.
 */
using UnityEngine;

public class UIPanelLanguage : UIPanelBasic 
{
	[SerializeField] private GameObject m_btnExit;
	[SerializeField] private GameObject m_btnEnglish;
	[SerializeField] private GameObject m_btnKorean;
	[SerializeField] private GameObject m_btnChina;
	[SerializeField] private GameObject m_btnJapan;
	[SerializeField] private GameObject m_btnSpain;

	/// <summary>
	/// Holds the index of the last language clicked, which the confirmation callback reads. If
	/// several buttons are clicked before confirming, the last one wins.
	/// </summary>
	int m_select;
	void Awake()
	{
		GameDefine.Define.Instance.AddClickEventListener( m_btnExit, onClickExit );
		GameDefine.Define.Instance.AddClickEventListener( m_btnEnglish, onClickEnglish );
		GameDefine.Define.Instance.AddClickEventListener( m_btnKorean, onClickKorean );
		GameDefine.Define.Instance.AddClickEventListener( m_btnChina, onClickChina );
		GameDefine.Define.Instance.AddClickEventListener( m_btnJapan, onClickJapan );
		GameDefine.Define.Instance.AddClickEventListener( m_btnSpain, onClickSpain );
	}
	void Start()
	{
	}
	void OnEnable()
	{
	}
	void OnDisable()
	{
	}
	public void Show()
	{
	}
	void Update()
	{
		UpdateBackSpaceKey();
	}
	/// <summary>
	/// The order matters: the setting is saved before it is applied, and the scene reload that
	/// follows rebuilds the UI in the new language.
	/// </summary>
	void onOKCallback()
	{
		GameDefine.Define._language = m_select;

		GameDefine.Define.Instance.save_option();
		GameDefine.Define.Instance.SettingLanguage();
		// The black fade takes 0.5 seconds out and 0.5 seconds back in.
		AutoFade.LoadLevel( "GameRuns", 0.5f, 0.5f, Color.black );
	}
	void onClickExit( GameObject go )
	{
		OnOut();
	}
	void onClickEnglish( GameObject go )
	{
		// Returning early keeps the dialog from offering the language that is already active.
		if( GameDefine.Define._language == 0 ) return;
		m_select = 0;

		// The language name comes from the current locale, so the prompt is written in the
		// language being replaced.
		var langName = Localization.Get( "Language00" );

		GameRuns.Instance.ShowTwoButtonMessagebox( Localization.Get( "OK" ), Localization.Get( "LanguageChange", langName ), onOKCallback );
	}
	void onClickKorean( GameObject go )
	{
		if( GameDefine.Define._language == 1 ) return;
		m_select = 1;

		var langName = Localization.Get( "Language01" );
		
		GameRuns.Instance.ShowTwoButtonMessagebox( Localization.Get( "OK" ), Localization.Get( "LanguageChange", langName ), onOKCallback );
	}
	void onClickChina( GameObject go )
	{
		if( GameDefine.Define._language == 2 ) return;
		m_select = 2;
		
		var langName = Localization.Get( "Language02" );
		
		GameRuns.Instance.ShowTwoButtonMessagebox( Localization.Get( "OK" ), Localization.Get( "LanguageChange", langName ), onOKCallback );
	}
	void onClickJapan( GameObject go )
	{
		if( GameDefine.Define._language == 3 ) return;
		m_select = 3;
		
		var langName = Localization.Get( "Language03" );
		
		GameRuns.Instance.ShowTwoButtonMessagebox( Localization.Get( "OK" ), Localization.Get( "LanguageChange", langName ), onOKCallback );
	}
	void onClickSpain( GameObject go )
	{
		if( GameDefine.Define._language == 4 ) return;
		m_select = 4;
		
		var langName = Localization.Get( "Language04" );
		
		GameRuns.Instance.ShowTwoButtonMessagebox( Localization.Get( "OK" ), Localization.Get( "LanguageChange", langName ), onOKCallback );
	}
}
