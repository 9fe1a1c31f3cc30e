/*
 * Manages the raid menu's title bar. Init applies the atlas, sets the base and wheel sprite names,
 * and registers per-sub-scene title data. Change stores the current sub-scene and calls Renew,
 * which redraws the title and toggles the team-number sprite. The right title button forwards a
 * comment request to the target object passed to Init.
 */
using System;
using UnityEngine;

[Serializable]
sealed class MenuTitleRaid : MenuTitleBase
{
	[SerializeField]
	private UIAtlas atlas;							//テクスチャのアトラス

	[SerializeField]
	private MenuNumberSprite numberSpriteTeamId;	//グループ番号

	private GameObject target;						//コメントボタンを押したときのコールバック呼出先

	/// <summary>
	/// Set by Change and read by Renew; its integer value picks the title entry registered in Init.
	/// </summary>
	private RaidContent.SubScene type;

	internal static readonly string PREFAB_NAME = "Menu/Common/MenuTitleRaid/MenuTitleRaid";

	internal static MenuTitleRaid Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<MenuTitleRaid>(parent, PREFAB_NAME);
	}

	internal void Init(GameObject target)
	{
		this.target = target;

		MenuUtility.ChangeSpriteAtlasAll(gameObject, atlas);

		SetBaseTextureName(
			// ベース画像(長い、明るい)
			"TitleBaseL",
			// ベース画像(長い、暗い)※なしなら null でOK
			null,
			// ホイール画像(長い、明るい)
			"TitleWheelL", "TitleWheelS",

			// ベース画像(短い、明るい)
			"TitleBaseL2",
			// ベース画像(短い、暗い)※なしなら null でOK
			null,
			// ホイール画像
			"TitleWheelL", "TitleWheelS");

		// Renew passes (int)type to the base Renew, so the entries follow the SubScene order, and
		// null slots register no title data.
		Init(gameObject, new Data[]
		{
			new Data("TitleNameOperationsRoom", 0.0f, 0),
			new Data("TitleNameOperationsRoom", 0, 2),
			new Data("TitleNameSelectDifficulty", 0, 2),
			new Data("TitleNameOperationsRoom", 0, 0),
			new Data("TitleNameTeamMember", 0, 0),
			null,
			null,
			null,
			null,
			null,
			null,
			new Data("TitleNameAward", 0, 0),
			null,
			null,
			null,
		});
	}

	internal void Change(RaidContent.SubScene type)
	{
		this.type = type;
		Renew();
	}

	internal void Renew()
	{
		Renew((int)type);

		//テキスト
		bool valid = false;
		RaidContent.RaidRecieveStatus receiveStatus = null;

		// The 'as' test leaves receiveStatus null whenever the current menu content is not a
		// RaidContent.
		MenuContentBase content = MenuUtility.GetNowMenuContent();
		if( content as RaidContent != null )
		{
			receiveStatus = (content as RaidContent).receiveStatus;
		}
		if( receiveStatus != null )
		{
		}
		numberSpriteTeamId.gameObject.SetActive(valid);
	}
	
	#region コメントボタン
	internal void OnMenuTitleButtonRight()
	{
		NGUIDebug.Log("MenuTitleRaid.OnMenuTitleButtonRight() S");
		if (target != null)
		{
			string callback = "OnTitleButtonComment";
			// Unity's SendMessage calls any method named OnTitleButtonComment on the target's
			// components and passes this title as the argument.
			target.SendMessage(callback, this);
		}
		NGUIDebug.Log("MenuTitleRaid.OnMenuTitleButtonRight() E");
	}
	#endregion
}
