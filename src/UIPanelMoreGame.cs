/*
 * Lists other games in a grid, one row per entry in GameLogo._arrGameMoreInfos. Show only raises a
 * flag, and the next Update builds the rows a single time. The exit button destroys the whole
 * panel.
 */
using UnityEngine;

public class UIPanelMoreGame : UIPanelBasic {

	public UIGrid m_grid;
	public UIPanelMoreGameContents m_contents;
	public GameObject m_BtnExit;

	private bool m_isLoaded;


	private void Awake () {
		m_isLoaded = false;
		GameDefine.Define.Instance.AddClickEventListener(m_BtnExit, onClickExit);
	}

	private void Start () {
	}

	public void Show(){
		m_isLoaded = true;
	}

	/// <summary>
	/// The flag is cleared before the rows are built, so each Show produces at most one build. If
	/// the list is empty, nothing is built.
	/// </summary>
	private void Update () {
		if( m_isLoaded ){
			m_isLoaded = false;
			
			if( GameLogo._arrGameMoreInfos.Count > 0 ){
				SetChildContents();
			}
		}

		UpdateBackSpaceKey();
	}

	private void SetChildContents(){
		// The template is activated before cloning so that every clone starts active; it is hidden
		// again once all rows exist.
		m_contents.gameObject.SetActive(true);

		for( int i = 0; i < GameLogo._arrGameMoreInfos.Count; i++ ){
			GameDefine.iGameMoreInfo iInfo = GameLogo._arrGameMoreInfos[i];
			GameObject newObject = Instantiate(m_contents.gameObject);
			// Rows are named "Content" plus the two-digit index, for example "Content03".
			newObject.name = "Content" + i.ToString("D2");
			newObject.transform.parent = m_grid.transform;
			newObject.transform.localPosition = Vector3.zero;
			newObject.transform.localScale = Vector3.one;

			UIPanelMoreGameContents Contents = newObject.GetComponent<UIPanelMoreGameContents>();
			if( Contents != null ){
				Contents.initialize(iInfo.AppID, iInfo.ImageURL, iInfo.Title);
			}
		}

		m_contents.gameObject.SetActive(false);
		m_grid.repositionNow = true;
	}

	private void onClickExit(GameObject go){
		Destroy(gameObject);
	}
}
