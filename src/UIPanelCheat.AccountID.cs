using UnityEngine;

public partial class UIPanelCheat {

	/// <summary>
	/// Asks before loading the cloud save of the typed account id (getMessage puts it on m_strName)
	/// over this game, as the pause panel's cloud load does; an empty id is refused.
	/// </summary>
	void onClickOK(GameObject go)
	{
		m_strAccountAdmin = m_strName.text;
		if (string.IsNullOrEmpty(m_strAccountAdmin))
		{
			return;
		}

		string askMessage = "[FFFF00]" + m_strAccountAdmin + "[FFFFFF]\n\n\n";
		GameRuns.Instance.ShowTwoButtonMessagebox(Localization.Get("OK"), askMessage + Localization.Get("CloudLoadAsk"), ServerLoadAsk);
	}
}
