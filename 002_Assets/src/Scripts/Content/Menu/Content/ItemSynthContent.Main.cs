using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// アイテム合成画面（生成・強化）
/// </summary>
internal sealed class ItemSynthContent : MenuContentBase
{
	/// <summary>
	/// サブシーン種類
	/// </summary>
	internal enum SubScene
	{
		Generate,
		Reinforce,
		Result,
		Max
	}

	/// <summary>
	/// 合成の種類
	/// </summary>
	internal enum SynthMode
	{
		Generate,
		Reinforce
	}

	/// <summary>
	/// 対象アイテムの分類
	/// </summary>
	internal enum SynthCategory
	{
		Equip,
		Ability,
		SynthItem
	}

	/// <summary>
	/// 右メニューの出し方
	/// </summary>
	internal enum DispRightMenu
	{
		All,
		Hide,
		GotoHide
	}

	[global::System.Reflection.ObfuscationAttribute(Exclude = true)]
	internal static readonly string PREFAB_NAME = "Menu/Content/ItemSynthContent/ItemSynthContent";

	[SerializeField]
	internal ItemSynthContentSubGenerate subGenerate;
	[SerializeField]
	internal ItemSynthContentSubReinforce subReinforce;
	[SerializeField]
	private ItemSynthContentSubResult subResult;
	[SerializeField]
	internal ItemSynthContentDialogRateUpSelect dialogRateupSelect;
	[SerializeField]
	private ItemSynthContentDialogUseRateUpItemConfirm dialogUseRateUpItemConfirm;

	internal SubScene subScene = SubScene.Max;
	private SynthMode synthMode = SynthMode.Reinforce;
	private SynthCategory synthCategory = SynthCategory.Equip;
	private ItemSynthContentDelivery contentDelivery;
	private Stack<SubScene> subSceneStack = new Stack<SubScene>();

	/// <summary>
	/// 強化画面を開いたときのベースアイテム（無ければ InvalidId）
	/// </summary>
	internal int ReinforceOpenBaseOwnedItemId { get; set; }

	/// <summary>
	/// 回復に使うアイテム
	/// </summary>
	internal int UseRecoveryItemId
	{
		get { return GameConstantDatabase.Get("ITEM_SYNTH_RECOVERY_ITEM_ID").IntValue; }
	}

	internal bool IsModeGenerate { get { return synthMode == SynthMode.Generate; } }
	internal bool IsModeReinforce { get { return synthMode == SynthMode.Reinforce; } }
	internal bool IsCategoryEquip { get { return synthCategory == SynthCategory.Equip; } }
	internal bool IsCategoryAbility { get { return synthCategory == SynthCategory.Ability; } }
	internal bool IsCategorySynthItem { get { return synthCategory == SynthCategory.SynthItem; } }

	/// <summary>
	/// 分類の表示名
	/// </summary>
	internal string categoryName
	{
		get
		{
			switch (synthCategory)
			{
			case SynthCategory.Equip:
				return MenuUtility.GetText("C_MENU_ITEMSYNTH_CATEGORY_EQUIP");
			case SynthCategory.Ability:
				return MenuUtility.GetText("C_MENU_ITEMSYNTH_CATEGORY_ABILITY");
			}
			return MenuUtility.GetText("C_MENU_ITEMSYNTH_CATEGORY_SYNTH_ITEM");
		}
	}

	private RightMenu.ButtonData[] buttonData = new RightMenu.ButtonData[]
	{
		new RightMenu.ButtonData("SynthGenerate", 0, 0.1f, 0.2f, -RightMenu.CellH * 0.0f),
		new RightMenu.ButtonData("SynthReinforce", 0, 0.2f, 0.1f, -RightMenu.CellH * 1.0f),
	};

	public override void OnInitialize(object delivery)
	{
		_Log.W("ItemSynthContent.OnInitialize() S");
		base.OnInitialize(delivery);
		MenuBgCreate();
		RightMenuCreate(buttonData);
		TitleAmountCreate();
		contentDelivery = delivery as ItemSynthContentDelivery;
		if (contentDelivery == null)
		{
			contentDelivery = new ItemSynthContentDelivery();
		}
		synthMode = contentDelivery.ReqMode;
		synthCategory = contentDelivery.ReqCategory;
		ReinforceOpenBaseOwnedItemId = contentDelivery.ReinforceBaseOwnedItemId;
		// 強化できる持ち物の一覧 (強化画面が IsReinforce で引く)
		RenewReinforceList();
		_Log.W("ItemSynthContent.OnInitialize() E");
	}

	public override IEnumerator Open(ContentCompletedCallback onCompleted)
	{
		_Log.W("ItemSynthContent.Open() S");
		yield return StartCoroutine(base.Open(null));
		ContentManager.CallCompleted(onCompleted);
		yield return StartCoroutine(RunChangeSubScene(contentDelivery.ReqSubScene));
		_Log.W("ItemSynthContent.Open() E");
	}

	public override IEnumerator ReqClose(ContentFinishedCallback onFinished)
	{
		yield return StartCoroutine(base.ReqClose(null));
		ContentManager.CallFinished(onFinished, true);
	}

	/// <summary>
	/// 対象分類を変える
	/// </summary>
	internal void ChangeCategory(SynthCategory category)
	{
		synthCategory = category;
	}

	internal bool GetTutorialFlag(TutorialType type)
	{
		return GameManager.GetTutorialState(type) != 1;
	}

	internal IEnumerator RunSetTutorialFlag(TutorialType type, bool blFlag)
	{
		yield return StartCoroutine(GameManager.SaveTutorialStateProcess(type, blFlag ? -1 : 1));
	}

	/// <summary>
	/// 生成の確認
	/// </summary>
	internal IEnumerator RunConfirm(Action<bool> onResult)
	{
		int rateUpItemId = dialogRateupSelect.GetRateUpItemId();
		if (IsModeGenerate && rateUpItemId > 0)
		{
			// 確率アップアイテムを使う生成の確認 (アイテムと上がった成功率)
			dialogUseRateUpItemConfirm.gameObject.SetActive(true);
			dialogUseRateUpItemConfirm.Init(rateUpItemId);
			yield return StartCoroutine(RunDialog(dialogUseRateUpItemConfirm, dialogUseRateUpItemConfirm.IsSelectEnd));
			if (onResult != null)
			{
				onResult(dialogUseRateUpItemConfirm.GetResult == ItemSynthContentDialogUseRateUpItemConfirm.Result.Synth);
			}
			yield break;
		}
		MenuSimpleDialog dialog = MenuSimpleDialog.Create(MenuSimpleDialog.Type.YesNo, MenuUtility.GetText("C_MENU_ITEMSYNTH_GENERATE_CONFIRM"));
		yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
		bool isOk = dialog.result == MenuSimpleDialog.Result.Button1;
		MenuUtility.Destroy(dialog.gameObject);
		if (onResult != null)
		{
			onResult(isOk);
		}
	}

	/// <summary>
	/// [ボタン] 生成詳細の確率アップ: 持っている確率アップアイテムから選ぶダイアログ; 合成を選べばそのアイテムで生成へ
	/// </summary>
	private IEnumerator OnClickButtonRateUp()
	{
		SetControl(false);
		dialogRateupSelect.gameObject.SetActive(true);
		dialogRateupSelect.Init();
		yield return StartCoroutine(RunDialog(dialogRateupSelect, dialogRateupSelect.IsSelectEnd));
		RetControl();
		if (dialogRateupSelect.GetResult == ItemSynthContentDialogRateUpSelect.Result.Synth)
		{
			subGenerate.SendMessage("OnClickButtonSynth");
		}
	}

	/// <summary>
	/// ダイアログを出し、選ばれるまで待って閉じる
	/// </summary>
	private IEnumerator RunDialog(IMenuDisp dialog, Func<bool> isSelectEnd)
	{
		dialog.ReqDispIn();
		while (!dialog.IsDispInEnd())
		{
			yield return 0;
		}
		SetControl(true);
		while (!isSelectEnd())
		{
			yield return 0;
		}
		RetControl();
		dialog.ReqDispOut();
		while (!dialog.IsDispOutEnd())
		{
			yield return 0;
		}
	}

	/// <summary>
	/// 生成物のアイコンをレシピのスプライトに出す
	/// </summary>
	internal void SetRecipeIcon(UISprite sprite, ItemData itemData)
	{
		if (sprite == null)
		{
			return;
		}
		sprite.atlas = atlas;
		sprite.spriteName = itemData == null ? null : "IconItem" + itemData.id;
	}

	internal MenuContentSubBase GetNowSubScene()
	{
		switch (subScene)
		{
		case SubScene.Generate:
			return subGenerate;
		case SubScene.Reinforce:
			return subReinforce;
		case SubScene.Result:
			return subResult;
		}
		return null;
	}

	private void RenewActive()
	{
		if (subGenerate != null) subGenerate.gameObject.SetActive(subScene == SubScene.Generate);
		if (subReinforce != null) subReinforce.gameObject.SetActive(subScene == SubScene.Reinforce);
		if (subResult != null) subResult.gameObject.SetActive(subScene == SubScene.Result);
	}

	/// <summary>
	/// 一つ前のサブシーンへ戻る（無ければ呼んだ画面へ戻る）
	/// </summary>
	internal IEnumerator RunPopSubScene()
	{
		SubScene prev = subSceneStack.Count > 0 ? subSceneStack.Pop() : SubScene.Max;
		yield return StartCoroutine(RunChangeSubScene(prev, false));
	}

	internal IEnumerator RunChangeSubScene(SubScene nextSubScene)
	{
		yield return StartCoroutine(RunChangeSubScene(nextSubScene, true));
	}

	private IEnumerator RunChangeSubScene(SubScene nextSubScene, bool push)
	{
		_Log.W("ItemSynthContent.RunChangeSubScene() S " + subScene + "->" + nextSubScene);
		SetControl(false);
		if (nextSubScene == SubScene.Generate)
		{
			synthMode = SynthMode.Generate;
		}
		else if (nextSubScene == SubScene.Reinforce)
		{
			synthMode = SynthMode.Reinforce;
		}
		if (SubScene.Max == nextSubScene)
		{
			RightMenuReqDisp(false);
		}
		TitleAmountReqDisp(false);
		MenuContentSubBase sub = GetNowSubScene();
		if (null != sub)
		{
			sub.ReqDispOut();
			while (!sub.IsDispOutEnd())
			{
				yield return 0;
			}
			yield return StartCoroutine(sub.RunEnd());
		}
		if (push && subScene != SubScene.Max && nextSubScene != SubScene.Max)
		{
			subSceneStack.Push(subScene);
		}
		subScene = nextSubScene;
		RenewActive();
		bool dispRightMenu = contentDelivery.ReqDispRightMenu == DispRightMenu.All;
		if (SubScene.Max != subScene)
		{
			if (dispRightMenu)
			{
				RightMenuReqDisp(true);
			}
			TitleAmountChange(subScene == SubScene.Generate ? MenuTitleAmount.Type.SynthGenerate : MenuTitleAmount.Type.SynthReinforce);
			TitleAmountReqDisp(true);
		}
		sub = GetNowSubScene();
		if (null != sub)
		{
			yield return StartCoroutine(sub.RunInit());
			sub.ReqDispIn();
			while (!sub.IsDispInEnd())
			{
				yield return 0;
			}
		}
		else
		{
			ReturnContent();
		}
		yield return 0;
		RetControl();
		_Log.W("ItemSynthContent.RunChangeSubScene() E");
	}

	private void ReturnContent()
	{
		if (contentDelivery.PopContent != null)
		{
			ContentManager.ReqPopContent(null, contentDelivery.OnPopFinished);
		}
		else if (contentDelivery.ReturnContent != null)
		{
			ContentManager.ReqChangeContentFromClass(contentDelivery.ReturnContent, contentDelivery.ReturnDelivery);
		}
		else
		{
			ContentManager.ReqChangeContentFromClass(typeof(HomeContent));
		}
	}

	/// <summary>
	/// [SendMessage] 生成の演出が済んだ
	/// </summary>
	private IEnumerator OnFinishedSynthMessage()
	{
		yield return StartCoroutine(RunChangeSubScene(SubScene.Result));
	}

	/// <summary>
	/// [SendMessage] 強化が済んだ (結果は強化画面の結果ダイアログが出した): 強化画面を今の持ち物で作り直す
	/// </summary>
	private IEnumerator OnFinishedSynthReinforce(ItemSynthContentSubReinforce sub)
	{
		yield return StartCoroutine(RunChangeSubScene(SubScene.Reinforce, false));
	}

	/// <summary>
	/// [SendMessage] 結果画面の戻る
	/// </summary>
	private IEnumerator OnClickResultSuccessButtonBack(ItemSynthContentSubResult sub)
	{
		yield return StartCoroutine(RunPopSubScene());
	}

	/// <summary>
	/// [SendMessage] 失敗画面の使う: 失った素材をクリスタル (回復アイテムがあればそれ) で取り戻し, レシピ一覧へ
	/// </summary>
	private IEnumerator OnClickResultFailureButtonUse()
	{
		SetControl(false);
		RequestMethodType method = subResult.DialogFailure.recoveryType == ItemSynthContentDialogResultFailure.RecoveryType.UseItem ? RequestMethodType.Item : RequestMethodType.Crystal;
		MessageSynthesisRecoverMaterialItems msg = new MessageSynthesisRecoverMaterialItems(subGenerate.messageRecieve.synthesis_log_id, (int)method, null);
		MessageResultCodeUtility.AfterExpectAction afterAction = MessageResultCodeUtility.AfterExpectAction.Non;
		yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont, delegate(MessageResultCodeUtility.AfterExpectAction _afterAction) { afterAction = _afterAction; }));
		RetControl();
		if (afterAction == MessageResultCodeUtility.AfterExpectAction.Success)
		{
			yield return StartCoroutine(RunPopSubScene());
		}
	}

	/// <summary>
	/// [SendMessage] 失敗画面のクリスタル購入: ショップのクリスタル購入へ
	/// </summary>
	private void OnClickResultFailureButtonBuyCrystal()
	{
		ShopContentDelivery deliveryShop = new ShopContentDelivery(ShopContent.SubScene.ShopCrystal, PurchasePathType.SynthGenerateRecovery, false, RightMenu.BackType.Prev, ContentManager.NowContent, null);
		ContentManager.ReqPushContentFromClass(typeof(ShopContent), deliveryShop, null);
	}

	/// <summary>
	/// [SendMessage] 失敗画面のあきらめる: 素材は失ったまま, レシピ一覧へ
	/// </summary>
	private IEnumerator OnClickResultFailureButtonGiveUp()
	{
		yield return StartCoroutine(RunPopSubScene());
	}

	internal IEnumerator OnRightMenuButtonBack()
	{
		yield return StartCoroutine(RunChangeSubScene(SubScene.Max));
	}

	internal IEnumerator OnRightMenuButtonSynthGenerate()
	{
		yield return StartCoroutine(RunChangeSubScene(SubScene.Generate));
	}

	internal IEnumerator OnRightMenuButtonSynthReinforce()
	{
		yield return StartCoroutine(RunChangeSubScene(SubScene.Reinforce));
	}
}
