using UnityEngine;

/// <summary>
/// 랭킹 대전 공지 표시
/// </summary>
public class UIPanelRankingOpen : UIPanelBasic {

	[SerializeField]
	private GameObject m_btnExit;
	
	private void Awake() {
		GameDefine.Define.Instance.AddClickEventListener( m_btnExit, onClickExit );
	}
	
	private void Start() {
	}
	
	/// <summary>
	/// The back key is checked every frame, and Exit closes the panel through OnOut.
	/// </summary>
	private void Update() {
		UpdateBackSpaceKey();
	}

	/// <summary>
	/// 컨텐츠 패널 표시
	/// </summary>
	public void Show() {
	}
	
	private void onClickExit( GameObject go ) {
		OnOut();
	}
}
