using UnityEngine;

/// <summary>
/// The first finger on the screen, read through Unity's mouse input, which a touch screen also
/// drives.
/// </summary>
public static class InputHelper {

	public static bool IsPressed
	{
		get { return Input.GetMouseButton(0); }
	}

	public static Vector3 TouchPos
	{
		get { return Input.mousePosition; }
	}
}
