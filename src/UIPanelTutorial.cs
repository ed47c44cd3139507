/*
 * Pages through three tutorial step objects with a 1/3 style counter, wrapping from the last page
 * to the first, and unpauses the game when disabled.
 */
using UnityEngine;

public class UIPanelTutorial : UIPanelBasic 
{
	[SerializeField] private GameObject m_btnExit;
	[SerializeField] private GameObject m_btnNext;
	[SerializeField] private UILabel m_strPage;
	[SerializeField] private GameObject[] m_obStep;
	
	private int m_page = 0;
	
	private void Awake()
	{
		GameDefine.Define.Instance.AddClickEventListener(m_btnExit, onClickExit);
		GameDefine.Define.Instance.AddClickEventListener(m_btnNext, onClickNext);
	}
	
	void Start() 
	{	
	}
	
	void OnEnable()
	{
	}
	
	void OnDisable()
	{
		GameRuns.Instance.SetGamePause(false);
	}
	
	void Update () 
	{
		UpdateBackSpaceKey();
	}
	
	public void Show()
	{
		m_page = 0;
		SetInfo();
		
		m_btnNext.SetActive(true);
	}
	
	private void SetInfo()
	{
		for (int i = 0; i < 3; i++)
		{
			// m_obStep needs at least three entries; only the current page's object stays active.
			m_obStep[i].SetActive(m_page == i);
		}
		
		m_strPage.text = string.Format("{0}/3", m_page+1);
	}
	
	private void onClickExit(GameObject go)
	{
		OnOut();
	}
	
	private void onClickNext(GameObject go)
	{
		m_page++;
		
		// Next on page 3 wraps back to page 1.
		if (m_page > 2)
		{
			m_page = 0;
		}
		
		SetInfo();
	}
}
