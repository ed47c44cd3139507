/*
 * Collects a nickname and registers it with the server. While the panel is shown, the game is
 * paused, a touch keyboard is open and a cursor blinks. Every frame, Update copies the keyboard
 * text into the label and limits it to eight characters. OK checks the name locally and shows a
 * message box on failure; a valid name sends a registration request. The reply stores the new
 * identity and opens the ranking panel.
 */
using UnityEngine;
using System.Collections.Generic;

using NetCommon;

public class UIPanelNickName : UIPanelBasic {

	private const int MaxNickNameLength = 8;
	
	[SerializeField]
	private GameObject m_btnExit = null;
	[SerializeField]
	private GameObject m_btnOK = null;
	[SerializeField]
	private UILabel m_strName = null;
	[SerializeField]
	private GameObject m_obCursor = null;
	
	private TouchScreenKeyboard m_keyboard = null;
	private float m_timerCloseMsgBox = 0.0f;
	
	private void Awake(){
		GameDefine.Define.Instance.AddClickEventListener(m_btnExit, onClickExit);
		GameDefine.Define.Instance.AddClickEventListener(m_btnOK, onClickOK);
	}
	
	private void Start () {
	}
	
	private void OnEnable(){	
		m_timerCloseMsgBox = 0.0f;
		
		GameRuns.Instance.SetGamePause(true);
		EnableKeyboard();
		
		// Toggles the cursor every 0.6 s, starting after 0.1 s. OnDisable cancels the toggling so
		// it does not keep running while the panel is hidden.
		InvokeRepeating("InvokeCursor", 0.1f, 0.6f);
	}
	
	private void OnDisable(){	
		if( m_keyboard != null ){
			m_keyboard.active = false;
			m_keyboard = null;
		}
		
		CancelInvoke("InvokeCursor");
	}
	
	private void InvokeCursor(){
		m_obCursor.SetActive(!m_obCursor.activeSelf);
	}
	
	private void Update () {
		UpdateBackSpaceKey();
		
		if( m_keyboard != null ){
			// Input longer than the limit is overwritten with the last accepted label text. For
			// example, typing a ninth character reverts the keyboard to the previous eight.
			if( m_keyboard.text.Length <= MaxNickNameLength ){
				m_strName.text = m_keyboard.text;
			}else{
				m_keyboard.text = m_strName.text;
			}
			
			// Once the user closes the keyboard it is dropped, so the label keeps its last text
			// until EnableKeyboard opens a new one.
			if( m_keyboard.active == false ){
				m_keyboard = null;
			}
		}
		
		// A positive timer counts down each frame and, when it reaches zero, closes whatever
		// message box is open. This lets the validation messages close by themselves.
		if( m_timerCloseMsgBox > 0.0f ){
			m_timerCloseMsgBox -= Time.deltaTime;
			if( m_timerCloseMsgBox <= 0.0f ){
				m_timerCloseMsgBox = 0.0f;
				
				UIPanelMessageBox msgBox = FindObjectOfType<UIPanelMessageBox>();
				if( msgBox != null ){
					msgBox.OnOut();
				}
			}
		}
	}
	
	public void Show(){
	}
	
	/// <summary>
	/// On success, the reply is parsed as a JSON object and, if InvalidateSeed accepts it, PID and
	/// UserName are stored in both GameDefine and PlayerPrefs under fixed keys. On failure, the
	/// error code's enum name is used as the localization key for the message. The loading bar is
	/// hidden on every path.
	/// </summary>
	private void RegistrationCallback(bool is_success, int error_code, string responcse_data){
		if (is_success) {
			var json = (Dictionary<string, object>)MiniJSON.Json.Deserialize(responcse_data);
			if (Server.Instance.InvalidateSeed(json)) {
				GameDefine.Define._PID = System.Convert.ToString(json["PID"]);
				GameDefine.Define._UserName = System.Convert.ToString(json["UserName"]);
				PlayerPrefs.SetString("CggI_tXHmwoQAhBT", GameDefine.Define._PID);
				PlayerPrefs.SetString("CggI_tXHmwoQAhBU", GameDefine.Define._UserName);
				
				UIPanelRanking rank = GameRuns.Instance.GetPanel<UIPanelRanking>("PanelRanking", true);
				rank.Show(false);
				OnOut();
			}
		}else{
			GameRuns.Instance.ShowOneButtonMessagebox("Network Error", Localization.Get(((eErrorCode)error_code).ToString()), null);
		}
		
		GameRuns.Instance.ShowLoadingBar(false);
	}

	#region LOCAL
	/// <summary>
	/// Opens a new keyboard if none is held, or reactivates the existing one if it was closed.
	/// </summary>
	private void EnableKeyboard(){
		if( m_keyboard == null ){
			m_keyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default);
		}else if( m_keyboard.active == false ){
			m_keyboard.active = true;
		}
	}

	private void onClickExit(GameObject go){
		GameRuns.Instance.SetGamePause(false);
		OnOut();
	}
	
	private void onClickOK(GameObject go){
		
		// Names shorter than 2 characters, or containing characters rejected by
		// CheckingSpecialText, are refused. The message box closes itself after 2 s and the
		// keyboard reopens.
		if( m_strName.text.Length < 2 ){	
			GameRuns.Instance.ShowOneButtonMessagebox(Localization.Get("OK"), Localization.Get("TextShort"), null);
			m_timerCloseMsgBox = 2.0f;
			
			EnableKeyboard();
		}else if( GameDefine.Define.Instance.CheckingSpecialText(m_strName.text) ){
			GameRuns.Instance.ShowOneButtonMessagebox(Localization.Get("OK"), Localization.Get("NotContainSpecialChar"), null);
			m_timerCloseMsgBox = 2.0f;
			
			EnableKeyboard();
		}else{
			GameRuns.Instance.ShowLoadingBar(true);
			Server.Instance.ReqRegistration(m_strName.text, (int)GameDefine.Define._OSType, RegistrationCallback);
		}
	}
	#endregion
}
