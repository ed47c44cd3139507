/*
 * Holds a coin amount and, when onEndAnimation runs, plays a sound, adds the coins, flags a label
 * refresh and returns to its pool.
 */
using UnityEngine;

public class ContentReturnCoin : MonoBehaviour {

	long m_coin;

	void OnEnable()
	{

	}

	public void initialize(long gold)
	{
		m_coin = gold;
	}

	void onEndAnimation()
	{
		GameRuns.Instance.play_wave("drop_coin", false);
		GameDefine.Define.Instance.AddCoin(m_coin);
		UIPanelMain._isNeedLabelUpdate = true;
		GameRuns.Instance.m_panelMain.mempoolReturnGold.RefundObject(gameObject);
	}
}
