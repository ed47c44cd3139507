/*
 * Shows the end-of-battle or give-up dialog for a ranking run and reports the score to the server.
 * When the timer ends, UIPanelRankingMain calls Show(false), which sends the score at once if it
 * is above 0; its exit button calls Show(true), which offers resume or give up. Giving up sends
 * the score first, and the callback then clears m_isPause and calls onClickExit again, which ends
 * the battle and switches to normal mode. The game is paused while the panel is open, and
 * OnDisable skips unpausing after a final exit.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 결과창
/// </summary>
public class UIPanelRankingResult : UIPanelBasic {

	[SerializeField]
	private GameObject m_btnExit;
	[SerializeField]
	private GameObject m_btnResume;

	[SerializeField]
	private GameObject m_btnExitCenter; // 일시정지 아닌 상황에서 나갈때

	[SerializeField]
	private UILabel m_strTitle;
	[SerializeField]
	private UILabel m_strTotalPoint;
	[SerializeField]
	private UILabel m_strCurrPoint;
	[SerializeField]
	private UILabel m_strBonusSealNum;

	/// <summary>
	/// Set only on final exit, so OnDisable leaves the pause in place.
	/// </summary>
	private bool m_isExit;
	private bool m_isPause;

	private void Awake() {
		GameDefine.Define.Instance.AddClickEventListener(m_btnExit, onClickExit);
		GameDefine.Define.Instance.AddClickEventListener(m_btnExitCenter, onClickExit);
		GameDefine.Define.Instance.AddClickEventListener(m_btnResume, onClickResume);
	}
	
	private void Start() {
	}
	
	private void OnEnable() {
		m_isExit = false;
		GameRuns.Instance.SetGamePause(true);
	}
	
	private void OnDisable() {
		if(!m_isExit) {
			GameRuns.Instance.SetGamePause(false);
		}
	}
	
	private void Update() {
		UpdateBackSpaceKey();
	}

	public void Show(bool isPause) {
		m_isPause = isPause;
		m_btnExit.SetActive( isPause );
		m_btnResume.SetActive( isPause );
		// The centre exit button shows exactly when the pause buttons are hidden.
		m_btnExitCenter.SetActive( !m_btnExit.activeSelf );

		m_strTitle.text = Localization.Get(isPause ? "RankingGiveup" : "RankingEnd");

		int point = UIPanelRankingMain.Instance.GetCurrPoint();
		// A timed end with no points sends nothing and keeps the stored total on screen.
		if( !m_isPause && point > 0) {
			GameRuns.Instance.ShowLoadingBar(true);
			Server.Instance.ReqEndGameOfRanking(GameDefine.Define._PID, point, UIPanelRankingMain.Instance.totalKillCount, EndGameOfRankingCallback);
		}

		m_strCurrPoint.text = point.ToString();
		m_strBonusSealNum.text = "x0";
		if(UIPanelRankingMain._arrRankMe.Count > 0) {
			m_strTotalPoint.text = UIPanelRankingMain._arrRankMe[0].Point.ToString();
		}

		int b_count = PlayerPrefs.GetInt("RankingCount", 0) + 1;
		PlayerPrefs.SetInt("RankingCount", b_count);
		// Runs are counted in PlayerPrefs and reported in buckets of five; a count of 7 gives 6
		// and 10, sent as "6T-10T".
		int bcount_l = ((b_count - 1) / 5) * 5 + 1;
		int bcount_u = ((b_count - 1) / 5) * 5 + 5;
		GoogleAnalytics.SendEvent(new string[] { "GameAction", "Ranking", string.Format("{0}T-{1}T", bcount_l, bcount_u) });
	}

	private void EndGameOfRankingCallback(bool is_success, int error_code, string responcse_data) {
		if(is_success) {
			var responseData = MiniJSON.Json.Deserialize(responcse_data) as Dictionary<string, object>;
			// Nothing is updated unless InvalidateSeed accepts the response, but the loading bar
			// is hidden either way.
			if(Server.Instance.InvalidateSeed(responseData)) {
				GameDefine.Define._RemainRankingEventTime = System.Convert.ToInt32(responseData["RemainRankingEventTime"]);
				GameDefine.Define._RemainRankingEventTimeNow = System.DateTime.Now;

				int totalPoint = System.Convert.ToInt32(responseData["Point"]);
				int currPoint = UIPanelRankingMain.Instance.GetCurrPoint();
				int sealNum = System.Convert.ToInt32(responseData["SealNum"]);

				// Bonus seals from the server are added to the local count and saved at once.
				if(sealNum > 0) {
					m_strBonusSealNum.text = "x" + sealNum.ToString();
					GameDefine.Define._sealCount.Int += sealNum;
					GameDefine.Define.Instance.save_information(GameDefine.eSaveType.None);
				}

				m_strTotalPoint.text = totalPoint.ToString();
				m_strCurrPoint.text = currPoint.ToString();

				// On the give-up path, clearing m_isPause makes onClickExit take its final-exit
				// branch.
				if(m_isPause) {
					m_isPause = false;
					onClickExit(m_btnExit);
				}
			}
		} else {
			// The error code is shown as its eErrorCode name, passed through Localization.
			GameRuns.Instance.ShowOneButtonMessagebox("Network Error", Localization.Get(((NetCommon.eErrorCode)error_code).ToString()), null);
		}
		GameRuns.Instance.ShowLoadingBar(false);
	}

	private void onClickExit(GameObject go) {
		if(m_isPause) {    // 랭킹전을 중간에 포기할 경우
			int point = UIPanelRankingMain.Instance.GetCurrPoint();
			GameRuns.Instance.ShowLoadingBar(true);
			Server.Instance.ReqEndGameOfRanking(GameDefine.Define._PID, point, UIPanelRankingMain.Instance.totalKillCount, EndGameOfRankingCallback);
		} else {
			m_isExit = true;
			UIPanelRankingMain.Instance.didEndRankingBattle();
			GameRuns.Instance.onChangeNormalMode();
			OnOut();
		}
	}

	private void onClickResume(GameObject go) {
		OnOut();
	}
}
