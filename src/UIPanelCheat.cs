/*
 * Debug panel that reads text from the touch keyboard and input field and can load game data for
 * an account ID from the server. OnEnable clears the name label and opens or reactivates the
 * keyboard, and OnDisable hides and drops it, so each opening starts with empty input.
 * ServerLoadAsk sends m_strAccountAdmin to ReqLoadGameData. Its callback parses the response
 * through UIPanelPause.LoadDataParser on success or shows an error box on failure, and it closes
 * the panel in both cases. The ad callbacks hide the loading bar, unpause the game and resume
 * background audio.
 */
using UnityEngine;
using System.Security.Cryptography;

public partial class UIPanelCheat : UIPanelBasic {

    #region AccountID Mod
    [SerializeField]
    GameObject m_btnExit;
    [SerializeField]
    GameObject m_btnOK;
    [SerializeField]
    UILabel m_strName;
    [SerializeField]
    UIInput m_input;

    TouchScreenKeyboard m_keyboard;

    void Awake() {
        GameDefine.Define.Instance.AddClickEventListener(m_btnExit, onClickExit);
        GameDefine.Define.Instance.AddClickEventListener(m_btnOK, onClickOK);
    }
    
    void Start () {
        
    }
    
    void OnEnable() {
        m_strName.text = string.Empty;

        EnableKeyboard();
    }
    
	void OnDisable() {
		if (null != m_keyboard) {
			m_keyboard.active = false;
			m_keyboard = null;
		}
	}

    void Update() {

    }
    
    public void Show() {
        
    }

    void EnableKeyboard()
    {
        // A new keyboard opens only when none is held, and a held but inactive one is reactivated
        // instead.
        if (null == m_keyboard)
        {
            m_keyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default);
        }
        else if (!m_keyboard.active)
        {
            m_keyboard.active = true;
        }

        m_input.enabled = true;
        m_input.Set(string.Empty, true);
        m_input.isSelected = true;
        m_strName.text = string.Empty;
    }

    public void getMessage() {
        // Copies the text currently shown on the input's label into the name label.
        m_strName.text = m_input.label.text;
    }

    string m_strAccountAdmin;

    void onClickExit(GameObject go) {
        OnOut();
    }

    void ShowUnityAdsVideoSuccess() {
        GameRuns.Instance.ShowLoadingBar(false);
        GameRuns.Instance.SetGamePause(false);
        AudioManager.Instance.ResumeBGA();
        // Only the success path closes the panel, so after a failed video the panel stays open.
        OnOut();
    }

    void ShowUnityAdsVideoFailed() {
        GameRuns.Instance.ShowLoadingBar(false);
        GameRuns.Instance.SetGamePause(false);
        AudioManager.Instance.ResumeBGA();
    }

    void ServerLoadAsk() {
        GameRuns.Instance.ShowLoadingBar(true);
        Server.Instance.SetNoneRetry(true);
        Server.Instance.ReqLoadGameData(m_strAccountAdmin, LoadGameDataCallback);
    }

    void LoadGameDataCallback(bool is_success, int error_code, string responcse_data) {
        GameRuns.Instance.ShowLoadingBar(false);

        if (is_success) {
            //httpResponse.Data 파싱.
            UIPanelPause.LoadDataParser(responcse_data);
        }
        else {
            GameRuns.Instance.ShowOneButtonMessagebox(Localization.Get("OK"), "Not found Player ID!", null);
        }

        // This runs on both outcomes, so the panel also closes behind the error message.
        OnOut();
    }
    #endregion AccountID Mod
    
}
