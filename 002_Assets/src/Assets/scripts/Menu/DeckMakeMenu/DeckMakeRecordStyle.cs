/*
 * Shows one deck as a selectable record. Create instantiates the record prefab under a parent and
 * hands it to a callback. RunInit then fills the name, strength and cost labels from a DeckData
 * and builds one chain view per slot from that slot's first ability. SetSelecting switches between
 * the normal and the highlighted colours. Clicks go to ClickEventTarget as messages that carry
 * this record.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// デッキメイクレコードスタイル
/// </summary>
public class DeckMakeRecordStyle : MonoBehaviour
{
	[SerializeField]
	private UILabel labelDeckName;					// デッキ名
	[SerializeField]
	private UILabel labelDeckStrength;				// デッキの戦力
	[SerializeField]
	private UILabel labelDeckStrengthValue;			// デッキの戦力(値)
	[SerializeField]
	private UILabel labelDeckCost;					// デッキのコスト
	[SerializeField]
	private UILabel labelDeckCostValue;				// デッキのコスト(値)
	[SerializeField]
	private DeckMakeAbilityChainOutside[] chainChainArray;		// 鎖
	[SerializeField]
	private GameObject objectSelectFrameRoot;		// 選択フレーム
	[SerializeField]
	private UISprite spriteSelectFrame;				// 選択フレーム
	[SerializeField]
	private UISprite spritePanel;					// 背景
	[SerializeField]
	private UISprite spriteDeckNameBg;				// 背景(デッキ名)
	[SerializeField]
	private GameObject groupAbilityIconHidden;		// アビリティアイコン達を隠すグループ
	/// <summary>
	/// Assigned in Create; it supplies the record prefab and is passed on to ability icon creation.
	/// </summary>
	internal DeckMakeAdditionalContent additionalContent;

	internal static readonly string PREFAB_PATH = "Menu/AdditionalContent/DeckMakeAdditionalContent";
	internal static readonly string FILE_NAME = "DeckMakeRecordStyle";

	/// <summary>
	/// Channels are written as 0–255 values divided by 255 to fit Color's 0–1 range.
	/// </summary>
	private Color NormalPanelColor			= new Color(31f / 255f, 120f / 255f, 159f / 255f, 1f);
	private Color SelectingPanelColor		= new Color(79f / 255f, 236f / 255f, 255f / 255f, 1f);
	private Color NormalDeckNameBgColor		= new Color(255f / 255f, 255f / 255f, 255f / 255f, 1f);
	private Color SelectingDeckNameBgColor	= new Color(72f / 255f, 161f / 255f, 205f / 255f, 1f);

	/// <summary>
	/// Stays null until RunInit, and DeckId, DeckName and SetDeckName all dereference it, so they
	/// need RunInit to have run first.
	/// </summary>
	private DeckData deckData = null;

	private int costNow = 0;
	private int costMax = 0;
	
	/// <summary>
	/// デッキID
	/// </summary>
	internal int DeckId { 
		get {
			return this.deckData.deck_id;
		}
	}

	/// <summary>
	/// デッキ名
	/// </summary>
	internal string DeckName { 
		get {
			return this.deckData.name;
		}
	}

	internal GameObject ClickEventTarget { get; set; }

	/// <summary>
	/// 作成
	/// </summary>
	internal static IEnumerator Create(DeckMakeAdditionalContent additionalContent, GameObject parent, Action<DeckMakeRecordStyle> onFinished)
	{
		DeckMakeRecordStyle style = null;
		style = Utility.Instantiate<DeckMakeRecordStyle>(parent, additionalContent.prefabRecordStyle);
		style.additionalContent = additionalContent;
		// Matches the parent's layer across the whole new hierarchy so that it is drawn with the
		// parent.
		if (parent != null) Utility.SetLayerRecursively(style.gameObject, parent.layer);

		if (onFinished != null) onFinished(style);
		yield break;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	internal IEnumerator RunInit(DeckData deckData, GameObject eventTarget)
	{
		this.deckData = deckData;
		ClickEventTarget = eventTarget;
		
		// デッキ名
		SetDeckName(deckData.name);

		// デッキの戦力
		labelDeckStrength.text = MenuUtility.GetText("C_MENU_DECKMAKE_NAME_DECK_STRENGTH");
		labelDeckStrengthValue.text = "" + deckData.strength;

		// デッキのコスト
		costMax = BattleParameterCharacter.Create().ability_cost_plus;
		// Reset before summing the cost of every ability id in every slot, at each id's owned
		// level.
		costNow = 0;
		foreach (var slot in deckData.editSlots)
		{
			foreach (var ownId in slot.user_ability_ids)
			{
				var ownAbilityData = (MenuUtility.GetOwnItemDataFromOwnItemId(ownId, ItemCategory.Ability) as OwnedAbilityData);
				costNow += BattleParameterAbility.Create(ownAbilityData.itemData.abilityData, ownAbilityData.level).cost;
			}
		}

		labelDeckCost.text = MenuUtility.GetText("C_MENU_TITLEAMOUNT_COST");
		string strCol = string.Empty;
		// Red only when the cost is strictly over the limit. For example 12/12 stays plain and
		// 13/12 gets the red prefix.
		if (IsCostOver()) strCol = MenuUtility.TextColorRed;
		labelDeckCostValue.text = strCol + costNow + "/" + costMax;

		// 鎖初期化
		var chainNum = DeckData.GetSlotCapacity();
		// Loops over the slot capacity, so editSlots must hold at least that many slots.
		for (var i = 0; i < chainNum; ++i) 
		{
			// アビリティアイコンが1つ入る配列を作る
			var arrAbility = new DeckMakeAbilityIcon[1] {
				null
			};

			// アビリティIDが設定されているならボタンになるようにする
			var ids = deckData.editSlots[i].user_ability_ids;
			// Only the first id in a slot becomes an icon. An empty slot or an id of 0 or less
			// leaves the entry null.
			if (ids.Count > 0) 
			{
					var ownId = ids[0];
					if (ownId > 0) {
						var ownAbilityData = (MenuUtility.GetOwnItemDataFromOwnItemId(ownId, ItemCategory.Ability) as OwnedAbilityData);
						// The icon is parented under the hidden group, and the callback stores it
						// in the array that is then given to that slot's chain.
						DeckMakeAbilityIcon.Create(additionalContent, ownAbilityData, this.groupAbilityIconHidden, (_abilityIcons)=> {
							arrAbility[0] = _abilityIcons;
						});
					}
			}

			// 鎖
			chainChainArray[i].Init(arrAbility, i);
		}

		SetSelecting(false);

		yield break;
	}

	/// <summary>
	/// 選択されているかを設定
	/// </summary>
	internal void SetSelecting(bool select)
	{
		this.spriteSelectFrame.enabled	= select;
		if (select)
		{
			// Pop effect: the frame fades in to full alpha while its root shrinks from 1.1 to 1
			// over 0.2 seconds.
			TweenAlpha.Begin(this.spriteSelectFrame.gameObject, 0.2f, 1f);
			this.objectSelectFrameRoot.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
			iTween.ScaleTo(this.objectSelectFrameRoot, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.2f, "easeType", iTween.EaseType.easeOutExpo));
			this.spritePanel.color			= SelectingPanelColor;
			this.spriteDeckNameBg.color		= SelectingDeckNameBgColor;
		} else
		{
			this.spriteSelectFrame.alpha	= 0f;
			this.spritePanel.color			= NormalPanelColor;
			this.spriteDeckNameBg.color		= NormalDeckNameBgColor;
		}
	}

	/// <summary>
	/// デッキ名を設定
	/// </summary>
	internal void SetDeckName(string strName)
	{
		labelDeckName.text = strName;
		// Writes the name into the deck data as well as the label, so a rename is kept on the
		// DeckData object.
		deckData.name = strName;
	}

	/// <summary>
	/// コストオーバーか
	/// </summary>
	/// <returns></returns>
	internal bool IsCostOver()
	{
		return (costNow > costMax);
	}

	/// <summary>
	/// 空か判定.
	/// </summary>
	/// <returns></returns>
	internal bool IsEmpty()
	{
		// A record with no deck data, or where every slot has an empty id list, counts as empty.
		bool flag = true;
		if (deckData != null) 
		{
			foreach (var slot in deckData.editSlots)
			{
				if (slot.user_ability_ids.Count > 0)
					flag = false;
			}
		}
		return flag;
	}

	/// <summary>
	/// クリック 
	/// </summary>
	internal IEnumerator OnClick()
	{
		// Sends the message with this record as its argument; nothing happens when no target is
		// set.
		if (this.ClickEventTarget != null) this.ClickEventTarget.SendMessage("OnClickDeckSelectItem", this);
		yield break;
	}

	/// <summary>
	/// クリック 
	/// </summary>
	internal IEnumerator OnClickDeckNameChangeButton()
	{
		if (this.ClickEventTarget != null) this.ClickEventTarget.SendMessage("OnClickDeckNameChangeButton", this);
		yield break;
	}
}
