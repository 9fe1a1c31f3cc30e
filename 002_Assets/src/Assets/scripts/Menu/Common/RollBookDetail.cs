/*
 * Shows a login-bonus detail window for a single day in one of two layouts, chosen by menu: the 卯月
 * share window or the campaign share window. SetMenu must run before init, because init, RunInit,
 * ReqDisp and the IsDisp*End checks all branch on menu. init stores the item list, friend point,
 * day, distribution and depth, turns on the background sprites for the distribution, raises all
 * widget depths, and starts RunInit. RunInit sets the texts, rebuilds a RecordList of
 * LoginBonusRecordItem rows, resizes the backgrounds and list mask, plays the show tween while the
 * menu content's control is disabled, and then restores control. Closing goes through RunEnd,
 * which hides the window and calls target.OnClickShareCloseButton.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
internal sealed class RollBookDetail : MonoBehaviour, IMenuDisp
{
	// 共通.
	internal static readonly string PREFAB_NAME = "Menu/Common/RollBook/RollBookDetail";

	[SerializeField]
	private MenuTween	tweenShareWindow;		// シェアウィンド.
	[SerializeField]
	private UILabel		labelPanelTitle;		// タイトル.
	[SerializeField]
	private UILabel		labelPanelDetail;		// リスト下に大当たりの文.
	[SerializeField]
	private UILabel		labelPanelFriendPoint;	// 友好度ラベル.
	[SerializeField]
	private UISprite	spriteBgBlue;			// 青.
	[SerializeField]
	private UISprite	spriteBgBlack;			// 黒.
	[SerializeField]
	private UISprite	spriteListMask;			// list領域.

	[SerializeField]
	private GameObject      friendPointGroup;   // 友好度アイテムのグループ.
	[SerializeField]
	private GameObject      shortLayoutMover;   // 動かす対象になる、短い版のレイアウトのルートオブジェ.
	[SerializeField]
	private GameObject      buttonClose;        // とじるボタン.

	[SerializeField]
	private UIAtlas					atlas;	// 共通で使用しているアトラス.

	[SerializeField]
	private LoginBonusRecordItem loginBonusRecordItemPrefab;	// ログインボーナスの日付：報酬リスト用のプレハブ.

	[SerializeField]
	private MenuTween				tweenCampaignShareWindow;		// キャンペーンのシェアウィンド.
	[SerializeField]
	private UILabel					labelPanelCampaignTitle;		// キャンペーンのタイトル.
	[SerializeField]
	private UILabel					labelPanelCampaignDetail;		// キャンペーンのリスト下に大当たりの文.
	[SerializeField]
	private UISprite				spriteCampaignBgBlue;			// キャンペーンの青.
	[SerializeField]
	private UISprite				spriteCampaignBgBlack;			// キャンペーンの黒.



    internal RollBook target;
	internal RollBook.MENU menu;
	
	private RecordList recordDetailList;
	
	
	/** 受信したデータリスト */
	private List<ItemData>			loginBonusItemDatas;
	/** 受信した友好度 */
	private int loginBonusFriendPoint;	
	/** 何日目か */
	private int day;
	/** セットされた階層 */
	private int depth;
	/** 表示種別 */
	private DISTRIBUTION distribution;

	/// <summary>
	/// NOT_RECEIVED is an alias with the same value as FUTURE, so every switch case for FUTURE also
	/// handles NOT_RECEIVED.
	/// </summary>
	internal enum DISTRIBUTION
	{
		OLD,
		FUTURE,
		TODAY,
		NOT_RECEIVED = FUTURE
	}
	/// <summary>
	/// One reward row. amount is the friend point value and time is the receive time; both are
	/// passed unchanged to LoginBonusRecordItem.Init.
	/// </summary>
	internal sealed class ItemData
	{
		internal int item_id;		// ItemID.
		internal int quantity;		// 個数.
		internal int amount;	    // 友好度.
		internal string time;		// 受け取った時間 (yyyymmdd hh-mm-ss).
	}
	
	// プレハブ生成.
	internal static RollBookDetail Create( GameObject parent )
	{
		return MenuUtility.CreateFromPrefab<RollBookDetail>( parent, PREFAB_NAME );
	}
	
	
	// 初期化.
	internal void init(List<ItemData> loginBonusItemDatas, int friendPoint, int day, DISTRIBUTION distribution, int depth)
	{
		// SetMenu has to be called before this, because the sprites to enable and the later layout
		// both depend on menu. The item list is kept by reference, not copied.
		_Log.R("RollBookDetail.init S:day" + day);
		this.loginBonusItemDatas = loginBonusItemDatas;	//RecordListがアイテムデータ必須
		this.loginBonusFriendPoint = friendPoint;
		this.day = day;
		this.distribution = distribution;
		this.depth = depth;
		
		this.gameObject.SetActive(true);
		
		// Only the background sprites and the detail label for the chosen layout change here. OLD
		// shows the black background, while FUTURE and TODAY show blue; only TODAY shows the
		// detail label.
		if(menu == RollBook.MENU.卯月)
		{
			tweenShareWindow.gameObject.SetActive(true);
			switch(distribution)
			{
			case DISTRIBUTION.OLD:
				spriteBgBlue.gameObject.SetActive(false);
				spriteBgBlack.gameObject.SetActive(true);
				labelPanelDetail.gameObject.SetActive(false);
				break;
			case DISTRIBUTION.FUTURE:
				spriteBgBlue.gameObject.SetActive(true);
				spriteBgBlack.gameObject.SetActive(false);
				labelPanelDetail.gameObject.SetActive(false);
				break;
			case DISTRIBUTION.TODAY:
				spriteBgBlue.gameObject.SetActive(true);
				spriteBgBlack.gameObject.SetActive(false);
				labelPanelDetail.gameObject.SetActive(true);
				break;
			}
		}
		else
		{
			tweenCampaignShareWindow.gameObject.SetActive(true);
			switch(distribution)
			{
			case DISTRIBUTION.OLD:
				spriteCampaignBgBlue.gameObject.SetActive(false);
				spriteCampaignBgBlack.gameObject.SetActive(true);
				labelPanelCampaignDetail.gameObject.SetActive(false);
				break;
			case DISTRIBUTION.FUTURE:
				spriteCampaignBgBlue.gameObject.SetActive(true);
				spriteCampaignBgBlack.gameObject.SetActive(false);
				labelPanelCampaignDetail.gameObject.SetActive(false);
				break;
			case DISTRIBUTION.TODAY:
				spriteCampaignBgBlue.gameObject.SetActive(true);
				spriteCampaignBgBlack.gameObject.SetActive(false);
				labelPanelCampaignDetail.gameObject.SetActive(true);
				break;
			}
		}

		//深度を調整する
		UISprite[] sprites = gameObject.GetComponentsInChildren<UISprite>(true);
		// Adds depth to every UISprite and UILabel below this object, including inactive ones. For
		// example, a label at depth 3 with depth 100 ends at 103. This is added to the current
		// value, not set.
		UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>(true);
		foreach (UISprite sprite in sprites)
		{
			sprite.depth += depth;
		}
		foreach (UILabel label in labels)
		{
			label.depth += depth;
		}
		// The rest of the setup runs as a coroutine across several frames, so init returns before
		// the list is filled.
		StartCoroutine(RunInit());
		_Log.W("RollBookDetail.init E:day" + day);
	}
	
	/// <summary>
	/// Waits one frame after each structural step (list creation, list init, adding rows) before it
	/// measures or positions anything that depends on them.
	/// </summary>
	internal IEnumerator RunInit()
	{
		_Log.R("RollBookDetail.RunInit() S");
		
		// Control of the current LoginBonusContent is turned off while the window builds and
		// animates, and it is given back at the end only if such content was found.
		LoginBonusContent loginBonusContent = MenuUtility.GetNowMenuContent() as LoginBonusContent;
		if(loginBonusContent != null)
		{
			loginBonusContent.SetControl(false);
		}
		
        if (menu == RollBook.MENU.卯月)
        {
	        switch(distribution)
			{
			case DISTRIBUTION.OLD:
            	labelPanelTitle.text = MenuUtility.GetText("C_MENU_LOGINBONUS_DAY_TEXT_RECEIVE", new object[]{day});
            	labelPanelFriendPoint.text = MenuUtility.GetText("C_MENU_LOGINBONUS_EVERYDAY", new object[]{loginBonusFriendPoint});
            	friendPointGroup.SetActive(true);
				break;
			case DISTRIBUTION.FUTURE:
            	labelPanelTitle.text = MenuUtility.GetText("C_MENU_LOGINBONUS_DAY_TEXT", new object[]{day});
            	labelPanelFriendPoint.text = MenuUtility.GetText("C_MENU_LOGINBONUS_EVERYDAY", new object[]{loginBonusFriendPoint});
            	friendPointGroup.SetActive(true);
				break;
			case DISTRIBUTION.TODAY:
            	labelPanelTitle.text = MenuUtility.GetText("C_MENU_LOGINBONUS_DAY_TEXT_ACQUISITION", new object[]{day});
            	labelPanelFriendPoint.text = MenuUtility.GetText("C_MENU_LOGINBONUS_EVERYDAY", new object[]{loginBonusFriendPoint});
            	friendPointGroup.SetActive(true);
				break;
			}
			// Any earlier list is destroyed and a new one is made under the active window, so
			// calling it again does not stack rows.
			if(recordDetailList != null)
			{
				UnityEngine.Object.Destroy(recordDetailList.gameObject);
			}
			recordDetailList = RecordList.Create(tweenShareWindow.gameObject);
			MenuUtility.SetLocalPositionXY(recordDetailList.gameObject, 119.0f, 0f);

			yield return 0;
			// A null or empty item list uses the short layout: the title at y 94, 280-high
			// backgrounds, and shortLayoutMover raised to 150. The list and its mask are hidden.
			if( loginBonusItemDatas == null || loginBonusItemDatas.Count <= 0){
				//---------------------------------- アイテムリストが空の場合の処理 ここから.
				labelPanelTitle.transform.localPosition = new Vector3(labelPanelTitle.transform.localPosition.x, 94.0f, labelPanelTitle.transform.localPosition.z);
				//BG大きさ
				spriteBgBlue.height = 280;
				spriteBgBlack.height = 280;
				spriteBgBlue.transform.localPosition = new Vector3(0.0f, -14.0f, 0.0f);
				spriteBgBlack.transform.localPosition = new Vector3(0.0f, -14.0f, 0.0f);
				
				shortLayoutMover.transform.localPosition = new Vector3(0.0f, 150.0f, 0.0f);
				this.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				
				//List表示なし
				recordDetailList.gameObject.SetActive(false);
				spriteListMask.enabled = false;

			}else{
				//---------------------------------- アイテムリストがある場合の処理 ここから.
				labelPanelTitle.transform.localPosition = new Vector3(labelPanelTitle.transform.localPosition.x, 244.0f, labelPanelTitle.transform.localPosition.z);
				
				//BG大きさ
				if( distribution == DISTRIBUTION.TODAY ){
					spriteBgBlue.height = 581;
					spriteBgBlack.height = 581;
					spriteBgBlue.transform.localPosition = new Vector3(0.0f, -14.0f, 0.0f);
					spriteBgBlack.transform.localPosition = new Vector3(0.0f, -14.0f, 0.0f);
					
					buttonClose.transform.localPosition = new Vector3(0.0f, -240.0f, 0.0f);  //とじるボタンに大当たり文が被らないようにする
					this.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f); 
				}else{
					spriteBgBlue.height = 550;
					spriteBgBlack.height = 550;
					spriteBgBlue.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
					spriteBgBlack.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
					
					buttonClose.transform.localPosition = new Vector3(0.0f, -210.0f, 0.0f);
					this.transform.localPosition = new Vector3(0.0f, -30.0f, 0.0f); 
				}
				shortLayoutMover.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f); 
				
				//リスト表示
				float listHeight = 310; 
				// The visible list height is 310 for up to two rows and 205 for three or more.
				if( loginBonusItemDatas.Count > 2 ){
					listHeight = 205; 
				}
				if(distribution == DISTRIBUTION.TODAY)
				{
					//大当たりの文が表示されるので、スクロールバーは表示しない
					UIAtlas work_atlas = atlas;
					// For TODAY with at most two rows, InitInside is given a null atlas instead of
					// the shared one.
					if(loginBonusItemDatas.Count <= 2){
						work_atlas = null;
					}
					recordDetailList.InitInside(this.gameObject, work_atlas, 
                        101.0f, new Rect(10.0f, -210.0f, 702.0f, listHeight), new Rect(224f, 210f, 11f, listHeight), depth + 5);
				}
				else
				{
					recordDetailList.InitInside(this.gameObject, atlas, 
                        101.0f, new Rect(10.0f, -210.0f, 702.0f, listHeight), new Rect(224f, 210f, 11f, listHeight), depth + 5);
				}
				yield return 0;
				
				//アイテムをセットする
				for(int i = 0; i<loginBonusItemDatas.Count; i++){
					// Each row is cloned from loginBonusRecordItemPrefab and set up with depth +
					// 2, below the list's own depth + 5.
					LoginBonusRecordItem record = Utility.Instantiate<LoginBonusRecordItem>(this.gameObject, loginBonusRecordItemPrefab.gameObject);
					ItemData work_data_item = loginBonusItemDatas[i];
					// Looks up the item definition by item_id from the item database.
					DataBasis itemData = Database<ItemDatabase, global::ItemData>.Get(work_data_item.item_id);
					
					record.gameObject.SetActive(true);
					record.Init(itemData, work_data_item.quantity, work_data_item.amount, null, work_data_item.time, depth+2, distribution);
					recordDetailList.AddRecord(record);
				}
				
				yield return 0;
				
				//BGサイズ調整 詳細ウィンドウが生成された後に行うこと.
				int cnt = 0;
				// cnt is the number of rows the mask covers, capped at 2; it is at least 1 here
				// because this branch needs a non-empty list.
				if( loginBonusItemDatas.Count < 2 ){
					cnt = loginBonusItemDatas.Count;
				}else{
					cnt = 2;
				}
				int listHeight2 = 0;
				if( loginBonusItemDatas.Count > 2 ){
					listHeight2 = 6;
				}
				spriteListMask.enabled = true;
				
				// For example, one row gives 101 - 5 + 20 = 116, two rows give 217, and three or
				// more add the 6 extra to give 223.
				spriteListMask.height = 101 * cnt - 5 + 20 + listHeight2;//本来は行数　* リストサイズ(101) - ５外のサイズずれ + edit * 20  + listHeight2
				
				int index = 0;
				// The mask is aligned to the first row when one row is shown, and to the second
				// row otherwise.
				if( cnt == 1 ){
					index = 0;
				}else{
					index = 1;
				}
				float cx = 0.0f;
				// With two rows, 50.5 (half of the 101 row height) moves the mask centre up from
				// the second row to the middle of both rows.
				if( cnt % 2 == 0){
					cx = 50.5f;	//リストの個数が偶数のとき
				}else{
					cx = 0.0f;
				}
				
				// The mask's y is taken from a row's local y, which is why this must wait for the
				// frame after the rows are added.
				spriteListMask.transform.localPosition = new Vector3( spriteListMask.transform.localPosition.x, recordDetailList.GetList()[index].transform.localPosition.y + cx + listHeight2/2f, spriteListMask.transform.localPosition.z );
			}	
		}
		else
		{
			// The campaign layout always shows the detail text and uses a fixed 105-high list. If
			// there are no items, it skips list init and leaves the sizes unchanged.
			labelPanelCampaignDetail.text = MenuUtility.GetText("C_MENU_LOGINBONUS_DETAIL");
			switch(distribution)
			{
			case DISTRIBUTION.OLD:
				labelPanelCampaignTitle.text = MenuUtility.GetText("C_MENU_LOGINBONUS_DAY_TEXT_RECEIVE", new object[]{day});
				break;
			case DISTRIBUTION.FUTURE:
				labelPanelCampaignTitle.text = MenuUtility.GetText("C_MENU_LOGINBONUS_DAY_TEXT", new object[]{day});
				break;
			case DISTRIBUTION.TODAY:
				labelPanelCampaignTitle.text = MenuUtility.GetText("C_MENU_LOGINBONUS_DAY_TEXT_ACQUISITION", new object[]{day});
				break;
			}
			if(recordDetailList != null)
			{
				UnityEngine.Object.Destroy(recordDetailList.gameObject);
			}
			recordDetailList = RecordList.Create(tweenCampaignShareWindow.gameObject);
			MenuUtility.SetLocalPositionXY(recordDetailList.gameObject, 119.0f, -114f);
			
			yield return 0;
			
			// Unlike the 卯月 branch, the list here is placed at y -114 and its size does not change
			// with the item count.
			if( loginBonusItemDatas != null && loginBonusItemDatas.Count > 0){
				recordDetailList.InitInside(this.gameObject, atlas, 
                    101.0f, new Rect(10.0f, -210.0f, 702.0f, 105f), new Rect(224f, 210f, 11f, 105f), depth + 5);
				yield return 0;
				
				//アイテムをセットする
				for(int i = 0; i<loginBonusItemDatas.Count; i++){
					LoginBonusRecordItem record = 
						Utility.Instantiate<LoginBonusRecordItem>(this.gameObject, loginBonusRecordItemPrefab.gameObject);
					ItemData work_data_item = loginBonusItemDatas[i];
					DataBasis itemData = Database<ItemDatabase, global::ItemData>.Get(work_data_item.item_id);
					
					record.gameObject.SetActive(true);
					record.Init(itemData, work_data_item.quantity, work_data_item.amount, null, work_data_item.time, depth+2, distribution);
					recordDetailList.AddRecord(record);
				}
         		yield return 0;
			}
		}

       
        this.ReqDisp(true);
		// The scroll bar is reset to 0 on every frame of the show tween and once more afterwards,
		// so the list opens at its start.
		while(!this.IsDispInEnd())
		{
			recordDetailList.ScrollBar.value = 0.0f;
			yield return null;
		}
		recordDetailList.ScrollBar.value = 0.0f;
		
		// メニュー側コントロール復帰.
		if(loginBonusContent != null)
		{
			loginBonusContent.RetControl();
		}
		
		_Log.W("RollBookDetail.RunInit() E");
	}
	
	/// <summary>
	/// Hides the window and the list together. With isDispOut it waits for the hide tween to finish
	/// before it tells target the window has closed.
	/// </summary>
	internal IEnumerator RunEnd(bool isDispOut)
    {
		_Log.W("RollBookDetail.RunEnd() S");

		ReqDisp(false);
		if(isDispOut)
		{
			while(!IsDispOutEnd())
			{
				yield return null;
			}
		}
		
		// 共有選択ウィンドウ終了を本体側に連絡する.
		if(target != null)
		{
			// Tells target that the window has closed; this is skipped when target is null.
			target.OnClickShareCloseButton();
		}
		
		_Log.W("RollBookDetail.RunEnd() E");
	}

	//  表示状態要求.
	public void ReqDisp( bool blIn )
	{
		// Only this overload also forwards the request to recordDetailList. ReqDispIn and
		// ReqDispOut use the two-argument overload and so change only the window tween.
		ReqDisp( blIn , 0.0f);
		if(recordDetailList != null)
		{
			//連鎖させる
			recordDetailList.ReqDisp( blIn );
		}

	}

	//  表示状態要求(addDelayは遅延時間に加算する値).
	public void ReqDisp( bool blIn , float addDelay)
	{
		// Changes only the tween of the window that matches menu. Showing also activates that
		// window's object.
		_Log.W("RollBookDetail.ReqDisp() S in:" + blIn);
		if(menu == RollBook.MENU.卯月)
		{
			if ( blIn ){
				tweenShareWindow.ReqDispIn();
				tweenShareWindow.gameObject.SetActive( true );
			} else {
				tweenShareWindow.ReqDispOut();
			}
		}
		else
		{
			if ( blIn ){
				tweenCampaignShareWindow.ReqDispIn();
				tweenCampaignShareWindow.gameObject.SetActive( true );
			} else {
				tweenCampaignShareWindow.ReqDispOut();
			}
		}
		_Log.W("RollBookDetail.ReqDisp() E");

	}

	// 表示要求(in).
	public void ReqDispIn()
	{ 
		this.ReqDisp( true , 0.0f);
	}
	// 表示要求(in) にDelay付。.
	public void ReqDispIn( float addDelay )
	{ 
		this.ReqDisp( true , addDelay);
	}

	// 表示要求(out).
	public void ReqDispOut()
	{ 
		this.ReqDisp( false , 0.0f);
	}
	// 表示要求(out) にDelay付。.
	public void ReqDispOut( float addDelay )
	{ 
		this.ReqDisp( false , addDelay);
	}


	// 表示動作完了通知.
	public bool IsDispInEnd()
	{ 
		// Reports only the active window tween; the list's own tween is not checked.
		bool r = false;
		if(menu == RollBook.MENU.卯月)
		{
			r = tweenShareWindow.IsDispInEnd();
		}
		else
		{
			r = tweenCampaignShareWindow.IsDispInEnd();
		}
		return r; 
	}

	// 非表示動作完了通知.
	public bool IsDispOutEnd()
	{ 
		bool r = false;
		if(menu == RollBook.MENU.卯月)
		{
			r = tweenShareWindow.IsDispOutEnd();
		}
		else
		{
			r = tweenCampaignShareWindow.IsDispOutEnd();
		}
		return r; 
	}
	/// <summary>
	/// Clears these references when the object is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		friendPointGroup	= null;
		shortLayoutMover	= null;
		buttonClose			= null;
	}
	/// <summary>
	/// Chooses between the 卯月 layout and the campaign layout; must be set before init.
	/// </summary>
	internal void SetMenu(RollBook.MENU menu)
	{
		this.menu = menu;
	}
	
	/// <summary>
	/// Starts RunEnd with isDispOut true, so target is told only after the hide tween finishes.
	/// </summary>
	private void OnClickShareCloseButton()
	{
		_Log.W("OnClickShareCloseButton");
		
		StartCoroutine(RunEnd(true));
	}
	

}
