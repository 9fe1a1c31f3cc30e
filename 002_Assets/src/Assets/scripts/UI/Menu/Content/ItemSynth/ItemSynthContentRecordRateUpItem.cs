/*
 * Shows one success-rate-up item in a list: icon, name, owned count and a description with its
 * effect value. It tints the background for normal, selected or none-owned states. Clicks are
 * passed to a target object by SendMessage, with this row as the argument, so the target can read
 * Data and ItemCount.
 */
using UnityEngine;

//=========================================================================
// 合成画面の使用中の合成確率アップアイテムの登録

public class ItemSynthContentRecordRateUpItem : MonoBehaviour {
	[SerializeField] private ItemIconSetter itemIcon;
	[SerializeField] private UILabel labelName;
	[SerializeField] private UILabel labelNum;
	[SerializeField] private UILabel labelDescription;
	[SerializeField] private WindowSetter window;

	private ItemData itemData;
	private GameObject clickEventTarget;	//!< クリックイベント通知先
	/// <summary>
	/// The colours are written as 0–255 channel values divided by 255.
	/// </summary>
	private static readonly Color NormalColor = new Color(30.0f / 255.0f, 127.0f / 255.0f, 164.0f / 255.0f, 1);
	private static readonly Color SelectingColor = new Color(60.0f / 255.0f, 211.0f / 255.0f, 1, 1);	//!< 選択してるときの色
	private static readonly Color NoItemColor = new Color(87.0f / 255.0f, 87.0f / 255.0f, 87.0f / 255.0f, 1);	//!< アイテムを持っていないの色
	
	internal ItemData Data {
		get { return this.itemData; }
	}

	/// <summary>
	/// アイテムの個数
	/// </summary>
	internal int ItemCount { get; private set; }


	/// <summary>
	/// 初期化
	/// </summary>
	internal void Init(GameObject target, int itemId) {
		this.clickEventTarget = target;

		// The count is read once here and is not updated later unless Init runs again.
		this.ItemCount = GameManager.GetItemCount(itemId);

		this.itemData = Database<ItemDatabase, ItemData>.Get(itemId);
		this.itemIcon.ReqSet(this.itemData);
		this.itemIcon.RenewDispFrame(true);
		this.labelName.text = this.itemData.name;
		this.labelNum.text = MenuUtility.GetText("C_MENU_COMMON_MULTIPLY_NUM", new object[] {this.ItemCount});
		this.labelDescription.text = MenuUtility.GetText("C_MENU_ITEMSYNTH_RATE_UP_ITEM_DESCRIPTION", new object[] {this.itemData.consumableItemData.effect_value});
		this.window.SetColor(NormalColor);
		// Grey replaces the normal colour when none are owned.
		if (this.ItemCount <= 0) {
			this.window.SetColor(NoItemColor);
		}
	}
	
	
	/// <summary>
	/// 選択されているかどうか
	/// </summary>
	internal void Select(bool select) {
		// Deselecting always sets NormalColor, even when ItemCount is 0, so after any Select call
		// the grey is gone.
		if (select) {
			// 選択
			this.window.SetColor(SelectingColor);
		}
		else {
			// 未選択
			this.window.SetColor(NormalColor);
		}
	}
	

	/// <summary>
	/// クリック
	/// </summary>
	internal void OnClick() {
		// Without a target the click is ignored; otherwise OnClickRateUpItemRecord runs on the
		// target's components.
		if (this.clickEventTarget != null) {
			this.clickEventTarget.SendMessage("OnClickRateUpItemRecord", this);
		}
	}
}
