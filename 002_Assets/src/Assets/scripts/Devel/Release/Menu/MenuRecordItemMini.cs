using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A compact item row with a held count, description and buy button. The buy button only appears
/// when none are held.
/// </summary>
[System.Serializable]
internal sealed class MenuRecordItemMini : MenuRecordItemBase
{
	#region 列挙体

	/// <summary>
	/// 背景色の種類.
	/// </summary>
	internal enum ColorType
	{
		Normal	= 0,	//!< 通常時.
		Light	= 1,	//!< 選択時.
		Gray	= 2,	//!< 非選択時.
		/// <summary>
		/// Max counts the entries. BaseColorSpriteName is indexed by this enum, so order and count
		/// must match, and Max is not a valid index.
		/// </summary>
		Max				//!< 最大値.
	}
	#endregion 列挙体

	/// <summary>
	/// プレハブ名.
	/// </summary>
	internal static readonly string PREFAB_NAME = "Menu/Common/MenuRecordItemMini/MenuRecordItemMini";

	/// <summary>
	/// 背景スプライト名.
	/// </summary>
	private readonly string[] BaseColorSpriteName = new string[]{
		/* 0: 通常 */ "BaseBlue",
		/* 1: 選択 */ "BaseBlueLight",
		/* 2: 無効 */ "BaseBlack",
	};

	/// <summary>所持数ラベル.</summary>
	[SerializeField]
	private UILabel labelItemNum;

	/// <summary>説明文ラベル.</summary>
	[SerializeField]
	private UILabel labelDescription;

	/// <summary>購入ボタン設定.</summary>
	[SerializeField]
	private MenuButtonSetterSimple buttonBuy;

	/// <summary>
	/// 選択中かどうか.
	/// </summary>
	internal bool isSelect;


	// Create.
	internal static MenuRecordItemMini Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<MenuRecordItemMini>(parent, PREFAB_NAME);
	}

	/// <summary>
	/// 情報を設定します.
	/// </summary>
	/// <param name="data">アイテム情報.</param>
	/// <param name="clickEventTarget">クリック時イベント送信対象.</param>
	internal override void Init(DataBasis data, GameObject clickEventTarget)
	{
		// -1 makes the three-argument overload skip its count update, then the count is fetched by
		// id. That overload calls base.Init explicitly, so it does not loop back into this
		// override.
		Init(data, -1, clickEventTarget);
		RenewItemNum();
	}

	/// <summary>
	/// 情報を設定します.
	/// </summary>
	/// <param name="itemData">アイテム情報.</param>
	/// <param name="itemNum">所持数.</param>
	internal void Init(DataBasis itemData, int itemNum)
	{
		// A null target means clicks send no message.
		Init(itemData, itemNum, null);
	}

	/// <summary>
	/// 情報を設定します.
	/// </summary>
	/// <param name="itemData">アイテム情報.</param>
	/// <param name="clickEventTarget">クリック時イベント送信対象.</param>
	internal void Init(ItemData itemData, GameObject clickEventTarget)
	{
		// itemData must not be null; its id is read before base initialisation.
		Init(itemData, GameManager.GetItemCount(itemData.id), clickEventTarget);
	}

	/// <summary>
	/// 情報を設定します.
	/// </summary>
	/// <param name="itemData">アイテム情報.</param>
	/// <param name="itemNum">所持数.</param>
	/// <param name="clickEventTarget">クリック時イベント送信対象.</param>
	internal void Init(DataBasis itemData, int itemNum, GameObject clickEventTarget)
	{
		// アイテム基底クラス初期化
		base.Init(itemData, clickEventTarget);

		// 非選択状態にする
		isSelect = false;

		// アイコンのスケール調整.
		MenuUtility.SetLocalScaleXY(itemIcon.gameObject, 0.75f, 0.75f);

		// 説明文
		labelDescription.text = GetDescription();

		// 購入ボタンの初期化.
		MenuButtonSetterSimple setter = buttonBuy;
		setter.Init();

		// 所持数
		if (itemNum >= 0)
		{
			// A negative count leaves the count at 0 from the base reset and does not refresh the
			// label. The caller must call RenewItemNum.
			RenewItemNum(itemNum);
		}
	}

	/// <summary>
	/// 所持数を更新します.
	/// </summary>
	internal override void RenewItemNum()
	{
		// Always counts by item id, bypassing the base class's owned and stackable rules. Requires
		// itemData.
		RenewItemNum(GameManager.GetItemCount(itemData.id));
	}

	/// <summary>
	/// 所持数表示を更新します.
	/// </summary>
	/// <param name="itemNum">所持数.</param>
	internal override void RenewItemNum(int itemNum)
	{
		// 所持数緒更新
		base.RenewItemNum(itemNum);

		// 所持数
		labelItemNum.text = MenuUtility.GetText("C_MENU_COMMON_MULTIPLY_NUM", ItemNum);

		// 所持数が０個でミニレコードのアイテムがショップで販売している情報かどうか.
		buttonBuy.gameObject.SetActive((ItemNum == 0) && MenuUtility.CheckItemIdShop(itemData.id));

		// 色設定
		Select(isSelect);
	}

	/// <summary>
	/// 背景色を更新します.
	/// </summary>
	/// <param name="colorType">背景の種類.</param>
	internal void SetBaseColorType(ColorType colorType)
	{
		// スプライトを変更
		spriteBase.spriteName = BaseColorSpriteName[(int)colorType];
	}

	/// <summary>
	/// 選択中か設定します.
	/// </summary>
	/// <param name="sw">選択中かどうか.</param>
	internal void Select(bool sw)
	{
		// A selected row shows Light even when the count is zero, because the selection check runs
		// after the grey one.
		ColorType colorType = ColorType.Normal;

		// 所持数が０個の場合ボタンは使用不可能
		if (ItemNum <= 0)
		{
			// The scale and sound components are destroyed, not disabled. A later non-zero count
			// does not restore them.
			colorType = ColorType.Gray;

			// ボタンのスケーリングを消す
			UIButtonScale buttonScale = gameObject.GetComponent<UIButtonScale>();
			if (buttonScale != null)
			{
				Destroy(buttonScale);
			}

			// 音を消す
			UIButtonSoundEx soundEx = gameObject.GetComponent<UIButtonSoundEx>();
			if (soundEx != null)
			{
				Destroy(soundEx);
			}
		}

		// 選択中
		if (sw)
		{
			colorType = ColorType.Light;
		}
		SetBaseColorType(colorType);
	}

	/// <summary>
	/// クリック時.
	/// </summary>
	internal void OnClick()
	{
		// クリック時のイベントを送る
		if (clickEventTarget != null)
		{
			// The receiver needs a method with exactly this name, so renaming either side breaks
			// the message.
			clickEventTarget.SendMessage("OnClickMenuRecordItemMini", this);
		}
	}

	/// <summary>
	/// 購入した時.
	/// </summary>
	/// <returns>The click button buy.</returns>
	[System.Diagnostics.DebuggerHidden]
	private IEnumerator OnClickButtonBuy()
	{
		// The iterator body only runs when enumerated, for example by StartCoroutine. A plain call
		// does nothing. It finishes in its first step.
		Debug.Log("MenuRecordItemMini.OnClickButtonBuy() S");
		if (clickEventTarget != null)
		{
			// クリック時のイベントを送る
			clickEventTarget.SendMessage("OnClickMenuRecordItemMiniButtonBuy", this);
		}
		Debug.Log("MenuRecordItemMini.OnClickButtonBuy() E");
		yield break;
	}
}
