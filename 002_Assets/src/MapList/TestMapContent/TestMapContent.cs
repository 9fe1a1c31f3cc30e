/*
 * Test screen for walking through field maps. It collects each map key and model prefab path from
 * the field map database, loads one map at start, and offers a scrollable button list for
 * switching maps. Every load goes through MapManager.DebugLoad with a callback. The callback
 * checks whether the loaded map has a collision child, passes that to the player, records the
 * current map and moves the player to a spawn point. List buttons are created each time the menu
 * opens and destroyed when it closes or a map is picked. Each button's UIButtonMessage calls
 * OnChangeMenu on this object.
 */
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System;
using UnityEngine;
using temp;

internal class TestMapContent : StandardContentAdapterForNGUI
{
	[Obfuscation(Exclude=true)]
	internal static readonly bool   INTERNAL_RESOURCE = true;
	[Obfuscation(Exclude=true)]
	internal static readonly string PREFAB_NAME       = "Test/System/Map/TestMapContent/TestMapContent";

	[SerializeField]
	private UIDragPanelContentsLimit buttonPrefab;
	[SerializeField]
	private UIDraggablePanel menuPanel;
	[SerializeField]
	private UIGrid grid;
	[SerializeField]
	private UILabel uiListButtonLabel;
	[SerializeField]
	private TestMapPlayer player;

	// メニュー表示中かどうか
	private bool isShowMenu = false;
	// 地面にオブジェクトが衝突具合にあるかフラグ
	private bool hasGroundCollision = false;
	// 現在どのマップをロードしているか
	private string currentMapName = null;
	// マッププレハブの名前とファイルパス
	private Dictionary<string, string> prefabs = new Dictionary<string, string>();
	// マップ一覧のボタン
	private List<GameObject> buttons = new List<GameObject>();

	/// <summary>
	/// Coroutine that waits until MapManager exists before reading the database or loading
	/// anything.
	/// </summary>
	private IEnumerator Start()
	{
		while ( MapManager.instance == null ) yield return null;

		// マップ情報キー
		prefabs.Clear();
		foreach( FieldMapData data in Database<FieldMapDatabase, FieldMapData>.AllData )
		{
			// Dictionary.Add throws on a repeated key, so every database key must be unique.
			prefabs.Add(data.key, data.GetModelPrefabPath());
		}

		// Breaks after the first entry the dictionary yields, so only that map loads at start and
		// its key becomes the button label.
		foreach( KeyValuePair<string, string> pair in prefabs )
		{
			MapManager.DebugLoad(pair.Value, player.transform.parent.gameObject, delegate(){
				hasGroundCollision = CheckHasGroundCollision(MapManager.instance.mapObject);
				player.SetHasGroundCollision(hasGroundCollision);
				player.CreateModel();
				currentMapName = pair.Value;
				OnRepos();
			});
			uiListButtonLabel.text = pair.Key;
			break;
		}

		// リスト表示非表示
		menuPanel.verticalScrollBar.gameObject.SetActive(false);
		// The list starts hidden, which matches isShowMenu starting as false.
		menuPanel.gameObject.SetActive(false);

		yield return new WaitForSeconds(0.1f);

		UICamera tUICamera = NGUITools.FindInParents<UICamera>(menuPanel.transform.parent.gameObject);
		Debug.Log("MultiTouch:" + tUICamera.allowMultiTouch);
	}
	/// <summary>
	/// メニューボタンが押されたらリスト展開
	/// </summary>
	private void OnMenu()// OnTouchAction / OnClick
	{
		// Toggles between building the button list and tearing it down. The flag flips after
		// either branch.
		if( !isShowMenu )
		{
			menuPanel.gameObject.SetActive(true);
			menuPanel.verticalScrollBar.gameObject.SetActive(true);

			foreach( KeyValuePair<string, string> pair in prefabs )
			{
				GameObject go = NGUITools.AddChild( grid.gameObject, buttonPrefab.gameObject );
				UIDragPanelContentsLimit button = go.GetComponent<UIDragPanelContentsLimit>();
				button.draggablePanel = menuPanel;
				UILabel label = go.GetComponentInChildren<UILabel>();
				label.text = pair.Key;
				UIButtonMessage message = go.GetComponent<UIButtonMessage>();
				message.target = gameObject;
				// Clicking a list button sends OnChangeMenu to this object, with the button's
				// GameObject as the argument.
				message.functionName = "OnChangeMenu";
				buttons.Add(go);
			}

			// Asks the UIGrid to lay out the newly added children.
			grid.repositionNow = true;
		}
		else
		{
			DeleteMenuButton();
			menuPanel.verticalScrollBar.gameObject.SetActive(false);
			menuPanel.gameObject.SetActive(false);
		}

		isShowMenu = !isShowMenu;
	}

	/// <summary>
	/// メニューリストからマップを選択
	/// </summary>
	/// <param name="target"></param>
	private void OnChangeMenu(GameObject target)// OnTouchAction / OnClick
	{
		UILabel label = target.GetComponentInChildren<UILabel>();
		// The prefab path is looked up by the label text, so labels must match the dictionary keys
		// exactly. An unknown text throws KeyNotFoundException.
		MapManager.DebugLoad(prefabs[label.text], player.transform.parent.gameObject, delegate(){
			hasGroundCollision = CheckHasGroundCollision(MapManager.instance.mapObject);
			player.SetHasGroundCollision(hasGroundCollision);
			currentMapName = label.text;
			OnRepos();
		});
		uiListButtonLabel.text = label.text;

		DeleteMenuButton();
		menuPanel.verticalScrollBar.gameObject.SetActive(false);
		menuPanel.gameObject.SetActive(false);
	}

	private void DeleteMenuButton()
	{
		for( int i=0; i<buttons.Count; i++  )
		{
			Destroy(buttons[i]);
		}
		buttons.Clear();
	}
	/// <summary>
	/// スポーンポイントに移動
	/// </summary>
	private void OnRepos()// OnTouchAction / OnClick
	{
		Vector3 pos;
		// Priority order: a registered spawn point first, then a drop from y 10 onto maps with
		// real collision, otherwise the origin, where the player's dummy floor sits.
		if( TestMapSpawnPoint.s_SpawnPointDictionary.TryGetValue(currentMapName, out pos) )
		{
			player.transform.position = pos;
		}
		else if( hasGroundCollision )
		{
			player.transform.position = new Vector3( 0.0f, 10.0f, 0.0f );
		}
		else
		{
			player.transform.position = new Vector3( 0.0f, 0.0f, 0.0f );
		}
	}

	/// <summary>
	/// タイトルに戻る
	/// </summary>
	private void OnTitle()// OnTouchAction / OnClick
	{
		GameManager.GotoLogin();
	}


	/// <summary>
	/// マップが地面の役割をしているかどうかを判定
	/// </summary>
	/// <param name="map"></param>
	private bool CheckHasGroundCollision(GameObject map)
	{
		if( map != null ) {
			// Checks only direct children of the map. Any name containing "Map_Collision" counts,
			// and a null map gives false.
			foreach( Transform node in map.transform ) {
				if( node.name.Contains("Map_Collision")) {
					return true;
				}
			}
		}

		return false;
	}
}
