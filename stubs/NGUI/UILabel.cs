// Stand-in for NGUI's UILabel (with the game's own statics): keeps text, size and alignment, draws nothing.
using UnityEngine;

public class UILabel : UIWidget
{
	public static bool _isRuntime;

	string m_text = "";
	public int fontSize = 16;
	public NGUIText.Alignment alignment;

	public string text
	{
		get { return m_text; }
		set { m_text = value ?? ""; }
	}

	// The game's NGUI picks the labels' font for the language here (inferred); nothing is drawn, so nothing to pick.
	public static void SetCurrentLabelLanguage(SystemLanguage language)
	{
	}
}
