// Stand-in for NGUI's UIInput: shows the value it is given on its label.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public bool isSelected { get; set; }

	// Nothing in the game listens for changes, so notify has no one to tell.
	public void Set(string value, bool notify)
	{
		if (label != null) label.text = value;
	}
}
