/*
 * Shows the guild's joined members as a scrollable list of records. The list can be filtered
 * through a filter dialog, and each member can be opened into a profile view or liked. RunInit
 * fetches the members from the owning GuildContent, builds one record per member, parks every
 * record under a hidden holder object, and then runs a filter pass that moves the matching records
 * into the visible list. The records built at init are kept in listAllRecord, so each filter pass
 * picks from the full set and not just from what is on screen. Handlers turn input off on the
 * guild content while they animate and give it back when done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
class GuildContentSubMemberList : MenuContentSubBase{
	//==============================================================
	//Unity上で設定するもの

	//==============================================================
	//外部から設定されるもの

	//==============================================================
	//内部で生成するもの
	GuildContent		contentGuild;
	/// <summary>
	/// Hidden holder for records that are not in the visible list. It is only created when null, so
	/// it survives RunEnd/RunInit cycles, and it is inactive so anything parked under it is not
	/// drawn.
	/// </summary>
	GameObject			groupRecordWaitingRoom;
	/// <summary>
	/// Destroyed in RunEnd and recreated in the next RunInit. ReqDisp and the IsDisp checks use it
	/// without a null check, so they expect RunInit to have run first.
	/// </summary>
	MenuFilterSortBundleSell		dialogFilter;

	//一番最初に生成したものをストック
	List<MenuRecordGuildMember> listAllRecord = new List<MenuRecordGuildMember>();

	//==============================================================
	//Unity操作
	internal override IEnumerator RunInit () {
		_Log.W ("GuildContentSubMemberList.RunInit() S");
		yield return StartCoroutine (base.RunInit ());

		//参照を取得する
		contentGuild	= content as GuildContent;

		// Clearing here makes a rebuild after RunEnd start from the freshly fetched members
		// instead of adding to the previous set.
		listAllRecord.Clear ();
		//部屋の準備
		if (groupRecordWaitingRoom == null) {
			groupRecordWaitingRoom = Utility.NewGameObject (gameObject);
			groupRecordWaitingRoom.name = "Group (RecordWaitingRoom)";
			groupRecordWaitingRoom.SetActive(false);
		}

		//リスト本体の準備
		Rect rectClip = new Rect (0, 176, 768, 464);
		Rect rectScrollBar = new Rect (300, -180, 11, 310);
		// Builds recordListOutside with a row spacing of 136 and the clip and scroll bar rects
		// above; everything after this line relies on that list existing.
		yield return StartCoroutine (RunRecordListInit (gameObject, 136f, rectClip, rectScrollBar));
		recordListOutside.SetStringRecordNone (MenuUtility.GetText( string.Empty));

		if (dialogFilter == null) {
			dialogFilter = MenuFilterSortBundleSell.Create (gameObject);
		}
		//フィルター
		dialogFilter.Init (MenuFilterSortBundleSell.DispType.GuildMember, gameObject);

		// The member data has to be fetched before the loop below reads ListMemberJoin.
		yield return StartCoroutine( contentGuild.RunGetMember());

		//データ取得
		foreach (GuildUserData data in contentGuild.ListMemberJoin) {
			// New records start in the waiting room, not in the list; they only reach the list
			// through RunRenewListFiltering.
			MenuRecordGuildMember record = MenuRecordGuildMember.Create(null);
			record.Init(data, this.gameObject);
			AddRecordWaitingRoom (record);
		}

		//リスト取得
		yield return StartCoroutine (RunRenewListFiltering ());

		_Log.W ("GuildContentSubMemberList.RunInit() E");
	}
	internal override IEnumerator RunEnd () {
		_Log.W ("GuildContentSubMemberList.RunEnd() S");

		// Only the filter dialog is destroyed here; the records and the waiting room stay.
		if (dialogFilter != null) {
			MenuUtility.Destroy(dialogFilter.gameObject);
			dialogFilter = null;
		}

		yield return StartCoroutine (base.RunEnd ());
		_Log.W ("GuildContentSubMemberList.RunEnd() E");
	}

	//リスト取得処理
	void AddRecordWaitingRoom(MenuRecordGuildMember record) {
		listAllRecord.Add (record);
		Utility.SetParent (groupRecordWaitingRoom, record.gameObject);
	}

	//UI系処理
	//メニューの表示要求
	public override void ReqDisp( bool blIn, float addDelay) {
		// The filter dialog animates in and out together with the list.
		base.ReqDisp (blIn, addDelay);
		dialogFilter.ReqDisp (blIn, addDelay);
	}

	//メニューの出現、消滅が完了しているか
	public override bool IsDispInEnd() {
		// Counts as shown only when both the base list and the filter dialog report done;
		// IsDispOutEnd below combines them the same way.
		bool res = base.IsDispInEnd();
		res &= dialogFilter.IsDispInEnd();
		return res;
	}
	public override bool IsDispOutEnd() {
		bool res = base.IsDispOutEnd();
		res &= dialogFilter.IsDispOutEnd();
		return res;
	}

	IEnumerator RunRenewListFiltering() {
		_Log.W ("GuildContentSubMemberList.RunRenewListFiltering() S");
		contentGuild.SetControl (false);

		RecordList targetRecordList = recordListOutside;

		//一度すべて退場してから、取得した物で再出現演出をさせる
		ReqDisp (false, 0f);
		// The records are swapped only after everything is off screen, so the change is never
		// visible mid-animation.
		while (IsDispOutEnd () == false) {
			yield return 0;
		}

		// Every shown record goes back to the waiting room first, so records the current filter
		// excludes stay hidden.
		targetRecordList.SubRecordAll (groupRecordWaitingRoom);

		// Takes the full record set and returns the ones to show. For example, with 10 members and
		// a filter matching 3, three records move into the list and seven stay parked.
		List<MenuRecordGuildMember> sortedList = dialogFilter.Filtering (listAllRecord);
		foreach (MenuRecordGuildMember record in sortedList) {
			targetRecordList.AddRecord (record.gameObject, false);
		}

		// Records were added without realigning, so positions are laid out once here after all
		// adds.
		targetRecordList.ReAlignment ();

		ReqDisp (true, 0f);
		while (this.IsDispInEnd () == false) {
			yield return 0;
		}
		contentGuild.RetControl ();
		_Log.W ("GuildContentSubMemberList.RunRenewListFiltering() E");
	}
	//すべてのレコードを最新状態にする
	void RenewRecordAll() {
		// Only records currently in the visible list are refreshed; records parked in the waiting
		// room are not.
		List<GameObject> list = recordListOutside.GetList ();
		foreach (GameObject item in list) {
			MenuRecordGuildMember record = item.GetComponent<MenuRecordGuildMember> ();
			if (record != null) {
				record.RenewDisp ();
			}
		}
		
	}

	//コールバック系処理
	IEnumerator OnMenuFilterSortBundleSellFiltering() {
		_Log.W ("GuildContentSubMemberList.OnMenuFilterSortBundleSellFiltering() S");
		contentGuild.SetControl (false);

		yield return StartCoroutine (RunRenewListFiltering ());

		contentGuild.RetControl ();
		_Log.W ("GuildContentSubMemberList.OnMenuFilterSortBundleSellFiltering() E");
	}


	//アイテムを押した
	IEnumerator OnClickMenuRecordGuildMember( MenuRecordGuildMember record) {
		_Log.W ("GuildContentSubMemberList.OnClickMenuRecordGuildMember() S");
		contentGuild.SetControl (false);

		// The scroll position is kept because the RunEnd/RunInit rebuild below resets the list.
		float		lastScrollPos = recordListOutside.ScrollPos;

		// The title bar type is saved so it can be restored after the profile view has changed it.
		MenuTitleAmount.Type titleTypeBak = contentGuild.titleAmount.NowType;
		contentGuild.TitleAmountReqDisp (false);
		contentGuild.RightMenuReqDisp ( false );
		ReqDispOut ();
		while ( IsDispOutEnd() == false ){
			yield return 0;
		}
		while( contentGuild.RightMenuIsDispOutEndAll() == false ){
			yield return 0;
		}
		while ( contentGuild.titleAmount.IsDispOutEnd() == false ){
			yield return 0;
		}

		yield return StartCoroutine (contentGuild.RunGuildProfileContent (record));

		// Tears down and rebuilds the whole sub-screen, refetching members, recreating the filter
		// dialog and rerunning the filter, so changes made in the profile show up.
		yield return StartCoroutine (RunEnd());
		yield return StartCoroutine (RunInit());

		// The rebuilt list is returned to where the user was scrolled before the profile opened.
		recordListOutside.StopScroll ();
		recordListOutside.ReqScroll (lastScrollPos, 0f);

		contentGuild.TitleAmountChange (titleTypeBak);
		contentGuild.TitleAmountReqDisp (true);
		contentGuild.RightMenuReqDisp ( true );
		ReqDispIn ();
		while ( IsDispInEnd() == false ){
			yield return 0;
		}
		while( contentGuild.RightMenuIsDispInEndAll() == false ){
			yield return 0;
		}
		while ( contentGuild.titleAmount.IsDispInEnd() == false ){
			yield return 0;
		}
		
		contentGuild.RetControl ();
		_Log.W ("GuildContentSubMemberList.OnClickMenuRecordGuildMember() E");
		yield break;
	}


	//アイテムのライクボタンを押した
	IEnumerator OnClickMenuRecordGuildMemberButtonLike( MenuRecordGuildMember record) {
		_Log.W ("GuildContentSubMemberList.OnClickMenuRecordGuildMemberButtonLike() S");
		contentGuild.SetControl (false);

		// Stays Non unless the RunLike callback sets it; only Success triggers the refresh below.
		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;
		yield return StartCoroutine (contentGuild.RunLike (record, delegate(MessageResultCodeUtility.AfterExpectAction _afterAction) {
			msgAfterAction = _afterAction;
		}));

		yield return 0;
		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success) {
			//内容が変わってるかもしれないから再取得
			RenewRecordAll();

			yield return 0;
		}

		contentGuild.RetControl ();
		_Log.W ("GuildContentSubMemberList.OnClickMenuRecordGuildMemberButtonLike() E");
		yield break;
	}
}
