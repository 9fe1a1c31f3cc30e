/*
 * Event that, for the Map type, opens the map from the current EvlatroContent's side menu and then
 * ends at once. Any other type just ends. EndEvent calls the completion delegate, if one is set,
 * before clearing the player's event flag.
 */
using UnityEngine;

public class OpenMenuEvent : MonoBehaviour,IFlavumEvent
{
	public delegate void CompleteDelegater();
	
	public enum MenuType
	{
		None = 0,
		Map,
	}

	[SerializeField] public MenuType                    menuType;
	
	public CompleteDelegater completeDelegater{get;set;}
	
	EvlatroContent content;
	
	public void StartEvent () {
		Debug.Log("OpenMenuEvent::StartEvent()");
		if (menuType == MenuType.Map)
		{
			EvlatroContent pfcn = ContentManager.NowContent as EvlatroContent;
			if (pfcn != null)
			{
				pfcn.menuContent.menu.sideMenu.OnRightMenuButtonEvlatroMap();
			}
		}
		// Ends immediately, whether or not a menu was opened.
		EndEvent();
	}
	
	/// <summary>
	/// アドベンチャーの終了処理（コンテントから呼び出すイベント）
	/// </summary>
	public void EndEvent () {
		if (completeDelegater != null)	completeDelegater();
		EvlatroContent pfcn = ContentManager.NowContent as EvlatroContent;
		if (pfcn != null)
		{
			pfcn.player.isEvent = false;
		}
	}
}
