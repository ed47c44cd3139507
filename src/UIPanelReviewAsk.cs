/*
 * Asks the player to leave a review. Either button sets _isReviewed to 1 and saves; OK also grants
 * 50 stones, flags the main labels for refresh and opens the review page before closing.
 */
using UnityEngine;

public class UIPanelReviewAsk : UIPanelBasic {

	[SerializeField]
	private GameObject m_btnCancel;
	[SerializeField]
	private GameObject m_BtnOK;
	
	private void Awake() {
		GameDefine.Define.Instance.AddClickEventListener( m_btnCancel, onClickExit );
		GameDefine.Define.Instance.AddClickEventListener( m_BtnOK, onClickOK );
	}

	public void OnApplicationFocus(bool focused) {
	}

	private void Start() {
	}
	
	private void OnDisable() {
	}
	
	private void Update() {
		UpdateBackSpaceKey();
	}
	
	public void Show() {
	}
	
	private void onClickOK( GameObject go ) {
		GameDefine.Define._isReviewed.Int = 1;
		// The reward is saved together with the reviewed flag in one save call.
		GameDefine.Define._stoneCount.Int += 50;
		GameDefine.Define.Instance.save_information(GameDefine.eSaveType.None);
		UIPanelMain._isNeedLabelUpdate = true;
			
		GameDefine.Define.Instance.ConnectReviewPage();
		
		OnOut();
	}
	
	private void onClickExit( GameObject go ) {
		GameDefine.Define._isReviewed.Int = 1;
		GameDefine.Define.Instance.save_information(GameDefine.eSaveType.None);
		OnOut();
	}
}
