using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// ガチャ画面.
/// </summary>
internal sealed class GachaContent : MenuContentBase
{
	//---------------------------------------------------------------------
	// 定数
	//---------------------------------------------------------------------
	[Obfuscation(Exclude = true)]
	internal static readonly string PREFAB_NAME = "Menu/Content/GachaContent/GachaContent";

	/// <summary>クリスタルのアイテムID.</summary>
	internal static readonly int CRYSTAL_ITEM_ID = 1;

	/// <summary>フレンドポイントのアイテムID.</summary>
	internal static readonly int FRIENDPOINT_ITEM_ID = 2;

	/// <summary>表示する「引ける回数」の上限.</summary>
	internal static readonly int POSSIBLE_COUNT_MAX = 99;

	/// <summary>履歴の取得件数.</summary>
	private static readonly int HISTORY_LIMIT = 50;

	/// <summary>ガチャで消費したもの (履歴表示用).</summary>
	internal enum ConsumedItemType
	{
		First,
		FriendPoint,
		Crystal,
		GachaTicket,
		EventItem,
	}

	/// <summary>サブ画面.</summary>
	internal enum SubScene
	{
		FirstGacha,
		CrystalGacha,
		FriendGacha,
		EventGacha,
		GachaHistories,
		Max,
	}

	[SerializeField] private GachaContentSubFirstGacha subFirstGacha = null;
	[SerializeField] private GachaContentSubCrystalGacha subCrystalGacha = null;
	[SerializeField] private GachaContentSubFriendGacha subFriendGacha = null;
	[SerializeField] private GachaContentSubEventGacha subEventGacha = null;
	[SerializeField] private GachaContentSubGachaHistories subGachaHistories = null;

	[SerializeField] private GachaDialogGetItem dialogGetItem = null;
	[SerializeField] private GachaDialogGetItemMulti dialogGetItemMulti = null;
	[SerializeField] private GachaDialogGachaDetail dialogGachaDetail = null;
	[SerializeField] private GachaDialogError dialogError = null;

	/// <summary>アバターの下に敷くマスク.</summary>
	[SerializeField] internal GameObject groupMaskUnderAvatar = null;

	/// <summary>ダイアログの親.</summary>
	[SerializeField] internal GameObject groupDialogParent = null;

	internal GachaContentDelivery contentDelivery;

	/// <summary>ガチャごとのプレイ回数.</summary>
	internal List<GachaInfo> gachaInfos = null;

	/// <summary>開催中のガチャ.</summary>
	internal List<ActiveGacha> activeGachas = null;

	/// <summary>ガチャ履歴.</summary>
	internal List<GachaItemHistoryData> gachaItemHistories = null;

	/// <summary>選んだガチャ.</summary>
	internal int selectedGachaId = GlobalDefinition.INVALID_ID;

	private SubScene subScene = SubScene.Max;

	// 右メニューボタン
	private RightMenu.ButtonData[] buttonData = new RightMenu.ButtonData[]
	{
		new RightMenu.ButtonData("Crystal", 0, 0.1f, 0.4f, -(RightMenu.CellH * 0f)),
		new RightMenu.ButtonData("Friend", 0, 0.2f, 0.3f, -(RightMenu.CellH * 1f)),
		new RightMenu.ButtonData("Event", 0, 0.3f, 0.2f, -(RightMenu.CellH * 2f)),
		new RightMenu.ButtonData("History", 0, 0.4f, 0.1f, -(RightMenu.CellH * 3f)),
	};

	// サブ画面ごとのタイトル表示
	private MenuTitleAmount.Type[] menuTitleAmountTypeData = new MenuTitleAmount.Type[]
	{
		MenuTitleAmount.Type.GachaFirstGachaCrystal,
		MenuTitleAmount.Type.GachaCrystal,
		MenuTitleAmount.Type.GachaFriend,
		MenuTitleAmount.Type.GachaEvent,
		MenuTitleAmount.Type.GachaHistory,
	};

	internal bool IsSubSceneFriend { get { return subScene == SubScene.FriendGacha; } }

	internal bool IsSubSceneEvent { get { return subScene == SubScene.EventGacha; } }

	//---------------------------------------------------------------------
	// コンテント共通処理
	//---------------------------------------------------------------------
	public override void OnInitialize(object delivery)
	{
		base.OnInitialize(delivery);

		MenuBgCreate();

		this.contentDelivery = delivery as GachaContentDelivery;
		if (this.contentDelivery == null)
		{
			this.contentDelivery = GachaContentDelivery.CreateDefault();
		}

		// 初回ガチャは右メニューなし
		if (!IsFirstGachaMode())
		{
			RightMenuCreate(buttonData);
		}

		TitleAmountCreate();

		RenewActive();
	}

	public override IEnumerator Open(ContentCompletedCallback onCompleted)
	{
		yield return StartCoroutine(base.Open(null));

		ContentManager.CallCompleted(onCompleted);

		yield return StartCoroutine(RunGetGachaInfo());

		SubScene first = SubScene.CrystalGacha;
		if (contentDelivery.mode == GachaContentDelivery.Mode.FirstGacha)
		{
			first = SubScene.FirstGacha;
		}
		else if (contentDelivery.mode == GachaContentDelivery.Mode.EventGacha)
		{
			first = SubScene.EventGacha;
		}
		yield return StartCoroutine(RunChangeSubScene(first));
	}

	public override IEnumerator ReqClose(ContentFinishedCallback onFinished)
	{
		yield return StartCoroutine(base.ReqClose(null));

		ContentManager.CallFinished(onFinished, true);
	}

	//---------------------------------------------------------------------
	// サブ画面
	//---------------------------------------------------------------------
	internal bool IsFirstGachaMode()
	{
		return contentDelivery != null && contentDelivery.mode == GachaContentDelivery.Mode.FirstGacha;
	}

	internal MenuContentSubBase GetNowSubScene()
	{
		switch (subScene)
		{
		case SubScene.FirstGacha:		return subFirstGacha;
		case SubScene.CrystalGacha:		return subCrystalGacha;
		case SubScene.FriendGacha:		return subFriendGacha;
		case SubScene.EventGacha:		return subEventGacha;
		case SubScene.GachaHistories:	return subGachaHistories;
		}
		return null;
	}

	private void RenewActive()
	{
		subFirstGacha.gameObject.SetActive(subScene == SubScene.FirstGacha);
		subCrystalGacha.gameObject.SetActive(subScene == SubScene.CrystalGacha);
		subFriendGacha.gameObject.SetActive(subScene == SubScene.FriendGacha);
		subEventGacha.gameObject.SetActive(subScene == SubScene.EventGacha);
		subGachaHistories.gameObject.SetActive(subScene == SubScene.GachaHistories);
	}

	private void ChangeRightMenuEffect(SubScene sub)
	{
		if (IsFirstGachaMode())
		{
			return;
		}
		switch (sub)
		{
		case SubScene.CrystalGacha:		RightMenuSetSelectEffect("Crystal", 0, true);	break;
		case SubScene.FriendGacha:		RightMenuSetSelectEffect("Friend", 0, true);	break;
		case SubScene.EventGacha:		RightMenuSetSelectEffect("Event", 0, true);		break;
		case SubScene.GachaHistories:	RightMenuSetSelectEffect("History", 0, true);	break;
		default:						RightMenuClearSelectEffect();					break;
		}
	}

	private IEnumerator RunChangeSubScene(SubScene nextSubScene)
	{
		SetControl(false);

		ChangeRightMenuEffect(nextSubScene);

		if (nextSubScene != SubScene.Max)
		{
			TitleAmountReqDisp(false);
		}

		MenuContentSubBase sub = GetNowSubScene();
		if (sub != null)
		{
			sub.ReqDispOut();
			while (!sub.IsDispOutEnd())
			{
				yield return 0;
			}
			yield return StartCoroutine(sub.RunEnd());
		}

		// 履歴は開くときにサーバから取り直す
		if (nextSubScene == SubScene.GachaHistories)
		{
			yield return StartCoroutine(RunGetGachaItemHistories());
		}

		subScene = nextSubScene;
		RenewActive();

		if (subScene != SubScene.Max)
		{
			if (!IsFirstGachaMode())
			{
				RightMenuReqDisp(true);
			}
			TitleAmountChange(menuTitleAmountTypeData[(int)subScene]);
			TitleAmountReqDisp(true);

			sub = GetNowSubScene();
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

		RetControl();
	}

	/// <summary>
	/// ガチャ画面を抜ける.
	/// </summary>
	private void ReturnContent()
	{
		if (contentDelivery.popContent != null)
		{
			ContentManager.ReqPopContent(null, contentDelivery.onPopFinished);
		}
		else if (contentDelivery.returnContent != null)
		{
			ContentManager.ReqChangeContentFromClass(contentDelivery.returnContent, contentDelivery.returnDelivery, null);
		}
		else
		{
			ContentManager.ReqChangeContentFromClass(backContentId, null, null);
		}
	}

	/// <summary>
	/// ボックスの空きを確認する.
	/// </summary>
	internal IEnumerator RunCheckBoxLimit()
	{
		bool isEnd = false;
		yield return StartCoroutine(MenuDialogItemError.RunCheckBoxLimitChangeSubScene((MenuDialogItemError.Type _errorType) =>
		{
			isEnd = _errorType != MenuDialogItemError.Type.Max;
		}, gameObject));

		if (isEnd)
		{
			yield return StartCoroutine(RunChangeSubScene(SubScene.Max));
		}
	}

	internal IEnumerator DeckMakeAdditionalContentStartCallback()
	{
		yield return StartCoroutine(RunChangeContentDispOut());
	}

	internal IEnumerator DeckMakeAdditionalContentEndCallback()
	{
		RecordItemCountSetup();
		yield break;
	}

	/// <summary>所持数の表示を更新する.</summary>
	private void RecordItemCountSetup()
	{
		GachaContentSubBase sub = GetNowSubScene() as GachaContentSubBase;
		if (sub != null)
		{
			sub.RecordItemCountSetup();
		}
	}

	//---------------------------------------------------------------------
	// サーバ
	//---------------------------------------------------------------------
	private IEnumerator RunGetGachaInfo()
	{
		MessageGachaGetGachaInfo msg = new MessageGachaGetGachaInfo(null);
		yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Home));
		if (msg.GetRecieveData() != null)
		{
			gachaInfos = msg.GetRecieveData().gacha_infos;
			activeGachas = msg.GetRecieveData().active_gachas;
		}
		if (gachaInfos == null)
		{
			gachaInfos = new List<GachaInfo>();
		}
		if (activeGachas == null)
		{
			activeGachas = new List<ActiveGacha>();
		}
	}

	private IEnumerator RunGetGachaItemHistories()
	{
		gachaItemHistories = null;
		MessageGachaGetGachaItemHistories msg = new MessageGachaGetGachaItemHistories(1, HISTORY_LIMIT, null);
		yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont));
		if (msg.GetRecieveData() != null)
		{
			gachaItemHistories = msg.GetRecieveData().gacha_histories;
		}
	}

	/// <summary>
	/// ガチャを引く.
	/// </summary>
	private IEnumerator RunPlayGacha(GachaData gachaData, int consumeItemId, int price, bool priceChanged, bool isMulti)
	{
		SetControl(false);
		selectedGachaId = gachaData.id;

		// 所持数の確認
		int ownNum = GetOwnNum(consumeItemId);
		int playNum = isMulti ? gachaData.multi_play_num : 1;
		if (price > ownNum)
		{
			dialogError.InitConsumeItemError(gachaData.id, consumeItemId, price, ownNum, RunPlayGachaCancel, true);
			RetControl();
			yield break;
		}

		// 値段が変わった時は確認
		string confirmKey = priceChanged ? "C_MENU_GACHA_CONFIRM_PRICE_CHANGED" : "C_MENU_GACHA_CONFIRM";
		MenuSimpleDialog confirm = MenuSimpleDialog.Create(groupDialogParent, MenuSimpleDialog.Type.YesNo, MenuUtility.GetText(confirmKey, gachaData.name, price));
		yield return StartCoroutine(MenuSimpleDialog.RunDisp(confirm));
		bool isYes = confirm.result == MenuSimpleDialog.Result.Button1;
		MenuUtility.Destroy(confirm.gameObject);
		if (!isYes)
		{
			RetControl();
			yield break;
		}

		int currentNum = GetGachaPlayedCount(gachaData.id);
		MessageGachaPlayGacha msg = new MessageGachaPlayGacha(gachaData.id, consumeItemId, currentNum, playNum, isMulti, null);
		yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont));

		MessageGachaPlayGacha.MessageRecieveData recv = msg.GetRecieveData();
		if (msg.IsDisplayTermError)
		{
			dialogError.InitDisplayTermError(gachaData.id, RunPlayGachaCancel);
			RetControl();
			yield break;
		}
		if (recv == null || recv.gacha_item_set_ids == null || recv.gacha_item_set_ids.Count == 0)
		{
			RetControl();
			yield break;
		}

		UpdateGachaInfos(recv.friend_counts);
		UpdateGachaInfos(recv.crystal_counts);
		if (recv.friend_counts == null && recv.crystal_counts == null)
		{
			AddGachaPlayedCount(gachaData.id, playNum);
		}
		TitleAmountRenew();

		if (recv.gacha_item_set_ids.Count > 1)
		{
			dialogGetItemMulti.Init(recv.gacha_item_set_ids, recv.class_point);
		}
		else
		{
			dialogGetItem.gameObject.SetActive(true);
			dialogGetItem.Init(gachaData.id, msg);
		}
		RetControl();
	}

	private int GetOwnNum(int consumeItemId)
	{
		if (consumeItemId == FRIENDPOINT_ITEM_ID)
		{
			return GameManager.UserData.ReferenceValue.friend_point;
		}
		if (consumeItemId == CRYSTAL_ITEM_ID)
		{
			return GameManager.UserData.ReferenceValue.TotalCrystal;
		}
		return GameManager.GetItemCount(consumeItemId);
	}

	private void UpdateGachaInfos(List<GachaInfo> counts)
	{
		if (counts == null)
		{
			return;
		}
		foreach (GachaInfo info in counts)
		{
			GachaInfo now = FindGachaInfo(info.gacha_id);
			if (now == null)
			{
				gachaInfos.Add(info);
			}
			else
			{
				now.count = info.count;
			}
		}
	}

	private void AddGachaPlayedCount(int gachaId, int playNum)
	{
		GachaInfo now = FindGachaInfo(gachaId);
		if (now == null)
		{
			now = new GachaInfo();
			now.gacha_id = gachaId;
			gachaInfos.Add(now);
		}
		now.count += playNum;
	}

	private GachaInfo FindGachaInfo(int gachaId)
	{
		if (gachaInfos == null)
		{
			gachaInfos = new List<GachaInfo>();
		}
		foreach (GachaInfo info in gachaInfos)
		{
			if (info.gacha_id == gachaId)
			{
				return info;
			}
		}
		return null;
	}

	//---------------------------------------------------------------------
	// 値段・回数
	//---------------------------------------------------------------------
	/// <summary>
	/// ガチャを引いた回数.
	/// </summary>
	internal int GetGachaPlayedCount(int gachaId)
	{
		GachaInfo info = FindGachaInfo(gachaId);
		return info != null ? info.count : 0;
	}

	/// <summary>
	/// playCount 回目の値段 (isMulti の時はまとめて引く値段).
	/// </summary>
	internal int GetPrice(int gachaId, int playCount, bool isMulti = false)
	{
		GachaPriceData priceData = GetPriceData(gachaId, playCount);
		if (priceData == null)
		{
			return 0;
		}
		if (isMulti)
		{
			GachaData gachaData = Database<GachaDatabase, GachaData>.Get(gachaId);
			int num = gachaData != null ? gachaData.multi_play_num : 0;
			return GetPriceData(gachaId, GachaPriceDatabase.GetMaxTime(gachaId)).price * num;
		}
		return priceData.price;
	}

	/// <summary>
	/// playCount 回目が割引か (終端の値段より安いか).
	/// </summary>
	internal bool GetDiscountFlag(int gachaId, int playCount, bool isMulti)
	{
		GachaPriceData priceData = GetPriceData(gachaId, playCount);
		GachaPriceData terminate = GetPriceData(gachaId, GachaPriceDatabase.GetMaxTime(gachaId));
		if (isMulti || priceData == null || terminate == null)
		{
			return false;
		}
		return priceData.price < terminate.price;
	}

	/// <summary>
	/// playCount 回目から、今の所持数で引ける回数.
	/// </summary>
	internal int GetPossibleCount(int gachaId, int playCount)
	{
		GachaData gachaData = Database<GachaDatabase, GachaData>.Get(gachaId);
		if (gachaData == null)
		{
			return 0;
		}
		int ownNum;
		if (gachaData.price_category == GachaPriceCategory.FriendPoint)
		{
			ownNum = GetOwnNum(FRIENDPOINT_ITEM_ID);
		}
		else if (gachaData.price_category == GachaPriceCategory.Crystal)
		{
			ownNum = GetOwnNum(CRYSTAL_ITEM_ID);
		}
		else
		{
			// チケット・イベントアイテム
			int num = gachaData.ticket_1_num > 0 ? gachaData.ticket_1_num : 1;
			return gachaData.ticket_1_id > 0 ? GameManager.GetItemCount(gachaData.ticket_1_id) / num : 0;
		}

		int count = 0;
		int maxTime = GachaPriceDatabase.GetMaxTime(gachaId);
		while (count < POSSIBLE_COUNT_MAX)
		{
			GachaPriceData priceData = GetPriceData(gachaId, playCount + count);
			if (priceData == null)
			{
				break;
			}
			if (priceData.price <= 0)
			{
				// 無料は引けるだけ
				if (playCount + count >= maxTime)
				{
					return POSSIBLE_COUNT_MAX;
				}
				count++;
				continue;
			}
			if (ownNum < priceData.price)
			{
				break;
			}
			ownNum -= priceData.price;
			count++;
		}
		return count;
	}

	/// <summary>
	/// playCount 回目の値段情報 (定義が無い回は、それ以下で一番近い回. 終端を越えたら終端).
	/// </summary>
	private static GachaPriceData GetPriceData(int gachaId, int playCount)
	{
		GachaPriceData[] prices = GachaPriceDatabase.GetArrayFromGachaId(gachaId);
		if (prices == null || prices.Length == 0)
		{
			return null;
		}
		GachaPriceData result = prices[0];
		foreach (GachaPriceData data in prices)
		{
			if (data.time <= playCount)
			{
				result = data;
			}
		}
		return result;
	}

	//---------------------------------------------------------------------
	// アイテムセット
	//---------------------------------------------------------------------
	internal static RarityCategory GetRarityCategory(int itemSetId)
	{
		return GachaItemSetDatabase.GetRarityCategory(itemSetId);
	}

	/// <summary>
	/// アイテムセット名 (単品で 2 個以上なら個数付き).
	/// </summary>
	internal static string GetItemSetNameWithCount(int itemSetId)
	{
		GachaItemSetData data = Database<GachaItemSetDatabase, GachaItemSetData>.Get(itemSetId);
		if (data == null)
		{
			return string.Empty;
		}
		if (data.IsSingle() && data.itemData[0] != null)
		{
			string name = string.IsNullOrEmpty(data.item_set_name) ? data.itemData[0].name : data.item_set_name;
			if (data.itemCount[0] > 1)
			{
				return MenuUtility.GetText("C_MENU_GACHA_ITEM_NAME_WITH_COUNT", name, data.itemCount[0]);
			}
			return name;
		}
		return data.item_set_name;
	}

	internal static string GetItemSetDescription(int itemSetId)
	{
		GachaItemSetData data = Database<GachaItemSetDatabase, GachaItemSetData>.Get(itemSetId);
		if (data == null)
		{
			return string.Empty;
		}
		return data.item_set_description;
	}

	internal static bool GetItemSetCount(int itemSetId, out int count)
	{
		return GetItemSetCount(Database<GachaItemSetDatabase, GachaItemSetData>.Get(itemSetId), out count);
	}

	/// <summary>
	/// 単品のアイテムセットなら、そのアイテムの所持数.
	/// </summary>
	internal static bool GetItemSetCount(GachaItemSetData data, out int count)
	{
		count = 0;
		if (data == null || !data.IsSingle() || data.itemData[0] == null)
		{
			return false;
		}
		count = GameManager.GetItemCount(data.itemData[0].id);
		return true;
	}

	//---------------------------------------------------------------------
	// ボタン
	//---------------------------------------------------------------------
	internal void OnClickPlayGachaButton(GachaData gachaData, int consumeItemId, int price, bool priceChanged)
	{
		StartCoroutine(RunPlayGacha(gachaData, consumeItemId, price, priceChanged, false));
	}

	internal void OnClickPlayMultiGachaButton(GachaData gachaData, int consumeItemId, int price, bool priceChanged)
	{
		StartCoroutine(RunPlayGacha(gachaData, consumeItemId, price, priceChanged, true));
	}

	internal void OnClickPlayEventGachaButton(GachaData gachaData, int consumeItemId, int price, bool priceChanged)
	{
		StartCoroutine(RunPlayGacha(gachaData, consumeItemId, price, priceChanged, false));
	}

	/// <summary>
	/// 初回ガチャ (無料).
	/// </summary>
	internal void OnClickPlayFirstGachaButton(GachaData gachaData)
	{
		StartCoroutine(RunPlayGacha(gachaData, GlobalDefinition.INVALID_ID, 0, false, false));
	}

	internal IEnumerator OnClickDetailButton(GachaData gachaData)
	{
		selectedGachaId = gachaData.id;
		dialogGachaDetail.gameObject.SetActive(true);
		yield return StartCoroutine(dialogGachaDetail.RunDisp(gachaData.id));
	}

	/// <summary>
	/// クリスタルが足りない: ショップのクリスタル購入へ.
	/// </summary>
	internal void OnClickGoShop(bool isPlayGacha)
	{
		ShopContentDelivery deliveryShop = new ShopContentDelivery(ShopContent.SubScene.ShopCrystal, PurchasePathType.GachaShortageCrystal, false, RightMenu.BackType.Prev, ContentManager.NowContent, delegate(bool success)
		{
			RecordItemCountSetup();
		});
		ContentManager.ReqPushContentFromClass(typeof(ShopContent), deliveryShop, null);
	}

	/// <summary>
	/// 結果ダイアログを閉じた: 引いたガチャを選んだまま一覧を作り直す (引ける回数、値段).
	/// </summary>
	internal IEnumerator RunPlayGachaCancel()
	{
		yield return StartCoroutine(RunChangeSubScene(subScene));
	}

	/// <summary>
	/// もう一度引く.
	/// </summary>
	internal IEnumerator PlayGachaRestart(int gachaId, int consumeItemId, int price, bool priceChanged)
	{
		GachaData gachaData = Database<GachaDatabase, GachaData>.Get(gachaId);
		yield return StartCoroutine(RunPlayGacha(gachaData, consumeItemId, price, priceChanged, false));
	}

	/// <summary>
	/// 初回ガチャの結果を確認した: 戻り先へ (戻り先がなければ、キャラクター作成後のゲーム開始: ログインし直し、チュートリアルの続きかホームへ).
	/// </summary>
	internal IEnumerator RunFirstGachaFinish()
	{
		SetControl(false);
		if (contentDelivery.returnContent == null && contentDelivery.popContent == null)
		{
			GameManager.CallStartGameAfterMakeCharacter();
		}
		else
		{
			ReturnContent();
		}
		yield break;
	}

	//---------------------------------------------------------------------
	// 右メニュー
	//---------------------------------------------------------------------
	internal IEnumerator OnRightMenuButtonBack()
	{
		yield return StartCoroutine(RunChangeSubScene(SubScene.Max));
	}

	internal IEnumerator OnRightMenuButtonCrystal()
	{
		if (subScene != SubScene.CrystalGacha)
		{
			yield return StartCoroutine(RunChangeSubScene(SubScene.CrystalGacha));
		}
	}

	internal IEnumerator OnRightMenuButtonFriend()
	{
		if (subScene != SubScene.FriendGacha)
		{
			yield return StartCoroutine(RunChangeSubScene(SubScene.FriendGacha));
		}
	}

	internal IEnumerator OnRightMenuButtonEvent()
	{
		if (subScene != SubScene.EventGacha)
		{
			yield return StartCoroutine(RunChangeSubScene(SubScene.EventGacha));
		}
	}

	internal IEnumerator OnRightMenuButtonHistory()
	{
		if (subScene != SubScene.GachaHistories)
		{
			yield return StartCoroutine(RunChangeSubScene(SubScene.GachaHistories));
		}
	}
}
