/*
 * Builds one gacha record in the gacha list menu. Init picks what a draw costs (held tickets,
 * friend points, crystals or an event item), sizes and skins the window, lays out the price as
 * digit sprites, and tints or enables the buttons. Setup3RowsLayout runs inside Init before the
 * window sprites are sized, because it changes windowHeight. SetPriceSprite places sprites
 * leftward from x and returns the leftmost offset, which Init halves to center groupPrice. The
 * click handlers pass on the values Init stored, and Update scrolls the description as a looping
 * marquee when it is wider than the banner.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
internal sealed class GachaRecordGacha : MonoBehaviour
{
	[SerializeField]
	private UISprite spriteWindowBase;
	[SerializeField]
	private UISprite spriteWindowBaseL;
	[SerializeField]
	private UISprite spriteWindowBaseR;
	[SerializeField]
	private UISprite spriteWindowFrame;
	[SerializeField]
	private GameObject groupBanner;
	[SerializeField]
	private ItemIconSetter itemIcon;
	[SerializeField]
	private UISprite spriteBannerBase;
	[SerializeField]
	private GameObject groupDescription;
	[SerializeField]
	private UILabel labelDescription1;
	[SerializeField]
	private UILabel labelDescription2;

	[SerializeField]
	private GameObject groupMultiGachaButton;
	[SerializeField]
	private GameObject groupMultiGachaPrice;
	[SerializeField]
	private UISprite spriteMultiGachaPriceIcon;
	[SerializeField]
	private UISprite[] spriteMultiGachaPriceNum;
	[SerializeField]
	private UISprite spriteMultiGachaPriceComma;
	[SerializeField]
	private UISprite spriteMultiGachaDe;
	[SerializeField]
	private UISprite[] spriteMultiGachaCountNum;
	[SerializeField]
	private UISprite spriteMultiGachaDoGacha;
	[SerializeField]
	private UISprite spriteMultiGachaFixedStamp;

	[SerializeField]
	private GameObject groupButton;
	[SerializeField]
	private UISprite spriteButtonBase;
	[SerializeField]
	private GameObject groupPrice;
	[SerializeField]
	private UISprite spritePriceIcon;
	[SerializeField]
	private UISprite[] spritePriceNum;
	[SerializeField]
	private UISprite spritePriceComma;
	[SerializeField]
	private UISprite spriteTicketText;
	[SerializeField]
	private UISprite spriteText;
	[SerializeField]
	private UISprite spriteGachaDe;
	[SerializeField]
	private UISprite[] spriteGachaCountNum;
	[SerializeField]
	private UISprite spriteGachaDoGacha;
	[SerializeField]
	private UISprite spriteFirstTime;
	[SerializeField]
	private UISprite spriteFriendPointDayFirst;
	[SerializeField]
	private UISprite spriteFriendPointDayAfter;
	[SerializeField]
	private UISprite spriteFriendPointDayTimes;
	[SerializeField]
	private UISprite spriteFriendPointDayNumber;
	[SerializeField]
	private UISprite spritePossibleCountBase;
	[SerializeField]
	private UILabel labelPossibleCount;
	[SerializeField]
	private GameObject groupPossibleCount;
	[SerializeField]
	private GameObject groupEventPossibleCount;
	[SerializeField]
	private GameObject groupEventButton;
	[SerializeField]
	private ItemIconSetter itemIconPrice;
	[SerializeField]
	private UILabel labelEventItemNameAmount;
	[SerializeField]
	private UILabel labelEventItemCountAmount;
	[SerializeField]
	private UILabel labelPriceEvent;
	[SerializeField]
	private GameObject groupButtonBase;

	[SerializeField]
	private GameObject groupCrystalTicketButton;
	[SerializeField]
	private GameObject groupCrystalTicketCount;
	[SerializeField]
	private ItemIconSetter itemIconCrystalTicket;
	[SerializeField]
	private UILabel labelCrystalTicketNameAmount;
	[SerializeField]
	private UILabel labelCrystalTicketCountAmount;
	[SerializeField]
	private UILabel labelPriceCrystalTicket;

	GachaContent gachaContent;
	GachaData gachaData;
	/// <summary>
	/// Item spent by a single draw; reset to 0 at the start of Init and set by the ticket or
	/// category checks.
	/// </summary>
	int consumeItemId;
	int price;
	/// <summary>
	/// True when the next single draw costs something different from the last draw played; a
	/// player's first draw always counts as unchanged.
	/// </summary>
	bool priceChanged;
	/// <summary>
	/// Multi-draw price; the multi button always sends it with the crystal item id.
	/// </summary>
	int priceMulti;

	/// <summary>
	/// Width of one description label plus a 40-unit gap. The two labels sit this far apart, and
	/// each jumps back by twice this once it scrolls past the left edge.
	/// </summary>
	float flowDescriptionW;
	bool isFlowDescription;
	float flowDescriptionRestTime;

	bool isUseTicket;
	bool isEventGacha;

	static readonly int WindowW = 686;
	static readonly int WindowH = 232;
	static readonly int BannerW = 648;

	/// <summary>
	/// Starts at the 2-row height; Setup3RowsLayout replaces it before Init sizes the window
	/// sprites.
	/// </summary>
	int windowHeight = WindowH;

	// 3Rows
	static readonly int WindowH_3Rows = 381;
	static readonly int ListRecordSpace = 20;
	static readonly int BannerY_3Rows = 113;
	static readonly int Description_3Rows = 50;
	static readonly int GachaButtonAndPossibleInfo_3Rows = -131;
	static readonly int GachaEventPossibleInfo_3Rows = -92;

	public void Init(GachaContent content,GachaData data,bool isIrregularIntervalRecord)
	{
		gachaContent = content;
		gachaData = data;
		int gachaId = gachaData.id;

		consumeItemId = 0;
		price = 0;
		priceMulti = 0;
		int ticket = 0;
		int ticketPrice = 0;

		if (gachaData.price_category == GachaPriceCategory.Event) {
			isEventGacha = true;
		}

		bool last3RowsLayout = false;

		// Last/StepUp(Row3) Layout
		if (data.HasMultiGacha()) {
			Setup3RowsLayout(data);
			last3RowsLayout = true;
		}

		// Only irregular records get their collider height set, with ListRecordSpace added to the
		// window height.
		if (isIrregularIntervalRecord) {
			if (last3RowsLayout) {
				MenuUtility.SetColliderH (this.gameObject, WindowH_3Rows + ListRecordSpace);
			} else {
				MenuUtility.SetColliderH (this.gameObject, WindowH + ListRecordSpace);
			}
		}

		if (gachaData.ticket_1_id > 0) {
			// Integer division turns held tickets into whole draws, for example 7 held with
			// ticket_1_num 3 gives 2 draws.
			int ticket1Num = GameManager.GetItemCount(gachaData.ticket_1_id);
			ticket1Num /= gachaData.ticket_1_num;
			if (ticket1Num > 0) {
				consumeItemId = gachaData.ticket_1_id;
				ticketPrice = gachaData.ticket_1_num;
			}
			ticket += ticket1Num;
		}

		if (gachaData.ticket_2_id > 0) {
			int ticket2Num = GameManager.GetItemCount(gachaData.ticket_2_id);
			ticket2Num /= gachaData.ticket_2_num;
			// Ticket 2 is chosen only when ticket 1 pays for no draw, but both counts add to
			// ticket. For example, 2 draws from ticket 1 and 1 from ticket 2 keep ticket 1 as the
			// cost and give 3 possible draws.
			if (ticket2Num > 0 && ticket == 0) {
				consumeItemId = gachaData.ticket_2_id;
				ticketPrice = gachaData.ticket_2_num;
			}
			ticket += ticket2Num;
		}

		isUseTicket = (consumeItemId > 0);

		// With no usable ticket the cost falls back on the price category. A Ticket category still
		// sets isUseTicket so the ticket layout shows, with ticketPrice left at 0.
		if (!isUseTicket) {
			if (gachaData.price_category == GachaPriceCategory.FriendPoint) {
				consumeItemId = GachaContent.FRIENDPOINT_ITEM_ID;
			} else if (gachaData.price_category == GachaPriceCategory.Crystal) {
				consumeItemId = GachaContent.CRYSTAL_ITEM_ID;
			} else if (gachaData.price_category == GachaPriceCategory.Ticket) {
				isUseTicket = true;
				if (gachaData.ticket_1_id > 0) {
					consumeItemId = gachaData.ticket_1_id;
				} else if (gachaData.ticket_2_id > 0) {
					consumeItemId = gachaData.ticket_2_id;
				} else {
					Debug.LogWarning ("Not Found PriceData & Ticket ID (GachaId: " + gachaId + " )");
				}
			} else if (gachaData.price_category == GachaPriceCategory.Event) {
				isEventGacha = true;
				consumeItemId = gachaData.ticket_1_id;
			} else {
				Debug.LogWarning ("Not Found GachaPriceCategory (GachaId: " + gachaId + " )");
			}
		}

		string windowBaseName = "BaseCrystalGachaNormal";
		string windowFrameName = "uiWindowFrame";

		// Crystal gachas use the limited-period base only when both start and end are enabled;
		// every category other than Crystal and Event uses the friend base.
		if (gachaData.price_category == GachaPriceCategory.Crystal) {
			if (gachaData.enableStartAt && gachaData.enableEndAt) {
				windowBaseName = "BaseCrystalGacha";
			}
		} else if (gachaData.price_category == GachaPriceCategory.Event) {
			windowBaseName = "BaseEventGacha";
			windowFrameName = "uiPanelFrameGold";
		} else {
			windowBaseName = "BaseFriendGacha";
		}
		// Width of each side strip: (686 - 648) / 2 = 19.
		int subW = (WindowW - BannerW) / 2;

		MenuUtility.ChangeSpriteTexture(spriteWindowBase, windowBaseName, WindowW, windowHeight);
		MenuUtility.ChangeSpriteTexture(spriteWindowBaseL, windowBaseName + "L", subW, windowHeight);
		MenuUtility.ChangeSpriteTexture(spriteWindowBaseR, windowBaseName + "R", subW, windowHeight);
		MenuUtility.ChangeSpriteTexture(spriteWindowFrame, windowFrameName, WindowW, windowHeight);

		int possibleCount = 0;

		// The order matters: Event is checked first, then held tickets, which override the
		// FriendPoint and Crystal branches.
		if (isEventGacha) {
			possibleCount = gachaContent.GetPossibleCount(gachaId, 1);
			price = gachaContent.GetPrice(gachaId, 1, false);
			priceMulti = 0;
			priceChanged = false;
			float cur_x = SetPriceSprite(GachaPriceCategory.Event, price, 0, true, 1, false);
			// SetPriceSprite returns a negative leftmost x, so shifting by half of it centers the
			// row; for example -120 moves the group to 60, spanning -60 to 60.
			MenuUtility.SetLocalPositionX(groupPrice, -cur_x / 2f);
			spriteBannerBase.color = new Color(86f / 255f, 97f / 255f, 176f / 255f);
			SetButtonEnable(possibleCount > 0, groupEventButton);
		} else if (isUseTicket) {
			// Here possibleCount is the total draws from both tickets and price is the ticket
			// count per draw of the chosen ticket.
			possibleCount = ticket;
			price = ticketPrice;
			priceMulti = gachaContent.GetPrice(gachaId, 0, true);
			priceChanged = false;
			float cur_x = SetPriceSprite(GachaPriceCategory.Ticket, price, 0, true, 1, false);
			MenuUtility.SetLocalPositionX(groupPrice, -cur_x / 2f);
			SetButtonEnable(possibleCount > 0, groupCrystalTicketButton);
		}
		else if (gachaData.price_category == GachaPriceCategory.FriendPoint)
		{
			int playedCount = gachaContent.GetGachaPlayedCount( gachaId );
			// playCount is the number of the next draw. For example, with playedCount 2,
			// priceChanged compares GetPrice for draw 3 with GetPrice for draw 2.
			int playCount = gachaContent.GetGachaPlayedCount( gachaId ) + 1;
			possibleCount = gachaContent.GetPossibleCount(gachaId, playCount);
			price = gachaContent.GetPrice(gachaId, playCount, false);
			priceMulti = 0;
			if (playedCount < 1) {
				priceChanged = false;
			} else {
				int price1 = gachaContent.GetPrice( gachaId, playedCount, false );
				priceChanged = !( price == price1 );
			}

			float cur_x = SetPriceSprite( GachaPriceCategory.FriendPoint, price, 0, true, playCount, false );
			MenuUtility.SetLocalPositionX( groupPrice, -cur_x / 2f );

			string spriteName = "uiButtonGacha";
			// The first draw gets its own button sprite.
			if( playCount == 1 ) {
				spriteName = "uiButtonGachaFirst";
			}
			MenuUtility.ChangeSpriteTexture( spriteButtonBase, spriteName );

			SetButtonEnable( possibleCount > 0 );
		}
		else if (gachaData.price_category == GachaPriceCategory.Crystal)
		{
			int playedCount = gachaContent.GetGachaPlayedCount( gachaId );
			int playCount = gachaContent.GetGachaPlayedCount( gachaId ) + 1;
			possibleCount = gachaContent.GetPossibleCount(gachaId, playCount);
			price = gachaContent.GetPrice(gachaId, playCount, false);

			priceMulti = gachaContent.GetPrice(gachaId, 0, true);

			bool discountFlag = gachaContent.GetDiscountFlag(gachaId, playCount, false);

			if (playedCount < 1) {
				priceChanged = false;
			} else {
				int price1 = gachaContent.GetPrice( gachaId, playedCount, false );
				priceChanged = !( price == price1 );
			}

			float cur_x = SetPriceSprite( GachaPriceCategory.Crystal, price, 0, true, playCount, discountFlag );
			MenuUtility.SetLocalPositionX( groupPrice, -cur_x / 2f );

			string spriteName = "uiButtonGachaOnes";
			MenuUtility.ChangeSpriteTexture(spriteButtonBase, spriteName);

			// The crystal button is enabled whatever possibleCount is.
			SetButtonEnable (true);
		}

		// RecordItemCountSetup fills the event or ticket labels and returns false otherwise, so
		// only Friend Point and Crystal records get this capped generic count.
		if (!RecordItemCountSetup()) {
			if (possibleCount > GachaContent.POSSIBLE_COUNT_MAX) {
				possibleCount = GachaContent.POSSIBLE_COUNT_MAX;
			}
			labelPossibleCount.text = MenuUtility.GetText ("C_MENU_GACHA_POSSIBLE_COUNT_2", possibleCount);
		}

		string str = string.Empty;
		if (!string.IsNullOrEmpty(gachaData.description))
			str += gachaData.description;

		//ガチャ期間テキスト：特別ルール(変動は都度変更情報を送ってもらう)
		if (gachaData.enableStartAt && gachaData.enableEndAt) {
			System.DateTime finishDateTime = gachaData.endAt;

			//ガチャ配列中身を探索
			ActiveGacha activeGacha = GachaDatabase.GetListToActiveGacha(gachaContent.activeGachas,data.id);

			if (activeGacha != null) {

				//ガチャ終了日時の変更対応
				if (activeGacha.endAt != null) {
					finishDateTime = (System.DateTime)activeGacha.endAt;
				}
			}

			// The end-date text follows the description after four spaces.
			str = str + "    " + MenuUtility.GetText("C_MENU_GACHA_PERIOD_FINISH", finishDateTime.Year, finishDateTime.Month, finishDateTime.Day, MenuUtility.GetDayOfWeekString(finishDateTime.DayOfWeek), finishDateTime.Hour, finishDateTime.Minute);
		}

		labelDescription1.text = str;
		labelDescription1.RenewWH();

		// Both labels carry the same text so the marquee loops without a gap.
		labelDescription2.text = str;
		labelDescription2.RenewWH();

		flowDescriptionW = MenuUtility.GetLabelW(labelDescription1) + 40f;
		// Scrolling starts only when the text plus gap is wider than the banner; otherwise the
		// second label stays hidden.
		isFlowDescription = flowDescriptionW > BannerW;
		MenuUtility.SetLocalPositionX(labelDescription1.gameObject, 0f);
		MenuUtility.SetLocalPositionX(labelDescription2.gameObject, flowDescriptionW);
		labelDescription2.gameObject.SetActive(isFlowDescription);

		// The marquee waits 3 seconds before it starts moving.
		flowDescriptionRestTime = 3f;

		itemIcon.ReqSet(gachaData);
	}

	/// <summary>
	/// Moves the banner, description, buttons and count groups to 3-row positions and shows the
	/// multi-draw button. It then builds the multi price row, with the digits and icon placed
	/// leftward from 0 and the count text placed rightward from 0, and picks the bonus stamp.
	/// </summary>
	private void Setup3RowsLayout(GachaData data)
	{
		windowHeight = WindowH_3Rows;

		MenuUtility.SetLocalPositionY(groupBanner, BannerY_3Rows);
		MenuUtility.SetLocalPositionY(groupDescription, Description_3Rows);

		groupMultiGachaButton.SetActive(true);
		groupButtonBase.SetActive(true);

		spritePossibleCountBase.gameObject.SetActive(false);

		MenuUtility.SetLocalPositionY(groupButton, GachaButtonAndPossibleInfo_3Rows);
		MenuUtility.SetLocalPositionY(groupEventButton, GachaButtonAndPossibleInfo_3Rows);
		MenuUtility.SetLocalPositionX(groupButton, 107f);

		MenuUtility.SetLocalPositionX(groupPossibleCount, -218f);
		MenuUtility.SetLocalPositionY(groupPossibleCount, GachaButtonAndPossibleInfo_3Rows);

		MenuUtility.SetLocalPositionY(groupEventPossibleCount, GachaEventPossibleInfo_3Rows);

		// The price GetPrice gives with the multi flag set, shown as the multi-draw price.
		int priceOne = gachaContent.GetPrice(data.id, 0, true);


		//===========================================
		// Layout Price
		//===========================================

		int posX = 0;
		int offset = 0;
		bool comma = false;
		// Width of everything placed left of 0 in the price row: the digits plus the icon.
		int norma = 0;
		int posW = 0;

		// Norma
		offset = posX;
		for (int i = 0; i < spriteMultiGachaPriceNum.Length; i++) {
			spriteMultiGachaPriceNum[i].gameObject.SetActive(false);
		}
		spriteMultiGachaPriceComma.gameObject.SetActive(false);
		int conditionPrice = priceOne;
		int pos = 0;
		// Digits come out least significant first, each placed left of the one before, so 1500
		// yields 0, 0, 5, 1 from right to left. A price of 0 still shows one digit. The digit
		// count must fit spriteMultiGachaPriceNum.
		while (true) {
			if (comma && ((pos > 0) && ((pos % 3) == 0))) {
				spriteMultiGachaPriceComma.gameObject.SetActive(true);
				offset -= spriteMultiGachaPriceComma.width;
				MenuUtility.SetLocalPositionX(spriteMultiGachaPriceComma.gameObject, offset);
			}
			int num = conditionPrice % 10;
			spriteMultiGachaPriceNum[pos].gameObject.SetActive(true);
			spriteMultiGachaPriceNum[pos].spriteName = "Price" + num;
			spriteMultiGachaPriceNum[pos].MakePixelPerfect();
			offset -= spriteMultiGachaPriceNum[pos].width;
			MenuUtility.SetLocalPositionX(spriteMultiGachaPriceNum[pos].gameObject, offset);
			conditionPrice /= 10;

			if (conditionPrice == 0) {
				break;
			}
			pos++;
		}

		spriteMultiGachaPriceIcon.gameObject.SetActive(true);
		spriteMultiGachaPriceIcon.MakePixelPerfect();
		offset -= spriteMultiGachaPriceIcon.width;
		MenuUtility.SetLocalPositionX(spriteMultiGachaPriceIcon.gameObject, offset);

		// offset ends negative, so its absolute value is the width of the left part.
		norma = System.Math.Abs(offset);

		// Multi Gacha Price
		offset = posX;

		spriteMultiGachaDe.gameObject.SetActive(true);
		offset += spriteMultiGachaDe.width;

		conditionPrice = data.multi_play_num;
		pos = 0;

		// pos indexes spriteMultiGachaCountNum, so multi_play_num must not have more digits than
		// that array holds.
		while (true) {
			int num = conditionPrice % 10;
			spriteMultiGachaCountNum[pos].gameObject.SetActive(true);
			spriteMultiGachaCountNum[pos].spriteName = "Price" + num;
			spriteMultiGachaCountNum[pos].MakePixelPerfect();
			MenuUtility.SetLocalPositionX(spriteMultiGachaCountNum[pos].gameObject, offset);
			offset += spriteMultiGachaCountNum[pos].width;
			conditionPrice /= 10;

			if (conditionPrice == 0) {
				break;
			}
			pos++;
		}

		MenuUtility.SetLocalPositionX(spriteMultiGachaDoGacha.gameObject, offset);
		spriteMultiGachaDoGacha.gameObject.SetActive(true);
		offset += spriteMultiGachaDoGacha.width;

		posW = offset;

		// Half the difference of the two widths, for example norma 120 and posW 200 give -40.
		int startX = (norma - posW) / 2;

		MenuUtility.SetLocalPositionX(groupMultiGachaPrice.gameObject, startX);


		//===========================================
		// Layout Stamp
		//===========================================

		string multiBonusStampName = string.Empty;
		// Only the two listed rarities get a stamp; any other value hides it.
		switch( data.multi_bonus_rarity ) {
			case GachaBonusRarity.MoreThanSRare:
				multiBonusStampName = "uiButtonGachaDraStampS";
				break;
			case GachaBonusRarity.MoreThanSSRare:
				multiBonusStampName = "uiButtonGachaDraStampSS";
				break;
		}
		if (!string.IsNullOrEmpty(multiBonusStampName)) {
			spriteMultiGachaFixedStamp.spriteName = multiBonusStampName;
			spriteMultiGachaFixedStamp.MakePixelPerfect();
			spriteMultiGachaFixedStamp.gameObject.SetActive (true);
		} else {
			spriteMultiGachaFixedStamp.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Refreshes the item name, held amount and price labels for event and ticket records and
	/// returns true; returns false for other records so Init writes the generic possible-count
	/// label. It reads consumeItemId and price, so it needs Init to have run first.
	/// </summary>
	public bool RecordItemCountSetup()
	{
		bool ret = true;
		
		if( isEventGacha )
		{//イベントガチャ専用
			//所持数更新
			
			//初期データ読み込み
			ItemData data = Database<ItemDatabase, ItemData>.Get(consumeItemId);
			labelEventItemNameAmount.text = data.name;

			labelEventItemCountAmount.text = MenuUtility.GetText("C_MENU_GACHA_EVENT_ITEM_AMOUNT", GameManager.GetItemCount(consumeItemId));
			labelPriceEvent.text = MenuUtility.GetText("C_MENU_GACHA_PRICE_EVENT", price);
		}
		else if( isUseTicket )
		{
			//所持数更新
			
			//初期データ読み込み
			ItemData data = Database<ItemDatabase, ItemData>.Get(consumeItemId);
			labelCrystalTicketNameAmount.text = data.name;
			
			labelCrystalTicketCountAmount.text = MenuUtility.GetText("C_MENU_GACHA_EVENT_ITEM_AMOUNT", GameManager.GetItemCount(consumeItemId));
			labelPriceCrystalTicket.text = MenuUtility.GetText("C_MENU_GACHA_PRICE_EVENT", price);
		}
		else
		{
			ret = false;
		}
		
		return ret;
	}

	/// <summary>
	/// Once the rest time runs out, both labels move left by 64 units per second. A label that
	/// passes -flowDescriptionW jumps right by twice that width, behind the other one; for example,
	/// with a width of 800, -801 becomes 799.
	/// </summary>
	void Update()
	{
		float delta = Time.deltaTime;

		if (isFlowDescription) {
			if (flowDescriptionRestTime > 0f) {
				flowDescriptionRestTime -= delta;
			} else {
				float x;
				float speed = -64f * delta;

				x = labelDescription1.transform.localPosition.x + speed;
				if (x < -flowDescriptionW) {
					x += (flowDescriptionW * 2f);
				}
				MenuUtility.SetLocalPositionX(labelDescription1.gameObject, x);

				x = labelDescription2.transform.localPosition.x + speed;
				if (x < -flowDescriptionW) {
					x += (flowDescriptionW * 2f);
				}
				MenuUtility.SetLocalPositionX(labelDescription2.gameObject, x);
			}
		}
	}

	/// <summary>
	/// Returns INVALID_ID before Init has stored data.
	/// </summary>
	internal int GetGachaId()
	{
		if (gachaData != null) {
			return gachaData.id;
		}

		return GlobalDefinition.INVALID_ID;
	}
	
	/// <summary>
	/// Hides every single-draw price sprite and all three button groups, then shows the group for
	/// the category and places the sprites leftward from x. It returns the leftmost offset reached.
	/// For Event and Ticket only spriteText moves that offset; their labels and item icons are set
	/// elsewhere.
	/// </summary>
	int SetPriceSprite(GachaPriceCategory category, int price, int x, bool comma, int playCount, bool isDiscount)
	{
		int ret_x = x;

		for (int i = 0; i < spritePriceNum.Length; i++) {
			spritePriceNum[i].gameObject.SetActive(false);
		}
		spritePriceComma.gameObject.SetActive(false);
		spriteGachaDe.gameObject.SetActive(false);
		for (int i = 0; i < spriteGachaCountNum.Length; i++) {
			spriteGachaCountNum[i].gameObject.SetActive(false);
		}

		spriteGachaDoGacha.gameObject.SetActive(false);

		spriteTicketText.gameObject.SetActive(false);
		spriteFirstTime.gameObject.SetActive(false);
		spriteFriendPointDayFirst.gameObject.SetActive(false);
		spriteFriendPointDayAfter.gameObject.SetActive(false);
		spriteFriendPointDayTimes.gameObject.SetActive(false);
		spriteFriendPointDayNumber.gameObject.SetActive(false);

		spriteText.gameObject.SetActive(true);
		ret_x -= spriteText.width;
		MenuUtility.SetLocalPositionX(spriteText.gameObject, ret_x);

		groupButton.gameObject.SetActive(false);
		groupPossibleCount.gameObject.SetActive(false);

		groupEventButton.gameObject.SetActive(false);
		groupEventPossibleCount.gameObject.SetActive(false);

		groupCrystalTicketButton.gameObject.SetActive(false);
		groupCrystalTicketCount.gameObject.SetActive(false);

		int gachaId = GetGachaId();
		// This local lookup shadows the field and is used for the event icon's ticket id.
		GachaData gachaData = Database<GachaDatabase, GachaData>.Get(gachaId);

		if (category == GachaPriceCategory.Event) {
			groupEventButton.gameObject.SetActive(true);
			groupEventPossibleCount.gameObject.SetActive(true);
		} else if (category == GachaPriceCategory.Ticket) {
			groupCrystalTicketButton.gameObject.SetActive(true);
			groupCrystalTicketCount.gameObject.SetActive(true);
		} else if (category == GachaPriceCategory.FriendPoint){
			groupButton.gameObject.SetActive(true);
			groupPossibleCount.gameObject.SetActive(true);

			// With comma set, a comma goes before every fourth digit, so 1200 is placed as 0, 0,
			// 2, comma, 1 from right to left.
			int conditionPrice = price;
			int index = 0;
			while (true) {
				if (comma && ((index > 0) && ((index % 3) == 0))) {
					spritePriceComma.gameObject.SetActive(true);
					ret_x -= spritePriceComma.width;
					MenuUtility.SetLocalPositionX(spritePriceComma.gameObject, ret_x);
				}
				int num = conditionPrice % 10;
				spritePriceNum[index].gameObject.SetActive(true);
				spritePriceNum[index].spriteName = "Price" + num;
				spritePriceNum[index].MakePixelPerfect(); //今後このメソッドコストの低下がなさそうなため、なるべくはStartにて全てのSpriteを取得して処理すべき
				ret_x -= spritePriceNum[index].width;
				MenuUtility.SetLocalPositionX(spritePriceNum[index].gameObject, ret_x);
				conditionPrice /= 10;

				if (conditionPrice == 0) {
					break;
				}
				index++;
			}
		}
		else {
			spriteText.gameObject.SetActive(false);
			groupButton.gameObject.SetActive(true);
			groupPossibleCount.gameObject.SetActive(true);

			// The Crystal row drops spriteText and restarts at x. From left to right it reads
			// icon, price digits, De, 1, DoGacha, with the draw count fixed at 1.
			ret_x = x;
			spriteGachaDoGacha.gameObject.SetActive(true);
			ret_x -= spriteGachaDoGacha.width;
			MenuUtility.SetLocalPositionX(spriteGachaDoGacha.gameObject, ret_x);

			spriteGachaCountNum[0].gameObject.SetActive(true);
			spriteGachaCountNum[0].spriteName = "Price" + 1; 
			spriteGachaCountNum[0].MakePixelPerfect(); 
			ret_x -= spriteGachaCountNum[0].width;
			MenuUtility.SetLocalPositionX(spriteGachaCountNum[0].gameObject, ret_x);

			spriteGachaDe.gameObject.SetActive(true);
			ret_x -= spriteGachaDe.width;
			MenuUtility.SetLocalPositionX(spriteGachaDe.gameObject, ret_x);

			int conditionPrice = price;
			int index = 0;
			while (true) {

				int num = conditionPrice % 10;
				spritePriceNum[index].gameObject.SetActive(true);
				spritePriceNum[index].spriteName = "Price" + num;
				spritePriceNum[index].MakePixelPerfect(); //今後このメソッドコストの低下がなさそうなため、なるべくはStartにて全てのSpriteを取得して処理すべき
				ret_x -= spritePriceNum[index].width;
				MenuUtility.SetLocalPositionX(spritePriceNum[index].gameObject, ret_x);
				conditionPrice /= 10;

				if (conditionPrice == 0) {
					break;
				}
				index++;
			}
		}

		spritePriceIcon.gameObject.SetActive(false);
		string iconName = string.Empty;
		switch (category) {
		case GachaPriceCategory.Crystal:
			iconName = "IconCrystal";
			break;
		case GachaPriceCategory.FriendPoint:
			iconName = "IconFriend";
			break;
		case GachaPriceCategory.Ticket:
			break;
		case GachaPriceCategory.Event:
			break;
		}

		// Only Crystal and FriendPoint get a sprite icon that takes up width; Event and Ticket
		// show an item icon instead.
		if (!string.IsNullOrEmpty(iconName)) {
			spritePriceIcon.gameObject.SetActive(true);
			spritePriceIcon.spriteName = iconName;
			spritePriceIcon.MakePixelPerfect(); //今後このメソッドコストの低下がなさそうなため、なるべくはStartにて全てのSpriteを取得して処理すべき
			ret_x -= spritePriceIcon.width;
			MenuUtility.SetLocalPositionX(spritePriceIcon.gameObject, ret_x);
		} else if (category == GachaPriceCategory.Event) {
			itemIconPrice.ReqSet(gachaData.ticket_1_id);
		} else if (category == GachaPriceCategory.Ticket) {
			itemIconCrystalTicket.ReqSet(consumeItemId);
		}

		switch (category) {
		case GachaPriceCategory.Crystal:
			break;
		case GachaPriceCategory.FriendPoint:
			// Friend-point day label: draw 1 gets the first-time sprite, draws 2 to 7 the times
			// sprite with a single digit sprite of playCount, and draw 8 and later the after
			// sprite.
			if (playCount == 1) {
				spriteFriendPointDayFirst.gameObject.SetActive(true);
				ret_x -= spriteFriendPointDayFirst.width;
				MenuUtility.SetLocalPositionX(spriteFriendPointDayFirst.gameObject, ret_x);
			}
			else if( playCount < 8 ) {
				spriteFriendPointDayTimes.gameObject.SetActive(true);
				ret_x -= spriteFriendPointDayTimes.width;
				MenuUtility.SetLocalPositionX(spriteFriendPointDayTimes.gameObject, ret_x);

				spriteFriendPointDayNumber.spriteName = "Price" + playCount; 
				spriteFriendPointDayNumber.gameObject.SetActive(true);
				ret_x -= spriteFriendPointDayNumber.width;
				MenuUtility.SetLocalPositionX(spriteFriendPointDayNumber.gameObject, ret_x);
			}
			else if( playCount >= 8 ) {
				spriteFriendPointDayAfter.gameObject.SetActive(true);
				ret_x -= spriteFriendPointDayAfter.width;
				MenuUtility.SetLocalPositionX(spriteFriendPointDayAfter.gameObject, ret_x);
			}
			
			break;

		case GachaPriceCategory.Event:
		case GachaPriceCategory.Ticket:
			break;
		}


		
		return ret_x;
	}

	void SetButtonEnable(bool enable)
	{
		SetButtonEnable (enable, groupButton);
	}

	/// <summary>
	/// Tints every child sprite of the button, including inactive ones, white or gray, and switches
	/// its BoxCollider, which the button must have.
	/// </summary>
	void SetButtonEnable(bool enable, GameObject button)
	{
		UISprite[] sprites = button.GetComponentsInChildren<UISprite>(true);
		Color c = enable ? Color.white : Color.gray;
		foreach (UISprite sprite in sprites) {
			sprite.color = c;
		}

		BoxCollider collider = button.GetComponent<BoxCollider>();
		collider.enabled = enable;
	}

	void OnClickPlayGachaButton() {
		if (gachaContent != null) {
			gachaContent.OnClickPlayGachaButton(gachaData, consumeItemId, price, priceChanged);
		}
	}

	/// <summary>
	/// The multi draw is always charged as crystals at priceMulti, with no price-change flag.
	/// </summary>
	void OnClickPlayMultiGachaButton() {
		if (gachaContent != null) {
			gachaContent.OnClickPlayMultiGachaButton (gachaData, GachaContent.CRYSTAL_ITEM_ID, priceMulti, false);
		}
	}

	void OnClickPlayEventGachaButton()
	{
		if( gachaContent != null )
		{
			gachaContent.OnClickPlayEventGachaButton(gachaData, consumeItemId, price, priceChanged);
		}
	}

	/// <summary>
	/// Logs, waits for the detail coroutine run on gachaContent, then logs again.
	/// </summary>
	IEnumerator OnClickGachaDetailButton()
	{
		_Log.W( "GachaRecordGacha.OnClickGachaDetailButton() S" );
		if( gachaContent != null )
		{
			yield return gachaContent.StartCoroutine( gachaContent.OnClickDetailButton( gachaData ) );
		}
		_Log.W( "GachaRecordGacha.OnClickGachaDetailButton() E" );
	}
}
