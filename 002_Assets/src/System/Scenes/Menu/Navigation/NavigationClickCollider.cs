// Game class NavigationClickCollider (missing from the first commit), written from its callers: the navigation
// window's tap area. NavigationMenu turns it and its collider on while a navigation text shows; a tap on it goes
// on to the NavigationMenu above it (its OnClick shows the next text or fades the window out).
using UnityEngine;

internal class NavigationClickCollider : MonoBehaviour
{
	// NGUI のクリック
	private void OnClick()
	{
		if (!enabled)
		{
			return;
		}
		NavigationMenu menu = GetComponentInParent<NavigationMenu>();
		if (menu != null && menu.gameObject != gameObject)
		{
			menu.SendMessage("OnClick");
		}
	}
}
