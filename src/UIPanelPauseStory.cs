/*
 * Lets the player replay story scenes from the pause menu. OnEnable shows each scene button only
 * if its PlayerPrefs flag is set, and all three buttons share one click handler that loads the
 * matching scenario prefab from Resources. Only one scenario runs at a time: its panel is kept in
 * a field, and Update destroys it and resumes background music once the scenario reports its end.
 */
using UnityEngine;

using GameDefine;

public class UIPanelPauseStory : UIPanelBasic
{
	[SerializeField] private GameObject m_btnExit;
	[SerializeField] private GameObject m_btnPrologue;
	[SerializeField] private GameObject m_btnRanking;
	[SerializeField] private GameObject m_btn1000F;

	/// <summary>
	/// Non-null while a scenario plays; this blocks further clicks until Update clears it.
	/// </summary>
	private UIPanelScenario m_panelScenario = null;

	#region MonoBehaviour function
	
	void Awake()
	{
		Define.Instance.AddClickEventListener(m_btnExit, this.onClickExit);
		Define.Instance.AddClickEventListener(m_btnPrologue, this.onClickStory);
		Define.Instance.AddClickEventListener(m_btnRanking, this.onClickStory);
		Define.Instance.AddClickEventListener(m_btn1000F, this.onClickStory);
	} // void Awake ()
	
	void Start()
	{
	} // void Start ()
	
	void OnEnable()
	{
		// Prologue and ending need a stored value above zero, while the ranking scene needs only
		// its key to exist.
		this.m_btnPrologue.SetActive( PlayerPrefs.GetInt( "GamePrologue", 0 ) > 0 );
		this.m_btnRanking.SetActive( PlayerPrefs.HasKey( "RankingPrologue" ) );
		this.m_btn1000F.SetActive( PlayerPrefs.GetInt( "GameEnding", 0 ) > 0 );
	} // void OnEnable ()
	
	void OnDisable()
	{
	} // void OnDisable ()
	
	void Update()
	{
		this.UpdateBackSpaceKey ();

		// Polled every frame, since the scenario panel only sets a flag when it finishes.
		if( this.m_panelScenario != null && this.m_panelScenario.isEndStep == true )
		{
			Destroy( this.m_panelScenario.gameObject );
			this.m_panelScenario = null;
			AudioManager.Instance.ResumeBGA ();
		} // if( this.m_panelScenario != null && this.m_panelScenario.isEndStep == true )
	} // void Update ()
	
	#endregion

	#region UI Function
	
	public void Show()
	{
	} // void Show()
	
	// Panel Basic function
	private void onClickExit(GameObject go)
	{
		OnOut();
	} // void onClickExit ( GameObject go )

	private void onClickStory(GameObject go)
	{
		if( this.m_panelScenario != null )
			return;

		// The sender object decides which prefab path is loaded.
		if( go == this.m_btnPrologue )
			this.m_panelScenario = this.CreatePanel( "Panel/PanelPrologue" ).GetComponent<UIPanelScenario>();
		else if( go == this.m_btnRanking )
			this.m_panelScenario = this.CreatePanel( "Panel/PanelRankingPrologue" ).GetComponent<UIPanelScenario>();
		else if( go == this.m_btn1000F )
			this.m_panelScenario = this.CreatePanel( "Panel/PanelEnding" ).GetComponent<UIPanelScenario>();
	
		this.m_panelScenario.Show ();
	} // private void onClickStory(GameObject go)

	private GameObject CreatePanel( string path )
	{
		GameObject myObj;
		
		myObj = (GameObject)Instantiate(Resources.Load(path));
		// Parented under the first camera at the local origin and unit scale.
		myObj.transform.parent = GameRuns.Instance.m_camera[0].transform ;
		myObj.transform.localPosition =  Vector3.zero ;
		myObj.transform.localScale =  Vector3.one ;
		myObj.SetActive ( true );

		// UIPanel 처리
		UIPanel uipanel = myObj.GetComponent<UIPanel>();
		uipanel.depth = 15;

		return myObj;
	} // private GameObject CreatePanel ( string path )

	#endregion
} // public class UIPanelPauseStory : UIPanelBasic
