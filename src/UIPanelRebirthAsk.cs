/*
 * Asks the player to choose a normal or a super rebirth, showing the current floor and the seals
 * to be gained. A super rebirth first uses a free count from _superRebirthNum and otherwise costs
 * m_superCost stones (300). Either choice then plays the effect, sets the player to idle and
 * starts the main panel's BeginFadeRebirth coroutine with the chosen kind before closing. The game
 * is paused while the panel is active.
 */
using UnityEngine;

public class UIPanelRebirthAsk : UIPanelBasic {

	[SerializeField]
	private GameObject m_btnCancel;
	[SerializeField]
	private GameObject m_btnSuperEvolution;
	[SerializeField]
	private GameObject m_btnEvolution;
	
	[SerializeField]
	private UILabel m_strCurrentFlow;
	[SerializeField]
	private UILabel m_strGetSealNum;
	[SerializeField]
	private UILabel m_strNeedStoneNumOfSuperEvolution;
	[SerializeField]
	private UILabel m_strSuperEvolutionTitle;

	private AntiHackInt m_superCost;
	
	private void Awake() {
		m_superCost = new AntiHackInt(300);
		GameDefine.Define.Instance.AddClickEventListener( m_btnCancel, onClickCancel );
		GameDefine.Define.Instance.AddClickEventListener( m_btnSuperEvolution, onClickSuperEvolution );
		GameDefine.Define.Instance.AddClickEventListener( m_btnEvolution, onClickEvolutionOK );
	}
	
	private void Start() {
	}
	
	private void OnEnable() {
		GameRuns.Instance.SetGamePause(true);
	}
	
	private void OnDisable() {
		GameRuns.Instance.SetGamePause(false);
	}
	
	private void Update() {
		UpdateBackSpaceKey();
	}
	
	public void Show() {
		// The floor shown is the zero-based stage plus one.
		int currentFloor = GameDefine.Define._stage.Int + 1;
		int gainSeal = GPlayer.Instance.GetLastRebirthSealCount();
		bool isSuperFree = GameDefine.Define._superRebirthNum.Int > 0;

		m_strNeedStoneNumOfSuperEvolution.text = isSuperFree == false ? "x" + m_superCost.Int : Localization.Get("FreeCost");
		m_strCurrentFlow.text = Localization.Get("CurrentFlow", currentFloor);
		m_strGetSealNum.text = Localization.Get("GetSeal", gainSeal);

		// Super rebirth is enabled with at least 300 stones or any free use left.
		GameDefine.Define.Instance.SetButtonEnable( m_btnSuperEvolution, GameDefine.Define._stoneCount.Int >= m_superCost.Int || isSuperFree );

		m_strSuperEvolutionTitle.text = Localization.Get("SuperEvolution");
		if( isSuperFree == true ) {
			m_strSuperEvolutionTitle.text += " x" + GameDefine.Define._superRebirthNum.Int;
		}
	}
	
	private void onClickCancel( GameObject go ) {
		OnOut();
	}

	private void EvolutionBegin(bool isSuper) {
		GameRuns.Instance.play_wave( "inherit", false );	// 효과음
		GPlayer player = GPlayer.Instance;
		player.SetAnimDirectly( GPlayer.ePleyType.None, player.GetAnimString( "idle" ) );

		UIPanelMain panelMain = GameRuns.Instance.m_panelMain;
		// Every coroutine running on the main panel is stopped so only the rebirth fade runs
		// there.
		panelMain.StopAllCoroutines();
		panelMain.StartCoroutine( "BeginFadeRebirth", isSuper );
	}

	private void onClickSuperEvolution(GameObject go) {
		// A free use is spent before any stones, and both counts are clamped at 0.
		if(GameDefine.Define._superRebirthNum.Int > 0) {
			GameDefine.Define._superRebirthNum.Int--;
			if(GameDefine.Define._superRebirthNum.Int < 0) {
				GameDefine.Define._superRebirthNum.Int = 0;
			}
		} else {
			GameDefine.Define._stoneCount.Int -= m_superCost.Int;       //  "Needs stone

			if( GameDefine.Define._stoneCount.Int < 0 ) {
				GameDefine.Define._stoneCount.Int = 0;
			}
		}

		EvolutionBegin(true);
		OnOut();
	}
	
	private void onClickEvolutionOK( GameObject go ) {
		EvolutionBegin(false);
		OnOut();
	}
}
