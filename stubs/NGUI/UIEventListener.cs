// Stand-in for NGUI's UIEventListener (with the game's click hold-off): raises onClick/onPress when sent OnClick/OnPress.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	static float s_clickEnabledAt;

	// Seconds from now during which no click is delivered (the game sets 100 on death and 0 on respawn).
	public static float _OnClickEnabledTime
	{
		get { return Mathf.Max(0f, s_clickEnabledAt - Time.time); }
		set { s_clickEnabledAt = Time.time + value; }
	}

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}

	// UICamera only hits enabled colliders, so a button whose collider is off gets no click.
	bool isColliderEnabled
	{
		get
		{
			BoxCollider c = GetComponent<BoxCollider>();
			return c == null || c.enabled;
		}
	}

	void OnClick()
	{
		if (Time.time < s_clickEnabledAt || !isColliderEnabled) return;
		if (onClick != null) onClick(gameObject);
	}

	void OnPress(bool isPressed)
	{
		if (isColliderEnabled && onPress != null) onPress(gameObject, isPressed);
	}
}
