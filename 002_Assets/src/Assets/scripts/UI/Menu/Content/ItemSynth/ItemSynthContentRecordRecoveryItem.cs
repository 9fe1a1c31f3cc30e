/*
 * Fills a recovery item row shown after a failed synthesis: a positive id shows the item's icon,
 * name and the given count text in light blue, while 0 or less blanks both labels and leaves the
 * icon as it was.
 */
using UnityEngine;

//=========================================================================
// 合成画面で失敗したときにだす素材回収アイテム

public class ItemSynthContentRecordRecoveryItem : MonoBehaviour {
	[SerializeField] private ItemIconSetter itemIcon;
	[SerializeField] private UILabel labelName;
	[SerializeField] private UILabel labelNum;

	/// <summary>
	/// 初期化
	/// </summary>
	internal void Init(int itemId, string itemNum) {
		if (itemId > 0) {
			ItemData itemData = Database<ItemDatabase, ItemData>.Get(itemId);
			this.itemIcon.ReqSet(itemData);
			this.itemIcon.RenewDispFrame(true);
			this.labelName.text = MenuUtility.TextColorLightBlue + itemData.name;
			this.labelNum.text = MenuUtility.TextColorLightBlue + itemNum;
		}
		else {
			this.labelName.text = string.Empty;
			this.labelNum.text = string.Empty;
		}
	}
}
