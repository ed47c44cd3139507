/*
 * Shows a video reward of stones or gold with a sound, a title, the amount and the item sprite.
 */
using UnityEngine;

public class UIPanelVideoResult : UIPanelBasic 
{
	[SerializeField] private GameObject m_btnOK;
	[SerializeField] private UILabel m_strTitle;
	[SerializeField] private UILabel m_strNum;
	[SerializeField] private UISprite m_sprItem;

	public enum eType
	{
		GetStone,
		GetGold
	}

	private void Awake()
	{
		GameDefine.Define.Instance.AddClickEventListener(m_btnOK, onClickExit);
	}

	// Use this for initialization
	void Start() 
	{
	}

	void Update () 
	{
		UpdateBackSpaceKey();
	}
	
	public void Show(eType type, long num)
	{
		switch (type)
		{
		case eType.GetStone:
			GameRuns.Instance.play_wave("drop_holystone", false);

			m_strTitle.text = Localization.Get("VideoResultTitle00");
			// Stones read as x plus the raw count, for example x 50.
			m_strNum.text = "x " + num;
			m_sprItem.spriteName = "item_holystone";
			// MakePixelPerfect sets the sprite's native size, and the 3x transform scale is
			// applied on top of that.
			m_sprItem.MakePixelPerfect();
			m_sprItem.transform.localScale = new Vector3(3f, 3f, 3f);
			break;
		case eType.GetGold:
			GameRuns.Instance.play_wave("movecoin", false);

			m_strTitle.text = Localization.Get("VideoResultTitle01");
			// Gold uses group separators and a G suffix, so 12345 reads 12,345G in cultures that
			// group with commas.
			m_strNum.text = num.ToString("#,##0") + "G";
			m_sprItem.spriteName = "item_gold";
			m_sprItem.MakePixelPerfect();
			m_sprItem.transform.localScale = new Vector3(3f, 3f, 3f);
			break;
		}
	}

	private void onClickExit(GameObject go)
	{
		OnOut();
	}
}
