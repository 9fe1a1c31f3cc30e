/*
 * Two dialogs for the item synthesis menu, each showing and hiding itself through its own
 * MenuTween. The bond result dialog is filled by Init, which also disables the back button and
 * stores the bond gain. The RunBondUp coroutine then plays the gain animation when that gain is
 * positive, runs the base plate sequence and re-enables the button. OnClickButtonOk hides the
 * dialog and notifies the stored event target. The swap dialog picks its texts in Init from the
 * current menu's category and the isUsed flag, and resets its result to None. Its button
 * coroutines set the result, which a caller polls through IsSelectEnd before reading GetResult.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;


/// <summary>
/// アイテム合成メニュー
/// </summary>
[Serializable]
internal sealed class ItemSynthContentDialogResultSuccessBond : BondPlateBase, IMenuDisp
{
	// ダイアログ開閉演出用Tween
	[SerializeField]
	private MenuTween tween = null;
	[SerializeField]
	private ItemIconSetter itemIcon;
	[SerializeField]
	private UILabel labelName;
	[SerializeField]
	private UILabel labelLv;
	[SerializeField]
	private UILabel labelMessage;
	[SerializeField]
	private NpcIconSetter npcIcon;
	// 成功（上昇）
	[SerializeField]
	private GameObject groupBondUpAnimation;
	[SerializeField]
	private MenuNumberSprite numberBondUp;
	[SerializeField]
	private UISprite spriteButtonBack;
	[SerializeField]
	private GameObject groupGetCp;
	/// <summary>
	/// Set by each Init call; OnClickButtonOk sends it the back message.
	/// </summary>
	private GameObject eventTarget;
	/// <summary>
	/// Created on the first Init only and reused by later calls.
	/// </summary>
	private CPGetPlate cpGetPlate;

	internal void Init(
		OwnedItemData ownedItemData,
		int bondBefore,
		int bondAfter,
		int classPoint,
		GameObject eventTarget
		)
	{
		_Log.W("ItemSynthContentDialogResultSuccessBond.Init() S bondBefore:" + bondBefore + " bondAfter:" + bondAfter);

		this.eventTarget = eventTarget;

		ItemData itemData = ownedItemData.itemData;
		AbilityData abilityData = itemData.abilityData;
		int reinforcement_group_id = abilityData.reinforcement_group_id;

		if (cpGetPlate == null)
			cpGetPlate = CPGetPlate.Create(groupGetCp);

		UIPanel panel = this.tween.gameObject.GetComponent<UIPanel>();
		// One depth above the dialog's own panel, so the CP plate draws in front of it.
		cpGetPlate.ReqGetCPPlate(classPoint, panel.depth + 1);

		// Hands the group id and both bond values to the base class overload before this dialog's
		// own fields are filled.
		Init(reinforcement_group_id, bondBefore, bondAfter);
		
		// Kept hidden until RunBondUp decides whether to play it.
		groupBondUpAnimation.SetActive(false);
		
		// For example, bondBefore 3 and bondAfter 5 store 2. A zero or negative value makes
		// RunBondUp skip the animation and sound.
		numberBondUp.Value = bondAfter - bondBefore;
		_Log.Y("BondUpValue:" + numberBondUp.Value);

		SummonedNpcData npcData = SummonedNpcDatabase.Get(reinforcement_group_id, 1);

		// Defaults from the ability data; the owned item's level replaces init_level just below.
		int itemOrgLevel = abilityData.init_level;
		int itemLimitLevel = abilityData.max_level;
		if (ownedItemData != null)
		{
			itemOrgLevel = MenuUtility.GetOwnedItemLevel(ownedItemData);
		}

		itemIcon.ReqSet(itemData);
		itemIcon.RenewDispFrame(true);
		npcIcon.ReqSet(npcData.npcData);

		labelMessage.text = MenuUtility.GetText("C_MENU_ITEMSYNTH_SUCCESS_BOND_MESSAGE", npcData.npcData.name);
		
		labelName.text = itemData.name;
		// Shows the owned level plus one between the yellow and white color codes, so owned level
		// 4 shows as 5 next to the max level.
		string textColor = MenuUtility.TextColorYellow + (itemOrgLevel + 1).ToString() + MenuUtility.TextColorWhite;
		labelLv.text   = MenuUtility.GetText("C_MENU_RECORD_ITEM_LV_AND_MAXLV", textColor, itemLimitLevel);

		// Disabled until RunBondUp finishes.
		MenuUtility.ButtonSpriteEnable(spriteButtonBack, false);
		
		_Log.W("ItemSynthContentDialogResultSuccessBond.Init() S");
	}

	internal IEnumerator RunBondUp()
	{
		// The early exit below treats a red channel of exactly 1.0 on the back button sprite as
		// the button already shown.
		_Log.W("ItemSynthContentDialogResultSuccessBond.RunBondUp() S");

		// すでにボタン表示している場合は戻る
		if (spriteButtonBack.color.r == 1.0f)
		{
			// controlのスキップは呼び出し元でおこなう
			yield break;
		}

		// 値が0以下だったら通らない
		if (numberBondUp.Value > 0)
		{
			// Runs only for a positive gain; each tweener is reset before Play so a reopened
			// dialog animates from the start.
			groupBondUpAnimation.SetActive(true);

			UITweener[] tweens = groupBondUpAnimation.GetComponents<UITweener>();
			foreach (UITweener tween in tweens)
			{
				tween.Reset();
				tween.Play();
			}

			// The sound starts 0.3 seconds into the animation, and the wait continues 3 more
			// seconds before the common sequence.
			yield return new WaitForSeconds(0.3f);

			SoundUtility.PlaySE("SYSTEM_KIZUNA_VALUE_UP");

			yield return new WaitForSeconds(3.0f);
		}

		// 共通処理
		base.Run();
		// Polled once per frame after base.Run until the base reports its sequence done.
		while (IsRunEnd() == false)
		{
			// 終了時表示点滅にかかる待ち時間
			yield return 0;
		}

		// Enabled only after both the animation and the base sequence end.
		MenuUtility.ButtonSpriteEnable(spriteButtonBack, true);

		_Log.W("ItemSynthContentDialogResultSuccessBond.RunBondUp() E");
	}

	// 表示開始
	public void ReqDispIn()
	{
		ReqDisp(true);
	}
	// 表示開始
	// float addDelay 表示演出開始までの追加ディレイ
	public void ReqDispIn(float addDelay)
	{
		ReqDisp(true, addDelay);
	}

	// 非表示開始
	public void ReqDispOut()
	{
		ReqDisp(false);
	}
	// 非表示開始
	// float addDelay 表示演出開始までの追加ディレイ
	public void ReqDispOut(float addDelay)
	{
		ReqDisp(false, addDelay);
	}

	// 表示開始
	// bool blIn		true:表示 false:非表示
	public void ReqDisp(bool blIn)
	{
		ReqDisp(blIn, 0.0f);
	}

	// 表示開始
	// bool blIn		true:表示 false:非表示
	// float addDelay 表示演出開始までの追加ディレイ
	public void ReqDisp(bool blIn, float addDelay)
	{
		// All show and hide overloads end here; addDelay is passed unchanged to the tween.
		this.tween.ReqDisp(blIn, addDelay);
	}

	// 表示完了待ち
	public bool IsDispInEnd()
	{
		return this.tween.IsDispInEnd();
	}
	// 非表示完了待ち
	public bool IsDispOutEnd()
	{
		return this.tween.IsDispOutEnd();
	}

	// OKボタン
	private void OnClickButtonOk()
	{
		// Hides first, then notifies the target with this dialog as the argument; with no target
		// only the hide happens.
		ReqDispOut();

		if (eventTarget != null)
		{
			eventTarget.SendMessage("OnClickButtonDetailDialogBack", this);
		}
	}
}

/// <summary>
/// アイテム合成メニュー
/// </summary>
[Serializable]
internal sealed class ItemSynthContentDialogSwapItem : MonoBehaviour, IMenuDisp
{
	/// <summary>
	/// None means no button pressed yet; IsSelectEnd is true for any other value.
	/// </summary>
	internal enum Result
	{
		None,
		Swap,
		Cancel,
		Max,
	}
	// ダイアログ開閉演出用Tween
	[SerializeField]
	private MenuTween tween = null;
	[SerializeField]
	private UILabel labelDescription;
	[SerializeField]
	private UILabel labelAskSwap;
	[SerializeField]
	private GameObject groupSwapO;
	[SerializeField]
	private GameObject groupSwapX;

	private Result result;
	internal Result GetResult { get { return this.result; } }

	internal void Init(bool isUsed)
	{
		ItemSynthContent content = MenuUtility.GetNowMenuContent() as ItemSynthContent;

		// Reset so a reused dialog waits for a new choice.
		result = Result.None;

		string text = string.Empty;
		// Equip is checked before Ability; the text key depends on the current menu content's
		// category.
		if (content.IsCategoryEquip)
			text = "C_MENU_ITEMREINFORCE_WARNING_MATERIAL_2_EQUIP";
		else if (content.IsCategoryAbility)
			text = "C_MENU_ITEMREINFORCE_WARNING_MATERIAL_2_ABILITY";
		labelDescription.text = MenuUtility.GetText(text);

		// The _3 keys are used when isUsed is false and the _4 keys when it is true.
		if (isUsed == false)
		{
			text = string.Empty;
			if (content.IsCategoryEquip)
				text = "C_MENU_ITEMREINFORCE_WARNING_MATERIAL_3_EQUIP";
			else if (content.IsCategoryAbility)
				text = "C_MENU_ITEMREINFORCE_WARNING_MATERIAL_3_ABILITY";
			labelAskSwap.text = MenuUtility.GetText(text);
		}
		else
		{
			text = string.Empty;
			if (content.IsCategoryEquip)
				text = "C_MENU_ITEMREINFORCE_WARNING_MATERIAL_4_EQUIP";
			else if (content.IsCategoryAbility)
				text = "C_MENU_ITEMREINFORCE_WARNING_MATERIAL_4_ABILITY";
			labelAskSwap.text = MenuUtility.GetText(text);
		}

		// Exactly one of the two groups is shown: O when isUsed is false, X when it is true.
		groupSwapO.SetActive(!isUsed);
		groupSwapX.SetActive(isUsed);
	}

	// 表示開始
	public void ReqDispIn()
	{
		ReqDisp(true);
	}
	// 表示開始
	// float addDelay 表示演出開始までの追加ディレイ
	public void ReqDispIn(float addDelay)
	{
		ReqDisp(true, addDelay);
	}

	// 非表示開始
	public void ReqDispOut()
	{
		ReqDisp(false);
	}
	// 非表示開始
	// float addDelay 表示演出開始までの追加ディレイ
	public void ReqDispOut(float addDelay)
	{
		ReqDisp(false, addDelay);
	}

	// 表示開始
	// bool blIn		true:表示 false:非表示
	public void ReqDisp(bool blIn)
	{
		ReqDisp(blIn, 0.0f);
	}

	// 表示開始
	// bool blIn		true:表示 false:非表示
	// float addDelay 表示演出開始までの追加ディレイ
	public void ReqDisp(bool blIn, float addDelay)
	{
		this.tween.ReqDisp(blIn, addDelay);
	}

	// 表示完了待ち
	public bool IsDispInEnd()
	{
		return this.tween.IsDispInEnd();
	}
	// 非表示完了待ち
	public bool IsDispOutEnd()
	{
		return this.tween.IsDispOutEnd();
	}

	internal bool IsSelectEnd()
	{
		return this.result != Result.None;
	}

	/// <summary>
	/// Both button handlers finish at once; they only set the result that the caller polls.
	/// </summary>
	internal IEnumerator OnClickButtonSwap()
	{
		result = Result.Swap;
		yield break;
	}

	internal IEnumerator OnClickButtonCancel()
	{
		result = Result.Cancel;
		yield break;
	}
}
