/*
 * Keeps a static StoreKitEventListener reference and exposes it read-only through Instance.
 */
using UnityEngine;
using Prime31;

/// <summary>
/// 앱스토어 Remoted
/// </summary>
public class StoreKitEventListener : MonoBehaviour
{
	#region Var
	private static StoreKitEventListener m_this;
	#endregion

	#region Property
	public static StoreKitEventListener Instance {
		get {
			return m_this;
		}
	}
	#endregion
}
