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
