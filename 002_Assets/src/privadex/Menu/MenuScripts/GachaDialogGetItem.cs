/*
 * Shows the result dialog for a single gacha play: it skins the window by the rarity of the item
 * set won, shows either one item with its level and description or parameters, or a scrolling list
 * for a multi-item set, and sets up the bottom "play again" row. Init does all of this and also
 * stores the played gacha id, consumed item id, price and price-changed flag.
 * OnClickOnceAgainButton later reads those fields to check the player's holdings and restart
 * through GachaContent. The other click handlers close the dialog and hand control back to
 * GachaContent coroutines, removing any CP notice plate first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
internal class GachaDialogGetItem : MonoBehaviour
{
	//---------------------------------------------------------------------
	// Property.
	//---------------------------------------------------------------------
	[SerializeField] private GachaContent gachaContent;

	// 全体
	[SerializeField] private UILabel labelPanelTitle;

	// 獲得アイテムセット表示
	[SerializeField] private GameObject groupSetItem;
	[SerializeField] private GachaRecordSetItem recordSetItem;

	// 獲得アイテム単品表示
	[SerializeField] private GameObject groupSingleItem;
	[SerializeField] private ItemIconSetter iconSingleItem;
	[SerializeField] private UILabel labelSingleItemName;
	[SerializeField] private UILabel valueSingleItemLevel;
	[SerializeField] private UISprite spriteSingleItemRarity;
	[SerializeField] private UILabel labelSingleItemDescription;

	// 獲得アイテムが装備品の時　パラメータ
	[SerializeField] private GameObject groupEquipItemParam;
	[SerializeField] private UIDraggablePanel dragPanelEquipItemPanel;
	internal LabelSetterStatusCharacter labelStatusCharacter;
	
	// 獲得アイテムが特性の時　パラメータ
	[SerializeField] private GameObject groupAbilityParam;
	[SerializeField] private UIDraggablePanel dragPanelAbilityPanel;
	internal LabelSetterStatusAbility labelStatusAbility;

	// ガチャ情報
	[SerializeField] private UILabel labelPlayedCount;		// ガチャ回数
	[SerializeField] private UILabel labelPossiblePlayCount;	// 現在の限界突破可能数
	[SerializeField] private GameObject groupDownArea;					// 続けるガチャ
	[SerializeField] private GameObject groupCountinueButton;				// 続けるガチャ
	[SerializeField] private GameObject groupDownAreaFirst;				// 必ず出るガチャ
	[SerializeField] private GameObject groupPrice;			// 使用リソース
	[SerializeField] private UISprite spritePriceIcon;		// 使用リソース
	[SerializeField] private UISprite spritePriceBase;		// 使用リソース
	[SerializeField] private UILabel labelPrice;			// 使用リソース
	[SerializeField] private UISprite spriteItemIconDummy;		// アイテム保持数確認用
	[SerializeField] private ItemIconSetter itemIconPriceIcon;	// アイテム保持数確認用

	// 背景
	[SerializeField] private UISprite spriteWindowBase;		// 背景
	[SerializeField] private UISprite spriteWindowFrame;		// 背景
	[SerializeField] private UISprite spriteWindowLT;		// 背景
	[SerializeField] private UISprite spriteWindowRB;		// 背景
	[SerializeField] private UISprite spriteNameBar;		// 背景
	
	// CP獲得通知プレート
	[SerializeField] private GameObject anchorGetCPPlate;

	// ガチャ通信エラーダイアログ
	[SerializeField] private GachaDialogError dialogError;

	/// <summary>
	/// Set by Init and read by OnClickOnceAgainButton, so the play-again button acts on the last
	/// shown result.
	/// </summary>
	private int playedGachaId = 0;			// 今回プレイしたガチャID
	private int gachaPrice = 0;				// ガチャ使用アイテム数
	private bool gachaPriceChanged = false;	// 使用リソースが変わったかどうか
	private int consumeItemId = 0;			// ガチャ使用アイテムID

	//---------------------------------------------------------------------
	// Variable.
	//---------------------------------------------------------------------
	private RecordList recordListSetGacha = null;
	
	// CP獲得通知プレート用
 	private CPGetPlate cpGetPlate;
	
	//---------------------------------------------------------------------
	// Initialize.
	//---------------------------------------------------------------------
	internal void Init( int gacha_id, MessageGachaPlayGacha msg )
	{
		// A play message is expected to carry exactly one item set; any other count is logged, and
		// the first entry is still used.
		if( msg.GetRecieveData().gacha_item_set_ids.Count != 1 )
		{
			Debug.LogError("Invalid gacha_item_set_ids size. : " + msg.GetRecieveData().gacha_item_set_ids.Count );
		}
		
		Init( gacha_id, msg.GetRecieveData().gacha_item_set_ids[0], msg.GetRecieveData().class_point );
	}
	
	/// <summary>
	/// The class point is passed on to SetGetCPPlate, which shows a notice plate only when it is
	/// positive.
	/// </summary>
	internal void Init( int gacha_id, int gacha_item_set_id, int gacha_class_point )
	{
		// An id of 0 leaves the dialog untouched, so the stored gacha id, price and consume item
		// from an earlier Init stay in effect.
		if( gacha_item_set_id == 0 )
			return;

		playedGachaId = gacha_id;
		GachaItemSetData dataItemSet = Database<GachaItemSetDatabase, GachaItemSetData>.Get( gacha_item_set_id );

		RarityCategory rarity = GachaContent.GetRarityCategory( gacha_item_set_id );


		string itemSetName = GachaContent.GetItemSetNameWithCount( gacha_item_set_id );

		// The window size sets the base and frame sprites, and its halves place the corner
		// sprites.
		int base_width = 734;
		int base_height = 590;

		string base_spname = "RarityBaseCommon";
		string frame_spname = "RarityFrameCommon";
		string rarity_left_spname = string.Empty;
		string rarity_right_spname = string.Empty;
		string item_name_base_spname = "ItemNameBaseLCommon";
		string single_item_rarity = "Common";

		// All five background sprites are hidden first, so the rarity switch alone decides which
		// come back.
		spriteWindowBase.enabled = false;
		spriteWindowFrame.enabled = false;
		spriteWindowLT.enabled = false;
		spriteWindowRB.enabled = false;
		spriteNameBar.enabled = false;
	
		// Common, or any category not listed, keeps the defaults above, where both corner names
		// stay empty and the corners stay hidden.
		switch( rarity )
		{
		case RarityCategory.Uncommon:
			base_spname = "RarityBaseUnCommon";
			frame_spname = "RarityFrameUnCommon";
			rarity_left_spname = "uiRarityBaseCornerUnCommonRBottom";
			rarity_right_spname = "uiRarityBaseCornerUnCommonLTop";
			item_name_base_spname = "ItemNameBaseLUnCommon";
			single_item_rarity = "UnCommon";
			break;
		case RarityCategory.Rare:
			base_spname = "RarityBaseRare";
			frame_spname = "RarityFrameRare";
			rarity_left_spname = "uiRarityBaseCornerRareRBottom";
			rarity_right_spname = "uiRarityBaseCornerRareLTop";
			item_name_base_spname = "ItemNameBaseLRare";
			single_item_rarity = "Rare";
			break;
		case RarityCategory.SuperRare:
			base_spname = "RarityBaseSRare";
			frame_spname = "RarityFrameSRare";
			rarity_left_spname = "uiRarityBaseCornerSrareRBottom";
			rarity_right_spname = "uiRarityBaseCornerSrareLTop";
			item_name_base_spname = "ItemNameBaseLSRare";
			single_item_rarity = "SRare";
			break;
		case RarityCategory.SuperSuperRare:
			base_spname = "RarityBaseSSRare";
			frame_spname = "RarityFrameSSRare";
			rarity_left_spname = "uiRarityBaseCornerSSrareRBottom";
			rarity_right_spname = "uiRarityBaseCornerSSrareLTop";
			item_name_base_spname = "ItemNameBaseLSSRare";
			single_item_rarity = "SSRare";
			break;
		}
		
		// Every default name is non-empty, so the base, frame, name bar and rarity sprite are
		// always shown; only the two corners depend on rarity.
		if( !string.IsNullOrEmpty( base_spname ) )
		{
			spriteWindowBase.enabled = true;
			spriteWindowBase.spriteName = base_spname;
			spriteWindowBase.width = base_width;
			spriteWindowBase.height = base_height;
		}
		if( !string.IsNullOrEmpty( frame_spname ) )
		{
			spriteWindowFrame.enabled = true;
			spriteWindowFrame.spriteName = frame_spname;
			spriteWindowFrame.width = base_width;
			spriteWindowFrame.height = base_height;
		}
		
		if( !string.IsNullOrEmpty( rarity_left_spname ) )
		{
			spriteWindowLT.enabled = true;
			spriteWindowLT.spriteName = rarity_left_spname;
			spriteWindowLT.MakePixelPerfect();
			// With the 734 x 590 window, this corner goes to (-367, 295) and the other to (367,
			// -295).
			MenuUtility.SetLocalPositionXY( spriteWindowLT.gameObject, -(float)base_width/2f, (float)base_height/2f );
		}
		
		if( !string.IsNullOrEmpty( rarity_right_spname ) )
		{
			spriteWindowRB.enabled = true;
			spriteWindowRB.spriteName = rarity_right_spname;
			spriteWindowRB.MakePixelPerfect();
			MenuUtility.SetLocalPositionXY( spriteWindowRB.gameObject, (float)base_width/2f, -(float)base_height/2f );
		}
		
		if( !string.IsNullOrEmpty( item_name_base_spname ) )
		{
			spriteNameBar.enabled = true;
			spriteNameBar.spriteName = item_name_base_spname;
			spriteNameBar.MakePixelPerfect();
		}
		
		spriteSingleItemRarity.gameObject.SetActive( !string.IsNullOrEmpty(single_item_rarity ));
		if( !string.IsNullOrEmpty(single_item_rarity ))
		{
			spriteSingleItemRarity.spriteName = single_item_rarity;
			spriteSingleItemRarity.MakePixelPerfect();
		}
		
		///////////////////////////
		// 全体
		labelPanelTitle.text = MenuUtility.GetText( "C_MENU_GACHA_ITEM" );

		// 獲得アイテムセット表示用
		if( recordListSetGacha == null )
		{
			// リストビュー作成
			recordListSetGacha = RecordList.Create( groupSetItem );
			// The list view is created on the first Init only and kept; later calls reinitialize
			// it only when a multi-item set is shown.
			MenuUtility.SetLocalPositionXYZ( recordListSetGacha.gameObject, 0f, -34f, 20f );
		}

		iconSingleItem.ReqSet( dataItemSet );
		iconSingleItem.RenewDispFrame(true);
		labelSingleItemName.text = itemSetName;

		// All four content groups are hidden, then the single or set branch turns back on only the
		// groups it needs.
		groupSingleItem.SetActive(false);		// 獲得アイテム単品表示
		groupSetItem.SetActive(false);			// 獲得アイテムセット表示
		groupEquipItemParam.SetActive(false);	// 獲得アイテムが装備品の時　パラメータ
		groupAbilityParam.SetActive(false);		// 獲得アイテムが特性の時　パラメータ

		if( dataItemSet.IsSingle() )
		{
			// 獲得アイテム単品表示
			groupSingleItem.SetActive(true);
			
			string single_description = null;
			// A single set is described entirely by its first item id and first item level.
			ItemData itemData = Database<ItemDatabase, ItemData>.Get( dataItemSet.item_id_1 );
			int itemLevel = dataItemSet.item_level_1;

			// レベル
			valueSingleItemLevel.gameObject.SetActive(true);
			int maxLv = MenuUtility.GetItemMaxLv(itemData);
			valueSingleItemLevel.text = MenuUtility.GetLevelString(itemLevel,maxLv,MenuUtility.GetItemMaxMaxLv(itemData)) + " ";

			// Equippable and Ability items build a parameter panel and leave the description null,
			// which hides the description label; the other listed categories take their text from
			// their category-specific data.
			switch( itemData.category_id )
			{
			case ItemCategory.Equippable:
				// The previous status component is destroyed before a new one is added, so
				// repeated Init calls don't stack panels under the drag panel.
				if( labelStatusCharacter != null )
				{
					labelStatusCharacter.gameObject.SetActive(false);
					Destroy( labelStatusCharacter.gameObject );
					labelStatusCharacter = null;
				}
			
				GameObject obj = Utility.NewGameObject( dragPanelEquipItemPanel.gameObject );
				obj.name = "LabelSetterStatusCharacter";
			
				labelStatusCharacter = obj.AddComponent<LabelSetterStatusCharacter>();
				labelStatusCharacter.Init();
				labelStatusCharacter.Renew( itemData );
				
				// Resets the scroll position so the new parameters show from the top.
				dragPanelEquipItemPanel.verticalScrollBar.value = 0f;
				break;
			case ItemCategory.Ability:
				if( labelStatusAbility != null )
				{
					labelStatusAbility.gameObject.SetActive(false);
					Destroy( labelStatusAbility.gameObject );
					labelStatusAbility = null;
				}
				
				GameObject obj2 = Utility.NewGameObject( dragPanelAbilityPanel.gameObject );
				obj2.name = "LabelSetterStatusAbility";
				
				labelStatusAbility = obj2.AddComponent<LabelSetterStatusAbility>();
				labelStatusAbility.Init();
				labelStatusAbility.Renew( itemData );
				
				dragPanelAbilityPanel.verticalScrollBar.value = 0f;
				break;

			case ItemCategory.Consumable:
				single_description = itemData.consumableItemData.description;
				break;
			case ItemCategory.ItemSynthRecipe:
				single_description = itemData.itemSynthRecipeData.description;
				break;
			case ItemCategory.Material:
				single_description = itemData.materialItemData.description;
				break;
			case ItemCategory.Figure:
				single_description = itemData.figureItemData.description;
				break;
			case ItemCategory.System:
				single_description = itemData.systemItemData.description;
				break;
			case ItemCategory.House:
				single_description = itemData.houseItemData.description;
				break;
			}

			labelSingleItemDescription.gameObject.SetActive(!string.IsNullOrEmpty(single_description));
			if( !string.IsNullOrEmpty(single_description) )
			{
				labelSingleItemDescription.text = single_description;
			}
			// Exactly one of the two parameter groups can be active, matching the item category.
			groupEquipItemParam.SetActive(itemData.category_id == ItemCategory.Equippable);
			groupAbilityParam.SetActive(itemData.category_id == ItemCategory.Ability);
		}
		else
		{
			// 獲得アイテムセット表示
			groupSetItem.SetActive(true);
			
			valueSingleItemLevel.gameObject.SetActive(false);

			// リストビューを初期化
			recordListSetGacha.InitInside( base.gameObject, gachaContent.atlas, 130f, new Rect( 100f, -270f, 740f, 211f ), new Rect( 345f, 270f, 11f, 211f ), 31 );
			// The draggable panel is moved back to Y 0 after InitInside places it.
			MenuUtility.SetLocalPositionY( recordListSetGacha.DraggablePanel.gameObject, 0f );

			// 終端セットアップ
			recordListSetGacha.ScrollBar.value = 0f;
			// Zeroing the bar size and forcing an update refreshes the scroll bar before records
			// are added.
			recordListSetGacha.ScrollBar.barSize = 0f;
			recordListSetGacha.ScrollBar.ForceUpdate();

			// データ挿入
			ItemData[] items = dataItemSet.itemData;
			// itemData, itemCount and itemLevel are read in parallel by index; null item entries
			// are skipped without adding a record.
			for( int i=0; i< items.Length; ++i )
			{
				if( items[i] != null )
				{
					recordListSetGacha.AddRecord( SetViewListItem( items[i], dataItemSet.itemCount[i], dataItemSet.itemLevel[i] ) );
				}
			}
		}
		
		int item_count = 0;
		// The set's amount is drawn on the icon only when GetItemSetCount reports it should be
		// shown.
		bool dispCount = GachaContent.GetItemSetCount( dataItemSet, out item_count );
		iconSingleItem.RenewDispAmount( dispCount, item_count );
		SetGetCPPlate( gacha_class_point );



		///////////////////////////
		// 下部
		bool single_mode = gachaContent.IsFirstGachaMode();

		spritePriceIcon.gameObject.SetActive( false );		// 使用リソース
		spriteItemIconDummy.gameObject.SetActive( false );	// アイテム保持数確認用
		
		// First-gacha mode shows the confirm-only bottom area in place of the continue area.
		this.groupDownArea.gameObject.SetActive( !single_mode );
		this.groupDownAreaFirst.gameObject.SetActive( single_mode );

		// Price and possible count are looked up for the next play (played_count + 1), since the
		// row offers another play.
		GachaData gachaData = Database<GachaDatabase, GachaData>.Get( playedGachaId );
		int played_count = gachaContent.GetGachaPlayedCount(playedGachaId);		// ガチャ回数
		int gacha_price = gachaContent.GetPrice(playedGachaId, played_count+1);	// ガチャ使用リソース
		int gacha_possibleCount = gachaContent.GetPossibleCount(playedGachaId, played_count+1); // 限界突破可能数（ガチャの限界ではない）
		bool changed = false;
		bool gacha_base_event = false;

		///////////////////////////
		// ガチャ品質／金額での表示物決定
		if( gachaData.price_category == GachaPriceCategory.Event )
		{
			gacha_base_event = true;
		}

		bool useTicket = false;
		consumeItemId = 0;

		int total_count = 0;
		int use_ticket_once_count = 0;

		// チケットを使用するかどうかを確認
		if( gachaData.ticket_1_id > 0 )
		{
			int ticket_count = GameManager.GetItemCount(gachaData.ticket_1_id);
			// Integer division turns held tickets into whole plays, e.g. 7 tickets at 3 per play
			// gives 2 and leaves 1 unused.
			ticket_count /= gachaData.ticket_1_num;
			if( ticket_count > 0 )
			{
				consumeItemId = gachaData.ticket_1_id;
				use_ticket_once_count = gachaData.ticket_1_num;
			}

			total_count += ticket_count;
		}
		if( gachaData.ticket_2_id > 0 )
		{
			int ticket_count = GameManager.GetItemCount(gachaData.ticket_2_id);
			ticket_count /= gachaData.ticket_2_num;
			// The second ticket becomes the consumed item only if the first gave no plays;
			// total_count still sums plays from both tickets.
			if( ticket_count > 0 && total_count == 0 )
			{
				consumeItemId = gachaData.ticket_2_id;
				use_ticket_once_count = gachaData.ticket_2_num;
			}
			total_count += ticket_count;
		}

		// Any held ticket that covers at least one play takes priority over the gacha's normal
		// price category.
		useTicket = consumeItemId > 0;

		// チケット使用時以外は、対応するアイテムのIDを取得
		if( !useTicket )
		{
			if (gachaData.price_category == GachaPriceCategory.FriendPoint)
			{
				consumeItemId = GachaContent.FRIENDPOINT_ITEM_ID;
			}
			else if (gachaData.price_category == GachaPriceCategory.Crystal)
			{
				consumeItemId = GachaContent.CRYSTAL_ITEM_ID;
			}
			else if( gachaData.price_category == GachaPriceCategory.Ticket )
			{
				// A Ticket-category gacha is treated as a ticket play even with no tickets held;
				// then the price shown is ×0, and the button is disabled because total_count is 0.
				useTicket = true;
				if (gachaData.ticket_1_id > 0)
				{
					consumeItemId = gachaData.ticket_1_id;
				} 
				else if( gachaData.ticket_2_id > 0 )
				{
					consumeItemId = gachaData.ticket_2_id;
				}
				else
				{
					Debug.LogError("Not Found PriceData & Ticket ID (GachaId: "+gacha_id+" )");
				}
			}
			else if( gachaData.price_category == GachaPriceCategory.Event )
			{
				// Event gachas without a usable ticket consume ticket 1's item, priced from the
				// price table rather than the ticket count.
				gacha_base_event = true;
				consumeItemId = gachaData.ticket_1_id;
			}
			else if( single_mode &&  (gachaData.price_category == GachaPriceCategory.None) )
			{
			}
			else
			{
				Debug.LogError("Not Found GachaPriceCategory (GachaId: "+gacha_id+" )");
			}
		}

		// Activated before the label layout below, which reads processedTextSize.
		base.gameObject.SetActive(true);
		
		// イベントガチャの場合は、正規のガチャ金額より、表示値の方が高い場合がある
		if( gacha_base_event )
		{
			changed = false;
			
			// ガチャ回数
			labelPlayedCount.text = MenuUtility.GetText( "C_MENU_GACHA_CNT2", 1 );
			labelPlayedCount.RenewWH();
			
			// ガチャ使用リソース
			labelPrice.text = "×" + gacha_price;
			labelPrice.RenewWH();
			spriteItemIconDummy.gameObject.SetActive(true);
			itemIconPriceIcon.ReqSet( consumeItemId );

			// 使用可能
			SetButtonEnable( gacha_possibleCount > 0 );
		}
		// 有料ガチャのみチケット対応
		else if( useTicket )
		{
			// 回数はチケット所持数で上書き
			gacha_possibleCount = total_count;

			// ベースのガチャ金額は使用しない
			gacha_price = use_ticket_once_count;
			// Ticket plays never report a price change, so the restart never flags one.
			changed = false;

			// ガチャ回数
			labelPlayedCount.text = MenuUtility.GetText( "C_MENU_GACHA_CNT2", 1 );
			labelPlayedCount.RenewWH();
			
			// ガチャ使用リソース
			labelPrice.text = "×" + gacha_price;
			labelPrice.RenewWH();
			spriteItemIconDummy.gameObject.SetActive(true);
			itemIconPriceIcon.ReqSet( consumeItemId );

			// 使用可能
			SetButtonEnable( gacha_possibleCount > 0 );
		}
		else
		{
			// クリスタル表示
			if( this.consumeItemId == GachaContent.CRYSTAL_ITEM_ID )
			{
				// 先頭でロイヤル以上など一気にガチャを回せるものはそのように表示
				labelPlayedCount.gameObject.SetActive(true);
				// A first crystal play on a gacha whose price table allows more than one play gets
				// the first-play label in place of the count label.
				if (played_count == 0 && GachaPriceDatabase.GetMaxTime(playedGachaId) > 1)
				{
					labelPlayedCount.text = MenuUtility.GetText("C_MENU_GACHA_FIRST");
				}
				else
				{
					// ガチャ回数
					labelPlayedCount.text = MenuUtility.GetText("C_MENU_GACHA_CNT2", 1);
				}
				labelPlayedCount.RenewWH();
				
				// ガチャ使用リソース
				labelPrice.text = string.Empty + gacha_price;
				labelPrice.RenewWH();

				// changed compares this price with the one for the previous play, e.g. after 2
				// plays it compares GetPrice(id, 3) with GetPrice(id, 2); on the first play
				// nothing is compared.
				if( played_count < 1 )
				{
					changed = false;
				}
				else
				{
					int old_price = gachaContent.GetPrice(playedGachaId, played_count);	// 前回プレイ時の使用リソース
					changed = gacha_price != old_price;
				}
				
				// クリスタル
				this.spritePriceIcon.spriteName = "IconCrystal";
				this.spritePriceIcon.MakePixelPerfect();
				this.spritePriceIcon.gameObject.SetActive(true);

				// 使用可能
				SetButtonEnable( true );
			}
			// 友情ポイント表示
			else if( this.consumeItemId == GachaContent.FRIENDPOINT_ITEM_ID )
			{
				// ガチャ回数
				labelPlayedCount.gameObject.SetActive(true);
				// The friend point label shows the number of the upcoming play.
				labelPlayedCount.text = MenuUtility.GetText( "C_MENU_GACHA_CNT", played_count+1 );
				labelPlayedCount.RenewWH();
				
				// ガチャ使用リソース
				labelPrice.text = string.Empty + gacha_price;
				labelPrice.RenewWH();

				if( played_count < 1 )
				{
					changed = false;
				}
				else
				{
					int old_price = gachaContent.GetPrice(playedGachaId, played_count);	// 前回プレイ時の使用リソース
					changed = gacha_price != old_price;
				}
				
				// 友情ポイント
				this.spritePriceIcon.spriteName = "IconFriend";
				this.spritePriceIcon.MakePixelPerfect();
				this.spritePriceIcon.gameObject.SetActive(true);

				// 使用可能
				SetButtonEnable( gacha_possibleCount > 0 );
			}
		}

		// 使用リソース位置調整
		float pos_base = 0f;
		// Lays out the row left to right in local units: label width (text size divided by scale)
		// plus 5, then the icon, then the price. E.g. widths 100, 40 and 30 give a total of 180.
		MenuUtility.SetLocalPositionX( this.labelPlayedCount.gameObject, pos_base );
		pos_base += labelPlayedCount.processedTextSize.x/labelPlayedCount.transform.localScale.x + 5f;

		if( gacha_base_event )
		{
			MenuUtility.SetLocalPositionX( this.spriteItemIconDummy.gameObject, pos_base );
			// The item icon is placed at half the dummy sprite's X.
			MenuUtility.SetLocalPositionX( this.itemIconPriceIcon.gameObject, pos_base/2f );
			pos_base += spriteItemIconDummy.width + 5;
		}
		else if( useTicket )
		{
			MenuUtility.SetLocalPositionX( this.spriteItemIconDummy.gameObject, pos_base );
			MenuUtility.SetLocalPositionX( this.itemIconPriceIcon.gameObject, pos_base/2f );
			pos_base += this.spriteItemIconDummy.width + 5;
		}
		else
		{
			MenuUtility.SetLocalPositionX( this.spritePriceIcon.gameObject, pos_base );
			pos_base += this.spritePriceIcon.width + 5;
		}
		MenuUtility.SetLocalPositionX( this.labelPrice.gameObject, pos_base );
		pos_base += labelPrice.processedTextSize.x/labelPrice.transform.localScale.x;
		// The group is shifted left by half the total width so the row centers on the price base
		// sprite; with a total of 180 it sits 90 left of it.
		MenuUtility.SetLocalPositionX( this.groupPrice, this.spritePriceBase.transform.localPosition.x - pos_base/2f );
		
		RenewDispPossibleCount( gacha_possibleCount );

		// Kept for OnClickOnceAgainButton, which compares gachaPrice with holdings and passes both
		// values on to the restart.
		this.gachaPrice = gacha_price;
		this.gachaPriceChanged = changed;
	}
	
	/// <summary>
	/// Recomputes the possible count from the gacha's current played count, for updates after Init
	/// without rebuilding the dialog.
	/// </summary>
	internal void RenewDispPossibleCount()
	{
		// 現在使用しているガチャIDを使用
		int played_count = gachaContent.GetGachaPlayedCount(playedGachaId);		// ガチャ回数
		int gacha_possibleCount = gachaContent.GetPossibleCount(playedGachaId, played_count+1); // 限界突破可能数（ガチャの限界ではない）
		
		RenewDispPossibleCount( gacha_possibleCount );
	}
	
	internal void RenewDispPossibleCount( int possibleCount )
	{
		// Counts above the maximum are clamped before being formatted into the label.
		if( possibleCount > GachaContent.POSSIBLE_COUNT_MAX )
		{
			possibleCount = GachaContent.POSSIBLE_COUNT_MAX;
		}
		
		// 現在の限界突破可能数
		this.labelPossiblePlayCount.text = MenuUtility.GetText( "C_MENU_GACHA_POSSIBLE_COUNT_1", possibleCount );
		this.labelPossiblePlayCount.RenewWH();
	}

	//---------------------------------------------------------------------
	// Get/Set.
	//---------------------------------------------------------------------
	private GameObject SetViewListItem( ItemData data, int amount, int level )
	{
		// Each list record is a fresh instance of the serialized template, filled with the item,
		// amount and level.
		GachaRecordSetItem item = Instantiate( recordSetItem ) as GachaRecordSetItem;
		item.Init( data, amount, level );
		return item.gameObject;
	}

	//---------------------------------------------------------------------
	// Data Event.
	//---------------------------------------------------------------------
	private void SetButtonEnable( bool enable )
	{
		// Includes inactive children, so sprites hidden now are tinted as well.
		UISprite[] sprites = this.groupCountinueButton.GetComponentsInChildren<UISprite>(true);
		Color col = enable ? Color.white : Color.gray;
		
		foreach( UISprite spr in sprites )
		{
			spr.color = col;
		}
		
		// Turning the collider off is what blocks taps; the white or gray tint is only the visual
		// cue.
		BoxCollider col2 = this.groupCountinueButton.GetComponent<BoxCollider>();
		col2.enabled = enable;
	}
	
	//---------------------------------------------------------------------
	// Execute event.
	//---------------------------------------------------------------------
	private void SetGetCPPlate( int getCP )
	{
		// No plate is created for zero or negative points, so EndGetCPPlate has nothing to remove.
		if( getCP > 0 )
		{
			cpGetPlate = CPGetPlate.Create( this.anchorGetCPPlate );
			cpGetPlate.ReqGetCPPlate( getCP, 40 );
		}
	}
	private void EndGetCPPlate()
	{
		if( this.cpGetPlate != null )
		{
			MenuUtility.Destroy( this.cpGetPlate.gameObject );
			this.cpGetPlate = null;
		}
	}
	//---------------------------------------------------------------------
	// Execute event.
	//---------------------------------------------------------------------
	private IEnumerator OnClickCancelButton()
	{
		// The plate is removed before the dialog is hidden, and the cancel coroutine runs on
		// GachaContent because coroutines stop on an inactive GameObject.
		EndGetCPPlate();
		this.gameObject.SetActive(false);
		gachaContent.StartCoroutine( gachaContent.RunPlayGachaCancel() );
		yield break;
	}
	
	// もう一度ガチャを回す
	private IEnumerator OnClickOnceAgainButton()
	{
		// 使用リソースを所持しているかどうか
		int ownNum = 0;
		// 友情ポイントの場合
		if( this.consumeItemId == GachaContent.FRIENDPOINT_ITEM_ID )
		{
			// Holdings are read from the pool that matches the stored consume item: friend points,
			// total crystals, or the item count.
			ownNum = GameManager.UserData.ReferenceValue.friend_point;
		}
		// クリスタルの場合
		else if( this.consumeItemId == GachaContent.CRYSTAL_ITEM_ID )
		{
			ownNum = GameManager.UserData.ReferenceValue.TotalCrystal;
		}
		// アイテムの場合
		else
		{
			ownNum = GameManager.GetItemCount( this.consumeItemId );
		}
		// If the player can't afford another play, the error dialog opens and this dialog stays
		// open and unchanged.
		if( this.gachaPrice > ownNum )
		{
			this.dialogError.InitConsumeItemError( playedGachaId, this.consumeItemId, this.gachaPrice, ownNum );
			yield break;
		}
		
		EndGetCPPlate();
		this.gameObject.SetActive(false);
		// Runs on GachaContent because this object was just deactivated; the stored price and
		// price-changed flag travel with the restart.
		gachaContent.StartCoroutine( gachaContent.PlayGachaRestart( playedGachaId, this.consumeItemId, this.gachaPrice, this.gachaPriceChanged ) );
	}
	
	// 単独ガチャ時に、決定
	private IEnumerator OnClickFirstGachaOkButton()
	{
		EndGetCPPlate();
		this.gameObject.SetActive(false);
		gachaContent.StartCoroutine( gachaContent.RunFirstGachaFinish() );
		yield break;
	}
}
