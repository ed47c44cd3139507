/*
 * Shows a modal message with either a single centred OK button or an OK and Cancel pair. Show
 * picks the layout, sets the title and body, stores the two callbacks and slides the panel in.
 * Each button runs its stored callback, if any, and then slides the panel out.
 */
using UnityEngine;

public class UIPanelMessageBox : UIPanelBasic {

	public enum eType{
		OneButto,
		TowButto,
	}

	/// <summary>
	/// Both callbacks may be null. The matching button then only closes the box.
	/// </summary>
	private GameDefine.Define.voidDelegate m_delegateOKCallback = null;
	private GameDefine.Define.voidDelegate m_delegateNOCallback = null;

	[SerializeField]
	private GameObject m_btbCancel = null;
	[SerializeField]
	private GameObject m_btnOK = null;
	[SerializeField]
	private GameObject m_btnCenterOK = null;

	[SerializeField]
	private UILabel	m_strTitle = null;
	[SerializeField]
	private UILabel m_strContent = null;

	private void Awake(){
		GameDefine.Define.Instance.AddClickEventListener(m_btnOK, onClickOK);
		GameDefine.Define.Instance.AddClickEventListener(m_btnCenterOK, onClickOK);
		GameDefine.Define.Instance.AddClickEventListener(m_btbCancel, onClickCancel);
	}

	private void Start () {
	}

	/// <summary>
	/// Only the OK callback is cleared when the box is hidden.
	/// </summary>
	private void OnDisable(){
		m_delegateOKCallback = null;
	}

	private void Update () {
		UpdateBackSpaceKey();
	}

	public void Show(eType type, string strTitle, string strContent, GameDefine.Define.voidDelegate OKcallback = null, GameDefine.Define.voidDelegate NOcallback = null){
		m_btnCenterOK.SetActive(type == eType.OneButto);
		m_btnOK.SetActive(type == eType.TowButto);
		m_btbCancel.SetActive(type == eType.TowButto);
		// The body is reset to centre alignment on every Show. Any other alignment has to be set
		// after Show returns.
		SetLabelAlignment(NGUIText.Alignment.Center);

		m_strTitle.text = strTitle;
		m_strContent.text = strContent;
		m_delegateOKCallback = OKcallback;
		m_delegateNOCallback = NOcallback;

		OnIn();
	}

	public void SetLabelAlignment(NGUIText.Alignment alignment){
		m_strContent.alignment = alignment;
	}

	private void onClickOK(GameObject go){
		if( m_delegateOKCallback != null ){
			m_delegateOKCallback();
		}
		OnOut();
	}

	private void onClickCancel(GameObject go){
		if( m_delegateNOCallback != null ){
			m_delegateNOCallback();
		}
		OnOut();
	}
}
