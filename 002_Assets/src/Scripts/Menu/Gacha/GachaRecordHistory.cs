/*
 * Fills one gacha history row from a GachaItemHistoryData record. SetParam looks up the item set
 * and the gacha in the databases, then writes the item name, owned count, price text, date and
 * gacha name. It then picks the rarity sprites and price icons. GetConsumedItemType classifies the
 * record first, and that single result drives both the price wording and which icons are shown. A
 * gacha id missing from the database still gives a row, with a placeholder name and the crystal
 * icons.
 */
using UnityEngine;
using System;

/// <summary>
/// ガチャ履歴表示用コンポーネント
/// </summary>
[Serializable]
sealed class GachaRecordHistory : MonoBehaviour
{
	[SerializeField]
	private ItemIconSetter itemIcon;	
	[SerializeField]
	private UILabel labelItemName;	
	[SerializeField]
	private UILabel labelGachaName;	
	[SerializeField]
	private UISprite panelBase;	
	[SerializeField]
	private UISprite nameBase;	
	[SerializeField]
	private UISprite gachaTypeIcon;	
	[SerializeField]
	private UISprite priceIcon;
	[SerializeField]
	private ItemIconSetter gachaTypeItemIcon;
	[SerializeField]
	private ItemIconSetter priceItemIcon;
	[SerializeField]
	private UILabel labelDescription;	
	[SerializeField]
	private UILabel labelDate;	
	
	
	
	/// <summary>
	/// ガチャ履歴情報をセット
	/// </summary>
	public void SetParam( GachaItemHistoryData data)
	{
		GachaItemSetData itemSetData = Database<GachaItemSetDatabase,GachaItemSetData>.Get(data.item_set_id);
		
		// ガチャの種類を取得
		GachaContent.ConsumedItemType consumeType = GetConsumedItemType(data);


		// アイテム名の作成
		string itemName = GachaContent.GetItemSetNameWithCount(data.item_set_id);

		itemIcon.ReqSet(itemSetData);
		// カウント表示
		labelItemName.text = itemName;

		int ownedCount = 0;
		// ownedCount starts at 0 so it has a defined value before the out call; hasItem and the
		// count together decide the amount shown on the icon.
		bool hasItem = GachaContent.GetItemSetCount(data.item_set_id, out ownedCount);
		itemIcon.RenewDispAmount(hasItem, ownedCount);


		// 使用したアイテムごとの額を取得
		string stringPrice = data.price.ToString();
		// A first-free pull replaces the numeric price entirely. Every other type keeps the price
		// and, for multi-pulls, appends the localized count text. For example, price 300 with
		// multi_play_num 10 gives "300" followed by that text formatted with 10.
		switch( consumeType)
		{
		case GachaContent.ConsumedItemType.First:// 『初回0円』
			stringPrice = MenuUtility.GetText("C_MENU_GACHA_HISTORY_FIRST_TEXT");
			break;
		default:
			if(data.multi_play_num > 0){
				// 『xx(価格)×x回』とか
				stringPrice += MenuUtility.GetText("C_MENU_GACHA_SUBTITLE_MULTI_GACHA", data.multi_play_num);
			}
			break;
		}
		labelDescription.text = stringPrice;
		
		// 日付の作成
		labelDate.text = MenuUtility.GetBeforeTimeString(data.created_at);
		
		// ガチャ名
		if( Database<GachaDatabase,GachaData>.ContainsId(data.gacha_id) ){
			GachaData gachaData = Database<GachaDatabase, GachaData>.Get( data.gacha_id);
			labelGachaName.text = gachaData.name;
		}else{
			// A gacha id no longer in the database still shows a row, with a localized placeholder
			// name.
			labelGachaName.text = MenuUtility.GetText("C_MENU_GACHA_HISTORY_INVALID_GACHANAME");
		}
		
		
		// レアリティによって背景変更
		RarityCategory rarity = GachaContent.GetRarityCategory(itemSetData.id);
		
		// The Common sprites are the default, so Common and any rarity not listed below keep them.
		string basePanelSpriteName = "PanelCommon";
		string baseSpriteName = "ItemNameBaseCommon";
		switch (rarity)
		{		
		case RarityCategory.Uncommon:
			basePanelSpriteName = "PanelUnCommon";
			baseSpriteName = "ItemNameBaseUnCommon";
			break;
			
		case RarityCategory.Rare:
			basePanelSpriteName = "PanelRare";
			baseSpriteName = "ItemNameBaseRare";
			break;
			
		case RarityCategory.SuperRare:
			basePanelSpriteName = "PanelSRare";
			baseSpriteName = "ItemNameBaseSRare";
			break;
			
		case RarityCategory.SuperSuperRare:
			basePanelSpriteName = "PanelSSRare";
			baseSpriteName = "ItemNameBaseSSRare";
			break;
		}
		
		if( !string.IsNullOrEmpty(basePanelSpriteName) ){
			panelBase.spriteName = basePanelSpriteName;
		}

		if( !string.IsNullOrEmpty(baseSpriteName) ){
			nameBase.spriteName = baseSpriteName;
		}
		
		
		
		// ガチャ価格アイコンの決定
		bool bDispIcon = true;
		// Any consumed type not matched here leaves both sprite names as they already were; only
		// the show or hide step below still applies.
		switch( consumeType)
		{
		case GachaContent.ConsumedItemType.First:
			bDispIcon = false;
			break;
		case GachaContent.ConsumedItemType.FriendPoint:
			
			gachaTypeIcon.spriteName = "IconFriend";
			priceIcon.spriteName = "IconFriend";
			// price点数なので、アイコンだけ変える
			break;
		case GachaContent.ConsumedItemType.Crystal:
			gachaTypeIcon.spriteName = "IconCrystal";
			priceIcon.spriteName = "IconCrystal";
			break;
		// A ticket keeps the crystal gacha-type sprite but blanks the price sprite and shows the
		// consumed ticket's own item icon instead.
		case GachaContent.ConsumedItemType.GachaTicket:
			gachaTypeIcon.spriteName = "IconCrystal";
			priceIcon.spriteName = string.Empty;
			priceItemIcon.ReqSet(data.consumed_item_id);
			break;
		case GachaContent.ConsumedItemType.EventItem:
			gachaTypeIcon.spriteName = string.Empty;
			priceIcon.spriteName = string.Empty;
			gachaTypeItemIcon.ReqSet(data.consumed_item_id);
			priceItemIcon.ReqSet(data.consumed_item_id);
			break;
		}
		gachaTypeIcon.gameObject.SetActive(bDispIcon);
		priceIcon.gameObject.SetActive(bDispIcon);
		if( bDispIcon){
			gachaTypeIcon.MakePixelPerfect();
			priceIcon.MakePixelPerfect();
		}
	}
	
	// ガチャで使用したものを取得
	GachaContent.ConsumedItemType GetConsumedItemType( GachaItemHistoryData data)
	{
		// With no matching gacha the price category is unknown, so the crystal type is assumed.
		if( !Database<GachaDatabase,GachaData>.ContainsId(data.gacha_id) ){
			return GachaContent.ConsumedItemType.Crystal;
		}
		GachaData gachaData = Database<GachaDatabase,GachaData>.Get(data.gacha_id);
		
		if( gachaData.price_category == GachaPriceCategory.FirstFree){
			return GachaContent.ConsumedItemType.First;
		}else if( gachaData.price_category == GachaPriceCategory.FriendPoint){
			return GachaContent.ConsumedItemType.FriendPoint;
		}else if( gachaData.price_category == GachaPriceCategory.Crystal){
			// A crystal-priced gacha paid with anything other than the crystal item id counts as a
			// ticket pull.
			if( data.consumed_item_id == GachaContent.CRYSTAL_ITEM_ID){
				return GachaContent.ConsumedItemType.Crystal;
			}else{
				return GachaContent.ConsumedItemType.GachaTicket;
			}
		}else if( gachaData.price_category == GachaPriceCategory.Event){
			return GachaContent.ConsumedItemType.EventItem;
		}else{
			return GachaContent.ConsumedItemType.Crystal;
		}
	}
	

	public void OnClickPanel()
	{

	}

}
