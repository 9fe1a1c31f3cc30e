/*
 * Handles the wipe command. "out" loads the wipe effect prefab asynchronously, places it under the
 * panel's Anchor(Center) object and plays its wipe-out motion. "in" plays the wipe-in motion on
 * the instance kept in wipeScreen. So "in" only acts after an earlier "out" on the same command
 * object has finished loading.
 */
using UnityEngine;
using System.Collections.Generic;
using UniLinq;
/// <summary>
/// <!-- 日本語で -->
/// WIPE効果のコマンド
/// </summary>
sealed class AdventureCommandWipe : AdventureCommandBase
{
	/// <summary>
	/// <!-- 日本語で -->
	/// WIPE効果のスクリプトオブジェクト
	/// </summary>
	private AdventureEffectWipe wipeScreen;
	
	/// <summary>
	/// <!-- 日本語で -->
	/// フェードの別名辞書
	/// </summary>
	static Dictionary<string,int> fadeAliases;

	/// <summary>
	/// <!-- 日本語で -->
	/// WIPE効果に使うコマンド文字列
	/// </summary>
	static readonly internal string COMMAND = "wipe";
	public override string command { get { return COMMAND; } }

	/// <summary>
	/// <!-- 日本語で -->
	/// 起動コールバック
	/// </summary>
	void Start ()
	{
	
	}
	


	/// <summary>
	/// <!-- 日本語で -->
	/// コマンドの実行
	/// </summary>
	public override bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		switch (script.GetFirstArgment ()) 
		{
		case "in":	
		{
			//パネル中央のグループにWIPE効果のオブジェクトがあれば、それを中央に持ってくる演出を行う。
			WipeIn();
			return false;
		}
		case "out":
		{
			//パネル中央のグループにWIPE効果のオブジェクトを生成し、明転させる演出を行う。
			WipeOut(adventurePanel);
			return false;
		}
		default:
		{
			return false;
		}
		}
	}
	
	
	private void WipeOut(AdventurePanel panel)
	{
		var anchor = panel.transform.FindChild ("Anchor(Center)").gameObject;
		GameObject wipeGameobject = null;
		bool isCached =	false;
		// The load runs as a coroutine on a shared static MonoBehaviour, so wipeScreen stays unset
		// until the callback fires.
		Utility.GetStaticMonoBehaviour().StartCoroutine(
			AdventureManager.LoadAsset<GameObject>("Event/AdditionalContent/AdventureAdditionalContent/AdventureEffectWipe", isCached, (_obj) => 
		{
			if(_obj == null)
			{
				Debug.LogError ("AdventureCommandWipe#WipeOut() Failed.");
				return;
			}
			wipeGameobject = Instantiate(_obj, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			// Setting transform.parent keeps the world scale, so the local scale is reset to 1
			// afterwards.
			wipeGameobject.transform.parent = anchor.transform;
			wipeGameobject.transform.localScale = new Vector3(1,1,1);

			wipeScreen = wipeGameobject.transform.GetComponentInChildren<AdventureEffectWipe>();
			wipeScreen.wipeOut();
		}));
	}

	private void WipeIn()
	{
		if (wipeScreen != null)
		{
			wipeScreen.wipeIn();
		}
	}

	
	void Update ()
	{	
	}
}
