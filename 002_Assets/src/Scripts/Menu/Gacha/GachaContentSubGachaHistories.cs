/*
 * Shows the gacha item history list. RunInit creates a RecordList under the tween object once and
 * starts DrawDescription. DrawDescription sets the list geometry and the empty-list text, shows
 * the list and adds one record per history entry held by the parent content. Show and hide
 * requests go to the MenuTween, and RunEnd clears the records before the base teardown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable]
internal sealed class GachaContentSubGachaHistories : MenuContentSubBase {
	//	アニメーション関連.
	[SerializeField]
	private MenuTween tween;
	
	[SerializeField]
	private GachaRecordHistory prefabRecord;

	private RecordList recordListHistories = null;
	private GachaContent gachaContent = null;

	internal void OnDestroy()
	{
		prefabRecord = null;
	}	

	internal override IEnumerator
	RunInit() {
		yield return StartCoroutine( base.RunInit() );

		gachaContent = content as GachaContent;

		// The list is created only once per instance, and later RunInit calls reuse it.
		if( recordListHistories == null ){
			recordListHistories = RecordList.Create(tween.gameObject);
			MenuUtility.SetLocalPositionXYZ( recordListHistories.gameObject, 0, 0, 0);
		}

		// DrawDescription never yields before its end, so the list is filled inside this call.
		StartCoroutine( DrawDescription() );
	}

	internal override IEnumerator
	RunEnd() {
		recordListHistories.RemoveRecordAll();
		yield return StartCoroutine( base.RunEnd() );
	}

	/// <summary>
	/// addDelay is ignored; only the tween's own show or hide is requested.
	/// </summary>
	public override void ReqDisp( bool blIn, float addDelay ) {
		if( blIn ){
			this.tween.ReqDispIn();
		}else{
			this.tween.ReqDispOut();
		}
	}

	public override bool IsDispInEnd() {
		return this.tween.IsDispInEnd();
	}

	public override bool IsDispOutEnd() {
		return this.tween.IsDispOutEnd();	
	}

	private IEnumerator
	DrawDescription()
	{
		recordListHistories.InitOutside( gameObject, gachaContent.atlas, 136, new Rect( 10, -260, 740, 545 ), new Rect( 290, 250, 11, 450 ) );
		recordListHistories.SetStringRecordNone(
			MenuUtility.GetText("C_MENU_GACHA_HISTORY_LIST_NONE"),
			true
			);

		// The list's in time is set to 0 before it is asked to show.
		recordListHistories.Tween.InTime = 0;
		recordListHistories.ReqDispIn();

		// With a null history list, only the empty-list text appears.
		if( gachaContent.gachaItemHistories != null ){
			List<GachaItemHistoryData> gachaHistories = gachaContent.gachaItemHistories;
			foreach( GachaItemHistoryData data in gachaHistories ){
				recordListHistories.AddRecord( SetupViewListItem( data ) );
			}
		}
		yield break;
	}

	private GameObject
	SetupViewListItem( GachaItemHistoryData data ) 
	{
		GachaRecordHistory record = Instantiate( prefabRecord ) as GachaRecordHistory;
		record.SetParam( data );
		return record.gameObject;
	}
}
