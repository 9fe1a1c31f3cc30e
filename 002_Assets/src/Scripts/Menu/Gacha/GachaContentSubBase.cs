/*
 * Builds the scrollable list of gacha entries for one gacha tab. RunInit works out the tab kind
 * from the runtime subclass and collects the matching entries from the databases. It picks the
 * list geometry by entry count, initialises either an irregular-interval list (crystal) or a
 * fixed-cell list, and fills it with record prefabs. For non-first tabs, show requests go through
 * ReqDispInCoroutine, which scrolls to the gacha selected in the parent content first.
 * RecordItemCountSetup forwards to each record.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using gu3;

[Serializable]
internal class GachaContentSubBase : MenuContentSubBase {
	/// <summary>
	/// These are the cell heights for lists of one, two, and three or more entries.
	/// </summary>
	private static readonly float ListCellH1 = 232f; 
	private static readonly float ListCellH2 = 262f;
	private static readonly float ListCellH3 = 245f;

	[SerializeField]
	private GachaRecordGacha	prefabRecord;
	
	[SerializeField]
	private GachaRecordGachaFirst	prefabRecordFirst;

	private GachaContent		gachaContent		= null;
	private bool				isCrystalGacha		= false;
	private bool				isFriendGacha		= false;
	private bool				isFirstGacha		= false;
	private bool isEventGacha = false;

	internal void OnDestroy()
	{
		prefabRecord = null;
		prefabRecordFirst = null;
	}	

	internal override IEnumerator
	RunInit()
	{
		yield return StartCoroutine(base.RunInit());

		gachaContent = content as GachaContent;
		// The flags come from the runtime type. A plain GachaContentSubBase leaves all four false,
		// which uses the Crystal category for data but the fixed-cell list for layout.
		isCrystalGacha	= (this as GachaContentSubCrystalGacha) != null;
		isFriendGacha	= (this as GachaContentSubFriendGacha)	!= null;
		isFirstGacha	= (this as GachaContentSubFirstGacha)	!= null;
		isEventGacha	= (this as GachaContentSubEventGacha)	!= null;

		List<GachaData> listGachaData = new List<GachaData>();

		// The first-play gacha id is listed only on the first tab and skipped on every other tab.
		int first_gacha_id = Database<GameConstantDatabase, GameConstantData>.Get("FIRSTPLAY_GACHA_ID").IntValue;
		if( isFirstGacha ){
			GachaData data = Database<GachaDatabase, GachaData>.Get(first_gacha_id);
			// The same test applies on both paths: an entry is kept only if it has a ticket id or
			// a positive max time in the price database.
			if( data.ticket_1_id > 0 || data.ticket_2_id > 0 || GachaPriceDatabase.GetMaxTime(data.id) > 0 )
			{
				listGachaData.Add( data );
			}
		}else{
			GachaPriceCategory	category	= GachaPriceCategory.Crystal;
			if( isFriendGacha ){
				category	= GachaPriceCategory.FriendPoint;
			}else if( isEventGacha )
			{
				category = GachaPriceCategory.Event;
			}

			DateTime server_time = GameManager.ServerTime;
			// Enabled entries are filtered by category, the server time and the parent's active
			// gacha set; a null result leaves the list empty.
			GachaData[] tmpGachaDatas	= GachaDatabase.GetCategoryEnableArray( category, server_time, gachaContent.activeGachas );
			if( tmpGachaDatas != null ){
				for( int i=0; i<tmpGachaDatas.Length; i++ ){
					GachaData data = tmpGachaDatas[i];
					if( data.id == first_gacha_id ){
						continue;
					}
					// Entries whose price category equals INVALID_ID are dropped.
					if( (int)data.price_category == GlobalDefinition.INVALID_ID ){
						continue;
					}
					if( data.ticket_1_id > 0 || data.ticket_2_id > 0 || GachaPriceDatabase.GetMaxTime( data.id ) > 0 ){
						listGachaData.Add(data);
					}
				}
			}
		}

		//ガチャの数で場合分け

		float listCellH;
		Rect rectClip;
		Rect rectScrollBar;
		
		// A count of zero falls through to the three-or-more geometry. With one entry and a screen
		// adjust of 0, crystal gets Rect(41, 242, 686, 392) and the others get Rect(41, 400, 686,
		// 244); the first tab uses x 141.
		if( listGachaData.Count == 1 ){
			//一個
			listCellH = ListCellH1;
			int posX = 41;
			if( isFirstGacha ){
				posX = 141;
			}
			int posY = 400 + (int)MenuUtility.GetScreenAdjustHeight();
			if(isCrystalGacha)
			{
				posY-= 158;
				rectClip = new Rect( posX, posY, 686, 392 );
			}
			else
			{
				rectClip = new Rect( posX, posY, 686, 244 );
			}
			// An x of 9999 puts the scroll bar far outside the clip area.
			rectScrollBar = new Rect( 9999f, -30.0f, 11f, 200f );
		}
		else if( listGachaData.Count == 2 )
		{
			//ふたつ
			listCellH = ListCellH2;
			rectClip = new Rect( 41, 86, 686, 554 );
			rectScrollBar = new Rect( 280, -90f, 11, 432 );
		}else{
			//みっつ以上
			listCellH = ListCellH3;
			rectClip = new Rect( 41, 86, 686, 554 );
			rectScrollBar = new Rect( 280, -90f, 11, 432 );
		}

		// This flag is passed to every record's Init so that the record knows which list style
		// holds it.
		bool isUseIrregularIntervalList = false;
		// 不等間隔リスト
		if( isCrystalGacha )
		{
			yield return StartCoroutine(
				RunRecordListIrregularIntervalInit(
					gameObject, 
					gachaContent.atlas, 
					rectClip, 
					rectScrollBar,
					0
				)
			);
			isUseIrregularIntervalList = true;
		}
		else
		{
			yield return StartCoroutine(RunRecordListInit(gameObject,
			                                              gachaContent.atlas,
			                                              listCellH,
			                                              rectClip,
			                                              rectScrollBar
			                                              ));
		}

		// The text key names the category in the empty-list message; the first tab sets neither
		// flag and gets the crystal key.
		String strKey	= "C_MENU_CRYSTALGACHA";
		if( isFriendGacha ){
			strKey	= "C_MENU_FPGACHA";
		}else if( isEventGacha )
		{
			strKey = "C_MENU_EVENTGACHA";
		}
		recordListOutside.SetStringRecordNone(
			MenuUtility.GetText("C_MENU_GACHA_GACHA_LIST_NONE", new object[]{
				MenuUtility.GetText(strKey)
			}),
			true
		);
		recordListOutside.IsFitClipNone = false;
		// The first tab uses the GachaRecordGachaFirst prefab, and all other tabs use
		// GachaRecordGacha.
		if( isFirstGacha ){
			foreach( GachaData data in listGachaData ){
				GachaRecordGachaFirst record = Instantiate(prefabRecordFirst) as GachaRecordGachaFirst;
				record.Init( gachaContent, data );
				recordListOutside.AddRecord(record.gameObject);
			}
		}else{
			foreach( GachaData data in listGachaData ){
				GachaRecordGacha record = Instantiate(prefabRecord) as GachaRecordGacha;
				record.Init( gachaContent, data, isUseIrregularIntervalList );
				recordListOutside.AddRecord(record.gameObject);
			}
		}
	}
	public void RecordItemCountSetup()
	{
		// If called before RunInit has built the list, the method does nothing.
		if( recordListOutside == null )
		{
			return;
		}

		foreach( GameObject record in recordListOutside.GetList() ){
			GachaRecordGacha recordGacha = record.GetComponent<GachaRecordGacha>();
			recordGacha.RecordItemCountSetup();
		}
	}

	internal override IEnumerator
	RunEnd()
	{
		yield return StartCoroutine(base.RunEnd());
	}
	
	public override void ReqDispIn(){		ReqDisp( true  );	}
	public override void ReqDispIn(float addDelay){		ReqDisp( true, addDelay );	}
	public override void ReqDispOut(){		ReqDisp( false );	}
	public override void ReqDispOut(float addDelay){		ReqDisp( false, addDelay );	}
	/// <summary>
	/// For the first tab and for every hide request, the call goes straight to base. Show requests
	/// on other tabs go through ReqDispInCoroutine, which passes a delay of 0 instead of addDelay.
	/// </summary>
	public override void
	ReqDisp( bool blIn, float addDelay ){
		if( isFirstGacha ){
			base.ReqDisp( blIn, addDelay );
		}else{
			// リスト起動位置調整、全リスト項目データが揃うまで時間がかかるので、リストデータ生成起動と待機
			if ( blIn )	StartCoroutine( ReqDispInCoroutine() );
			else				base.ReqDisp( blIn, addDelay );
		}
	}

	public override bool
	IsDispInEnd(){
		bool ret = base.IsDispInEnd();
		return ret;
	}
	public override bool
	IsDispOutEnd(){
		bool ret = base.IsDispOutEnd();
		return ret;
	}


	// リスト起動位置調整、全リスト項目データが揃うまで時間がかかるので、リストデータ生成起動と待機
	private IEnumerator
	ReqDispInCoroutine()
	{
		_Log.W("GachaContentSubBase.ReqDispInCoroutine() S");

		int targetGachaId = gachaContent.selectedGachaId;
		// Scrolling happens only for a valid selected id and more than one record; this coroutine
		// runs only for non-first tabs, whose records carry GachaRecordGacha.
		if ( targetGachaId != GlobalDefinition.INVALID_ID && recordListOutside != null && recordListOutside.Count > 1 )
		{
			float scrollY = 0.0f;

			// 指定ガチャレコード探し
			foreach( GameObject record in recordListOutside.GetList() ){
				int gachaId = record.GetComponent<GachaRecordGacha>().GetGachaId();
				if ( gachaId == targetGachaId )
				{
					RecordList.RecordPosInfo posInfo = this.recordListOutside.GetRecordPosInfo( record );
					// The target is y - h/2; for example, y 500 and h 232 give 384. If no record
					// matches, scrollY stays 0.
					scrollY = posInfo.y - posInfo.h/2;
					break;
				}
			}
			
			// Any running scroll is stopped before the new scroll request.
			recordListOutside.StopScroll();
			recordListOutside.ReqScroll( scrollY );
		}
	    
		// リストIn要求発生、全データ生成要求、データ生成待機
		base.ReqDisp( true, 0.0f );

		_Log.W("GachaContentSubBase.ReqDispInCoroutine() E");
		// There is no yield before this point, so the whole body runs inside the StartCoroutine
		// call.
		yield break;
	}
}
