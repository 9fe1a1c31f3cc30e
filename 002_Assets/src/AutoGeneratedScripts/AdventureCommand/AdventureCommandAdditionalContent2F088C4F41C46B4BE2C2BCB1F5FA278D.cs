/*
 * Runs the additionalcontent adventure command. It builds a named result or title screen object,
 * hands it to ContentManager and runs its menu coroutine to the end. It then destroys the object
 * and frees memory. RunCommand reads argument 0 as the content name. Argument 1 equal to wait
 * keeps the script held until the screen closes. Argument 2 equal to close instead asks an already
 * registered instance of that name to close. Instances are tracked by name in a dictionary shared
 * by RunCommand, the coroutine and OnEndEvent, which destroys any still registered when the event
 * ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

internal sealed class AdventureCommandAdditionalContent : AdventureCommandBase
{
	/// <summary>
	/// 終了フラグ
	/// </summary>
	bool isEnd;
	
	/// <summary>
	/// Maps a content name to its live instance so a later close command or OnEndEvent can reach
	/// it. Wait instances are stored too; the coroutine removes only no-wait entries.
	/// </summary>
	private Dictionary<string, HomeAdditionalContentResultBase> additionalContentNoWaitDictionary = 
		new Dictionary<string, HomeAdditionalContentResultBase>();

	internal static readonly string COMMAND = "additionalcontent";
	/// <summary>
	/// コマンド名を取得する
	/// </summary>
	public override string command { get { return COMMAND; } }

	/// <summary>
	/// 終了フラグ
	/// </summary>
	public override bool endFlag { get { return isEnd; } }

	/// <summary>
	/// コマンドを実行する
	/// </summary>
	/// <param name="adventurePanel"></param>
	/// <param name="script"></param>
	/// <returns>処理中か</returns>
	public override bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		// With no arguments the command is logged as unsupported and the script is not held.
		if (script.GetArgmentCount() > 0)
		{
			bool isWait = false;
			bool close = false;
			// Arguments are matched by exact position. For example, "classresult wait" waits,
			// while closing needs close as the third argument, as in "classresult wait close".
			if ((script.GetArgmentCount() > 1) && (script.GetArgment(1) == "wait"))
			{
				isWait = true;
			}
			
			if ((script.GetArgmentCount() > 2) && (script.GetArgment(2) == "close"))
			{
				close = true;
			}
			
			if (close == false)
			{
				string name = script.GetArgment(0);
				
				// endFlag reads false from here until the coroutine sets isEnd. For no-wait that
				// happens once the object is placed; for wait it happens after destruction and
				// cleanup.
				this.isEnd = false;
				adventurePanel.StartCoroutine(this.RunCoroutineCommand(adventurePanel, name, isWait));
				adventurePanel.StartContinueCommand(this);
				return true;
			}
			else
			{
				HomeAdditionalContentResultBase instance = null;
				
				string name = script.GetArgment(0);
				
				// If nothing is registered under the name, close does nothing and the script
				// continues at once.
				if (this.additionalContentNoWaitDictionary.ContainsKey(name))
				{
					instance = this.additionalContentNoWaitDictionary[name];
					
					instance.ReqClose();
				}
				return false;
			}
		}
		else
		{
			AdventureCommandBase.DebugLogNotSupportedCommand(script);
			return false;
		}
	}

	/// <summary>
	/// Creates the content for the name, registers and runs it, then destroys it and yields frames
	/// around asset unloading and garbage collection.
	/// </summary>
	private System.Collections.IEnumerator RunCoroutineCommand(
		AdventurePanel adventurePanel, string name, bool isWait)
	{
		// 保存データデータ
		SaveData saveData = SaveDataManager.SaveData;

		// AdditionalContent作成処理
		HomeAdditionalContentResultBase instance = null;
		// Most names use a Create coroutine that reports the instance through a callback. The
		// switch waits for that coroutine to finish, so instance is set before use.
		// platoonmemberlist and the bond types are created directly.
		switch(name)
		{
			case "classresult":
				yield return adventurePanel.StartCoroutine(
					HomeAdditionalContentClassResult.Create(adventurePanel, (instance_)=>{
						instance = instance_;
					}));
				break;
			case "classresultlogo":
				yield return adventurePanel.StartCoroutine(
					HomeAdditionalContentClassResultLogo.Create(adventurePanel, (instance_)=>{
						instance = instance_;
					}));
				break;
			case "classselect":
				yield return adventurePanel.StartCoroutine(
					HomeAdditionalContentClassSelect.Create(adventurePanel, (instance_)=>{
						instance = instance_;
					}));
				break;
			case "platoonmemberlist":
				instance = HomeAdditionalContentPlatoonMemberList.Create(null);
				break;
			case "raidresult":
				yield return adventurePanel.StartCoroutine(
					HomeAdditionalContentRaidResult.Create(adventurePanel, (instance_)=>{
						instance = instance_;
					}));
				break;
			case "raidresultlogo":
				yield return adventurePanel.StartCoroutine(
					HomeAdditionalContentRaidResultLogo.Create(adventurePanel, (instance_)=>{
						instance = instance_;
					}));
				break;
			case "termrankingresult":
				yield return adventurePanel.StartCoroutine(
					HomeAdditionalContentTermRankingResult.Create(adventurePanel, (instance_)=>{
						instance = instance_;
					}));
				break;
			case "termrankingresultlogo":
				yield return adventurePanel.StartCoroutine(
					HomeAdditionalContentTermRankingResultLogo.Create(adventurePanel, (instance_)=>{
						instance = instance_;
					}));
				break;
			case "lvresetresult":
				yield return adventurePanel.StartCoroutine(
					HomeAdditionalContentLvResetResult.Create(adventurePanel, (instance_)=>{
						instance = instance_;
					}));
				break;
			// bonsresulttitle and bondresulttitle produce the same title object, as do bonsresult
			// and bondresult below.
			case "bonsresulttitle":
				instance = MissionResultAdditionalContentBondResultTitle.Create(null);
				if (saveData.IsEnableEventTalkAnimation())
				{
					// When event talk animation is enabled, one frame passes before the object's
					// hierarchy is moved to the BG layer.
					yield return null;
					Utility.SetLayerRecursively(instance.gameObject, (int)Layer.BG);
				}
				break;
			case "bondresulttitle":
				instance = MissionResultAdditionalContentBondResultTitle.Create(null);
				if (saveData.IsEnableEventTalkAnimation())
				{
					yield return null;
					Utility.SetLayerRecursively(instance.gameObject, (int)Layer.BG);
				}
				break;
			case "bonsresult":
				instance = MissionResultAdditionalContentBondResult.Create(null);
				if (saveData.IsEnableEventTalkAnimation())
				{
					yield return null;
					Utility.SetLayerRecursively(instance.gameObject, (int)Layer.BG);
				}
				break;
			case "bondresult":
				instance = MissionResultAdditionalContentBondResult.Create(null);
				if (saveData.IsEnableEventTalkAnimation())
				{
					yield return null;
					Utility.SetLayerRecursively(instance.gameObject, (int)Layer.BG);
				}
				break;
			case "episodeopen":
				yield return adventurePanel.StartCoroutine(
					HomeAdditionalContentEpisodeOpen.Create(adventurePanel, (instance_)=>{
						instance = instance_;
					}));
				break;
			// An unknown name logs an error and sets isEnd so a holding script is released;
			// nothing is registered.
			default:
				Debug.LogError("Error");
				this.isEnd = true;
				yield break;
		}
		
		
		// 後始末
		ContentManager.AddContent(instance.gameObject);
		instance.transform.localPosition = Vector3.zero;
		instance.transform.localScale = Vector3.one;

		// Without wait, the script is released as soon as the object is placed, while the menu
		// keeps running.
		if (isWait == false)
		{
			this.isEnd = true;
		}
		
		// A second registration under the same name is only logged. The indexer then overwrites
		// the entry, so close reaches only the newest instance.
		if (this.additionalContentNoWaitDictionary.ContainsKey(name))
		{
			Debug.LogError(string.Empty
				+ "AdventureCommandAdditionalContent.RunCommand : 同一命令によるインスタンスの多重登録は現在想定していません...プログラムの修正が必要");
		}
		this.additionalContentNoWaitDictionary[name] = instance;
		
		yield return adventurePanel.StartCoroutine(instance.StartMenu());
			
		UnityEngine.Object.Destroy(instance.gameObject);
		
		// Unity's Destroy takes effect at frame end, so a frame is yielded before
		// UnloadUnusedAssets. Three more frames are yielded before and after GC.Collect.
		yield return 0;
		Resources.UnloadUnusedAssets();
		for (int i = 0; i < 3; ++i)
		{
			yield return 0;
		}
		System.GC.Collect();
		for (int i = 0; i < 3; ++i)
		{
			yield return 0;
		}
		
		// A wait instance releases the script only after cleanup, and its dictionary entry stays
		// until OnEndEvent clears it.
		if (isWait == true)
		{
			this.isEnd = true;
		}
		else
		{
			this.additionalContentNoWaitDictionary.Remove(name);
		}
	}
	
	/// <summary>
	/// Removes every non-null registered instance from ContentManager and destroys it, then empties
	/// the dictionary.
	/// </summary>
	public override void OnEndEvent()
	{
		foreach (var keyValue in this.additionalContentNoWaitDictionary)
		{
			if (keyValue.Value != null)
			{
				GameObject go = keyValue.Value.gameObject;
				
				ContentManager.RemoveContent(go);
				UnityEngine.Object.Destroy(go);
			}
		}
		
		this.additionalContentNoWaitDictionary.Clear();
	}
}
