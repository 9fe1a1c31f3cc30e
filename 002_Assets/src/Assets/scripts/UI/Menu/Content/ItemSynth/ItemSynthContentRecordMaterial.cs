/*
 * Fills one material row of the synthesis screen in one of three ways. The recipe mode shows the
 * recipe icon and name and hides the item icon. The detail mode shows the item with its needed
 * count and its owned count. The failure mode shows only the needed count and moves the row's
 * elements sideways.
 */
using UnityEngine;

//=========================================================================
/// <summary>
/// レシピの素材アイテムの表示
/// </summary>
public class ItemSynthContentRecordMaterial : MonoBehaviour {
	[SerializeField] private UISprite spriteIcon;
	[SerializeField] private ItemIconSetter itemIcon;
	[SerializeField] private UILabel labelItemName;
	[SerializeField] private UILabel labelItemNeedNum;
	[SerializeField] private UILabel labelItemHaveNum;
	

	/// <summary>
	/// レシピ表示用に初期化
	/// </summary>
	internal void InitRecipe(ItemSynthRecipeData recipeData) {
		//----------------------------------
		// 合成先装備種別に応じたアイコン＆名前表示
		
		ItemSynthContent content = MenuUtility.GetNowMenuContent() as ItemSynthContent;
		// Needs the current menu content to be an ItemSynthContent, which chooses the icon for the
		// product.
		content.SetRecipeIcon(this.spriteIcon, recipeData.itemDataProduct);
		itemIcon.gameObject.SetActive(false);
		labelItemName.text = recipeData.name;
		// A recipe row has no needed count, and its owned column shows only a dash.
		labelItemNeedNum.text = string.Empty;

		// 所持しているかどうかは表示しない
		labelItemHaveNum.text = MenuUtility.TextColorLightYellow + "-";
	}
	

	/// <summary>
	/// 素材表示用に初期化
	/// </summary>
	internal void InitMaterialDetail(ItemData itemData, int needNum, int ownedNum) {
		spriteIcon.gameObject.SetActive(false);	// レアリティアイコンは一切使わない
		itemIcon.ReqSet(itemData);
		itemIcon.RenewDispFrame(true);
		labelItemName.text = itemData.name;
		labelItemNeedNum.text = MenuUtility.GetText("C_MENU_COMMON_MULTIPLY_NUM", new object[] {needNum});
		string s = string.Empty;
		// Red only when fewer are owned than needed: need 3 and own 2 shows a red 2, while need 3
		// and own 3 shows yellow.
		if (needNum > ownedNum) {
			s = MenuUtility.TextColorRed;
		} else {
			s = MenuUtility.TextColorYellow;
		}
		labelItemHaveNum.text = s + ownedNum;
	}

	/// <summary>
	/// 失敗時の素材表示用に初期化
	/// </summary>
	internal void InitMaterialFailure(ItemData itemData, int needNum) {
		spriteIcon.gameObject.SetActive(false);	// レアリティアイコンは一切使わない
		itemIcon.ReqSet(itemData);
		labelItemName.text = itemData.name;
		labelItemNeedNum.text = MenuUtility.GetText("C_MENU_COMMON_MULTIPLY_NUM", new object[] {needNum});
		labelItemHaveNum.text = string.Empty;			// 失敗時所持個数は出さない

		// The owned label is hidden and the other three elements get fixed x positions to fill the
		// row; the other Init methods do not move them back.
		labelItemHaveNum.gameObject.SetActive(false);
		MenuUtility.SetLocalPositionX(itemIcon.gameObject, 20);
		MenuUtility.SetLocalPositionX(labelItemName.gameObject, -180);
		MenuUtility.SetLocalPositionX(labelItemNeedNum.gameObject, 130);
	}
}
