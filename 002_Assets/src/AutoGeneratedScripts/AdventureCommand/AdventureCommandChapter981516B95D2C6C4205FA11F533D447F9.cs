/*
 * Handles the showchapter command. It loads a chapter prefab named by a two-digit number, attaches
 * it under the panel's centre anchor and plays its intro; off plays its outro. The object is kept
 * in a field for off and OnEndEvent, and the character collider is disabled while a chapter shows.
 */
using UnityEngine;

internal sealed class AdventureCommandChapter : AdventureCommandBase
{
	GameObject chapter = null;

	internal static readonly string COMMAND = "showchapter";

	/// <summary>
	/// コマンド名を取得する
	/// </summary>
	public override string command { get { return COMMAND; } }
	
	public override bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		if (script.GetArgmentCount() > 0)
		{
			string firstArg = script.GetFirstArgment();
			// Only 0 through 6 are accepted, mapped to 00 through 06 in the asset name. Each
			// returns true; anything else returns false without a log.
			switch (firstArg)
			{
			case "0":
				ShowCapter(adventurePanel, "00");
				return true;
				
			case "1":
				ShowCapter(adventurePanel, "01");
				return true;
				
			case "2":
				ShowCapter(adventurePanel, "02");
				return true;
				
			case "3":
				ShowCapter(adventurePanel, "03");
				return true;

			case "4":
				ShowCapter(adventurePanel, "04");
				return true;
				
			case "5":
				ShowCapter(adventurePanel, "05");
				return true;
				
			case "6":
				ShowCapter(adventurePanel, "06");
				return true;
				
			case "off":
				OffCapter(adventurePanel);
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// The prefab loads asynchronously on a static MonoBehaviour, so the chapter field is set only
	/// when the callback runs, not when this method returns.
	/// </summary>
	internal void ShowCapter(AdventurePanel panel, string num)
	{
		GameObject anchor = panel.transform.FindChild("Anchor(Center)").gameObject;
		if (panel.characterSprite.charCollider != null)
		{
			panel.characterSprite.charCollider.enabled = false;
		}

		GameObject prefab = null;
		bool isExclude = false;
		
		//章表示
		Utility.GetStaticMonoBehaviour().StartCoroutine(
			AdventureManager.LoadAsset<GameObject>(
				"Event/AdditionalContent/AdventureAdditionalContent/" + "AdventureChapter" + num, 
				isExclude, 
				(_obj) => { 
					prefab = _obj;
					if (prefab == null)
					{
						Debug.LogWarning("AdventureCommandChapter#ShowCapter() Failed.");
					}

					this.chapter = Utility.Instantiate((GameObject)null, prefab);
					this.chapter.transform.parent = anchor.transform;
					this.chapter.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					this.chapter.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);					 
					this.chapter.GetComponent<AdventurePanelChapter>().chapterIn(panel);
				}
			)
		);
	}
	
	internal void OffCapter(AdventurePanel panel)
	{
		if (panel.characterSprite.charCollider != null)
		{
			panel.characterSprite.charCollider.enabled = true;
		}
		
		// Plays the outro without destroying the object; OnEndEvent destroys it later.
		this.chapter.GetComponent<AdventurePanelChapter>().chapterOut();

		// Reactivates the touch icon found at this fixed child path under the bottom-right anchor.
		GameObject youGo = panel.transform.FindChild("Anchor(BottomRight)/PushIcon/New Game Object/touch_select05(Clone)").gameObject;
		youGo.SetActive(true);
	}
	
	/// <summary>
	/// Destroys the chapter object when the event ends and clears the field.
	/// </summary>
	public override void OnEndEvent()
	{
		if (this.chapter != null)
		{
			Object.Destroy(this.chapter);
			this.chapter = null;
		}
	}
}
