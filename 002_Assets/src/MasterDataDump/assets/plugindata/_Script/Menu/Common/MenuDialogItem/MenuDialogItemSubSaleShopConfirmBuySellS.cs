/*
 * Shows the confirmation step for buying a sale-shop item, filled from the state the owning
 * dialogItem holds. Renew reads the selected record, the chosen count, the owned count and the
 * unit price from dialogItem. It fills the title, icon, name, count and level, shows the owned
 * count before and after, and ends with the money mark and the total-price prompt. ReqDisp moves
 * the panel and redraws before handing the show or hide request to the base class.
 * OnClickButtonBuySell locks input, hides this panel, runs dialogItem.RunBuySell, and brings the
 * panel back only if that call reports an error.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 特売商店購入 確認ダイアログ（簡易版）.
/// </summary>
[System.Serializable]
internal sealed class MenuDialogItemSubSaleShopConfirmBuySellS : MenuDialogItemSubBase
{
#region define

	/// <summary>
	/// Prefab path that Create passes to MenuUtility.CreateFromPrefab.
	/// </summary>
	internal static readonly string PREFAB_NAME = "Menu/Common/MenuDialogItem/MenuDialogItemSubSaleShopConfirmBuySellS";
	
    /// <summary>アイテム名最大幅.</summary>
    private static readonly float NameMaxW = 350f;

#endregion

#region active member

	/// <summary>'購入' 又は '売却' ラベル.</summary>
	[SerializeField]
	private UILabel labelTitle;

	/// <summary>アイコン.</summary>
	[SerializeField]
	private ItemIconSetter itemIcon;

	/// <summary>アイテム名ラベル.</summary>
	[SerializeField]
	private UILabel labelName;

	/// <summary>購入個数ラベル(値).</summary>
	[SerializeField]
	private UILabel labelBuySellNumValue;
	
	/// <summary>レベルラベル(値).</summary>
	[SerializeField]
	private UILabel labelLv;
	
	/// <summary>所持数ラベル(値).</summary>
	[SerializeField]
	private UILabel labelAmountNumValue;

	/// <summary>Equip の場合、このグループを表示させます.</summary>
	[SerializeField]
	private GameObject groupEquip;

	/// <summary>Equip 以外の場合、このグループを表示させます.</summary>
	[SerializeField]
	private GameObject groupNotEquip;

	/// <summary>Equip以外で 3行表示 所持数の場合、このグループを表示させます（通常の所持数ラベルグループとは座標が違うため別で持つ）..</summary>
	[SerializeField]
	private GameObject groupNotEquipAmount;

	/// <summary>マネーマーク.</summary>
	[SerializeField]
	private UISprite spriteConfirmMoneyMark;

	/// <summary>購入確認のラベル.</summary>
	[SerializeField]
	private UILabel labelComfirm;

	/// <summary>実行ボタンのグループ.</summary>
	[SerializeField]
	private GameObject groupButton1;
	
	/// <summary>戻るボタンのグループ.</summary>
	[SerializeField]
	private GameObject groupButton2;
	
	/// <summary>もどるボタンの表示を 通常のものに.</summary>
	[SerializeField]
	private UISprite spriteButton2;

	#endregion active member

#region member

	
	
#endregion member

#region static

	/// <summary>
	/// Builds this dialog from PREFAB_NAME under parent and returns its component.
	/// </summary>
	internal static MenuDialogItemSubSaleShopConfirmBuySellS Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<MenuDialogItemSubSaleShopConfirmBuySellS>(parent, PREFAB_NAME);
	}

#endregion static

#region アクセサ

	
	
#endregion アクセサ

#region System MonoBehaviour

#endregion System MonoBehaviour

#region public method

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="dialogItem">ダイアログアイテム</param>
	internal override void Init(MenuDialogItem dialogItem)
	{
		_Log.W("MenuDialogItemSubSaleShopConfirmBuySellS.Init() S");
		
		// Renew reads everything from dialogItem, so the base Init that receives it must run
		// first.
		base.Init(dialogItem);
		
		Renew();
		
		_Log.W("MenuDialogItemSubSaleShopConfirmBuySellS.Init() E");
	}

	/// <summary>
	/// 再描画要求.
	/// </summary>
	internal override void Renew()
	{
		base.Renew();
		
		// 値を取得
		MenuRecordItemBase record = dialogItem.SelectRecord;
		int buySellNum = dialogItem.SubInputAmountBuySellNum;
		int amountNum = dialogItem.AmountNum;
		bool isBuy = dialogItem.IsBuy;
		// Abilities count as equip-like here, so they get the same layout as equipment at the
		// SetActive calls below.
		bool isEquipLike = record.IsEquippable || record.IsAbility;
		int shopItemQuantity = 1;
		
		// This only logs; the method carries on, and the title and price prompt still use the buy
		// text keys.
		if (isBuy == false) {
			Debug.LogError("MenuDialogItemSubSaleShopConfirmBuySellS is permitted to use only for buying");
		}
		
		// Units granted per purchase; the owned-after figure below multiplies the chosen count by
		// it.
		shopItemQuantity = record.shopItemData.quantity;
		
		// "XXXする"を表示
		string textKey = "C_MENU_DIALOG_ITEM_BUY_CONFIRM_TITLE";
		labelTitle.text = MenuUtility.TextColorLightYellow + MenuUtility.GetText(textKey);
		
		itemIcon.ReqSet(record, 3);
		
		SetLabelName(labelName, NameMaxW);
		
		labelBuySellNumValue.text = MenuUtility.GetText("C_MENU_COMMON_NUM", buySellNum);
		
		labelLv.text = record.StrLvPerMax;
		
		int nextAmount = 0;
		// Example: owning 5, buying 3 of a pack of 10 gives 5 + 3 × 10 = 35; the sell branch
		// subtracts the raw count with no pack size.
		if (isBuy) {
			nextAmount = amountNum + buySellNum * shopItemQuantity;
		} else {
			nextAmount = amountNum - buySellNum;
		}
		// Builds "owned" text, the old count, a white arrow and the new count, e.g. 5 → 35.
		labelAmountNumValue.text = MenuUtility.GetText("C_MENU_COMMON_OWNED_NUM") + GetStrAmountNum(amountNum) + MenuUtility.TextColorWhite + "→" + GetStrAmountNum(nextAmount);
		
		groupEquip.SetActive(isEquipLike);
		groupNotEquip.SetActive(!isEquipLike);
		
		// 購入、売却のマネーマーク
		MenuUtility.ChangeSpriteTexture(spriteConfirmMoneyMark, record.StrMoneyMarkName);
		
		// 購入、売却 ラベル
		textKey = "C_MENU_DIALOG_ITEM_PRICE_BUY?";
		// Total is count times unit price, e.g. 3 × 1,200 = 3600, shown with grouping as "3,600".
		int totalPrice = buySellNum * dialogItem.PriceValue;
		labelComfirm.text = MenuUtility.TextColorLightYellow + MenuUtility.GetText(textKey, totalPrice.ToString("#,0"));
	}

	/// <summary>
	/// <see cref="MenuDialogItemSubBase.ReqDisp(bool)"/>.
	/// </summary>
	/// <param name="blIn">表示するための処理をさせます.</param>
	/// <param name="addDelay">追加ディレイ[単位:秒].</param>
	public override void ReqDisp(bool blIn, float addDelay)
	{
		// The show position is set before base.ReqDisp handles the request, shifted 100 to the
		// right when the current menu shows an avatar.
		if (blIn)
		{
			// 表示位置を変える
        	float dispX = 0;
			MenuContentBase nowContent = MenuUtility.GetNowMenuContent();
			if (nowContent.IsAvatarDisp())
			{
				// アバターを表示する場合、横にずらす
				dispX = 100f;
			}
			menuTween.DispPos = new Vector3(dispX, -30f, 0f);
		}

		// リニュール
		if (blIn)
		{
			// Redrawn on every show so the labels match the count chosen most recently in the
			// input dialog.
			Renew();
		}

		base.ReqDisp(blIn, addDelay);
	}

#endregion public method

#region private method

	/// <summary>
	/// 購入・売却ボタン.
	/// </summary>
	private IEnumerator OnClickButtonBuySell()
	{
		_Log.W("MenuDialogItemSubSaleShopConfirmBuySellS.OnClickButtonBuySell() S");

		// 操作無効
		MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
		// Input stays locked until RetControl at the end, covering both animations and the
		// buy/sell run.
		menuContent.SetControl(false);

		// 子オブジェクトアウトアニメ
		ReqDispOut();
		// Waits one frame at a time until the out-animation finishes before the transaction
		// starts.
		while (IsDispOutEnd() == false)
		{
			yield return 0;
		}

		// 売却・購入
		bool isError = false;
		// RunBuySell reports failure through the callback, which sets the local isError.
		yield return StartCoroutine(dialogItem.RunBuySell((_isError) => isError = _isError));

		// 子オブジェクトインアニメ
		if (isError)
		{
			// On error the panel is shown again so the user can retry; on success it stays hidden.
			ReqDispIn();
			while (IsDispInEnd() == false)
			{
				yield return 0;
			}
		}
		
		// 操作有効
		menuContent.RetControl();

		_Log.W("MenuDialogItemSubSaleShopConfirmBuySellS.OnClickButtonBuySell() E");
	}

#endregion private method

#region public field

#endregion public field

#region active field

#endregion active field

#region field

#endregion field
}
