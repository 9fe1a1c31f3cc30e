/*
 * Shows the player's own guild status, in one of two layouts picked at RunInit by whether the
 * guild content is in its free (not joined) display type. The free layout shows either a prompt to
 * join or create a guild, or a pending request with its date and a cancel button. The joined
 * layout shows the guild's details and the player's title, contribution and rank, and leads to two
 * contribution flows. The item flow swaps the right menu to a back-only group and lists the
 * contributable items. The gil flow opens the contribution dialog directly. Both rerun
 * RunEnd/RunInit after a contribution so the figures are rebuilt. The right menu group saved by
 * the item flow is restored on back or after an item contribution.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
class GuildContentSubMyGuild : MenuContentSubBase{
	//==============================================================
	//Unity上で設定するもの
	//自由
	[SerializeField]
	MenuTween					tweenFree;
	/// <summary>
	/// Free layout: status line, request date and three window texts, repositioned per case in
	/// RunInit.
	/// </summary>
	[SerializeField]
	UILabel						labelFreeStatus;
	[SerializeField]
	UILabel						labelFreeReqDate;
	[SerializeField]
	UILabel						labelFreeWindow1;
	[SerializeField]
	UILabel						labelFreeWindow2;
	[SerializeField]
	UILabel						labelFreeWindow3;
	/// <summary>
	/// Only active when a request is pending.
	/// </summary>
	[SerializeField]
	MenuButtonSetterSimple		buttonFreeCancel;

	//加入
	[SerializeField]
	MenuTween           tweenJoin;
	/// <summary>
	/// Joined layout: guild category, level, name, member count, policy, leader and message.
	/// </summary>
	[SerializeField]
	UILabel             labelJoinCategory;
	[SerializeField]
	MenuNumberSprite    numberJoinLv;
	[SerializeField]
	UILabel             labelJoinName;
	[SerializeField]
	UILabel             labelJoinMemberNumTitle;
	[SerializeField]
	UILabel             labelJoinMemberNumValue;
	[SerializeField]
	UILabel             labelJoinPolicyTitle;
	[SerializeField]
	UILabel             labelJoinPolicyValue;
	[SerializeField]
	UILabel             labelJoinLeaderTitle;
	[SerializeField]
	UILabel             labelJoinLeaderValue;
	[SerializeField]
	UILabel             labelJoinMessage;
	/// <summary>
	/// Info rows; the condition row is hidden and the other three are restacked in RunInit.
	/// </summary>
	[SerializeField]
	GameObject          groupJoinInfoGuildTitle;
	[SerializeField]
	GameObject          groupJoinInfoCondition;
	[SerializeField]
	GameObject          groupJoinInfoContribute;
	[SerializeField]
	GameObject          groupJoinInfoRank;
	[SerializeField]
	UILabel             labelJoinGuildTitleTitle;
	[SerializeField]
	UILabel             labelJoinGuildTitleValue;
	[SerializeField]
	UILabel             labelJoinConditionTitle;
	[SerializeField]
	UISprite			spriteJoinConditionCursor;
	[SerializeField]
	UILabel             labelJoinContributeTitle;
	[SerializeField]
	UILabel             labelJoinContributeValue;
	[SerializeField]
	UILabel             labelJoinRankTitle;
	[SerializeField]
	UILabel             labelJoinRankValue;
	/// <summary>
	/// Used by both the gil and the item contribution flows; its outcome is read through
	/// IsResultContribute and IsResultCancel after it closes.
	/// </summary>
	[SerializeField]
	GuildContentDialogContribute		dialogContribute;


	//==============================================================
	//外部から設定されるもの

	//==============================================================
	//内部で生成するもの
	GuildContent		contentGuild;

	/// <summary>
	/// Chooses which tween ReqDisp and the IsDisp checks drive, and whether the record list is part
	/// of the out check; set on every RunInit.
	/// </summary>
	bool				isJoin;
	/// <summary>
	/// Right menu group in effect before the item list was opened. It is only written in
	/// OnClickButtonContributeItem, so the back and contribute handlers expect that flow to have
	/// run first.
	/// </summary>
	int					rightMenuGroupIdBak;

	//==============================================================
	//Unity操作
	internal override IEnumerator RunInit () {
		_Log.W ("GuildContentSubMyGuild.RunInit() S");
		yield return StartCoroutine (base.RunInit ());

		//参照を取得する
		contentGuild	= content as GuildContent;

		GuildData guildData = contentGuild.GuildData;
		GuildMemberData guildMemberMy = contentGuild.GuildMemberMy;
		// Joined is the opposite of the free display type, so this flag alone picks the layout
		// below.
		isJoin = !contentGuild.IsDispTypeFree;
		string	clubName = string.Empty;
		if (guildData != null) {
			clubName = guildData.name;
		}

		if (isJoin == false) {
			//伝言応答中か
			bool isRequested = guildMemberMy != null && guildMemberMy.state.IsRequest ();



			// Each case rewrites every free label and moves it, so the labels never keep the other
			// case's text or position. For example, Window1 sits at 125 when there is no request
			// and at 120 when there is one.
			if (isRequested == false) {
				labelFreeStatus.text = MenuUtility.GetText( "C_MENU_GUILD_MY_GUILD_FREE_TOP" );
				MenuUtility.SetLocalPositionY (labelFreeStatus.gameObject, 0f);
				labelFreeReqDate.text = string.Empty;
				labelFreeWindow1.text = MenuUtility.GetText( "C_MENU_GUILD_MY_GUILD_FREE_WINDOW_1" );
				MenuUtility.SetLocalPositionY (labelFreeWindow1.gameObject, 125f);
				labelFreeWindow2.text = MenuUtility.GetText( "C_MENU_GUILD_MY_GUILD_FREE_WINDOW_2" );
				MenuUtility.SetLocalPositionY (labelFreeWindow2.gameObject, 20f);
				labelFreeWindow3.text = MenuUtility.GetText( "C_MENU_GUILD_MY_GUILD_FREE_WINDOW_3" ,GuildContent.GuildCreateNeedLv, GuildContent.GuildCreateNeedGil.ToString("#,0") );
				MenuUtility.SetLocalPositionXY (labelFreeWindow3.gameObject, -180f, 0f);
			}else{
				labelFreeStatus.text = MenuUtility.GetText( "C_MENU_GUILD_MY_GUILD_REQUEST_TOP", clubName );
				MenuUtility.SetLocalPositionY (labelFreeStatus.gameObject, 20f);
				// The request date is shown as year, month and day only.
				System.DateTime dateTime = contentGuild.GuildMemberMy.proposed_at.ToDateTime ();
				labelFreeReqDate.text = MenuUtility.GetText( "C_MENU_GUILD_MY_GUILD_REQUEST_DATE", dateTime.Year, dateTime.Month, dateTime.Day );
				labelFreeWindow1.text = MenuUtility.GetText( "C_MENU_GUILD_MY_GUILD_REQUEST_WINDOW_1" );
				MenuUtility.SetLocalPositionY (labelFreeWindow1.gameObject, 120f);
				labelFreeWindow2.text = MenuUtility.GetText( "C_MENU_GUILD_MY_GUILD_REQUEST_WINDOW_2" );
				MenuUtility.SetLocalPositionY (labelFreeWindow2.gameObject, 25f);
				labelFreeWindow3.text = string.Empty;
			}

			buttonFreeCancel.gameObject.SetActive (isRequested);
		}else{
			// Half-width colon for the colored policy and leader titles; the full-width colon and
			// club suffix come from text resources.
			string	strColonS = ":";
			string	strColonL = MenuUtility.GetText( "C_MENU_COMMON_CORON" );	//全角
			string	strBu = MenuUtility.GetText( "C_MENU_GUILD_COMMON_CLUB" );	//全角

			//リスト初期化
			yield return StartCoroutine( RunRecordListInit( gameObject ));
			recordListOutside.SetStringRecordNone (MenuUtility.GetText( "C_MENU_GUILD_MY_GUILD_CONTRIBUTE_ITEM_EMPTY"));

			//結構かんたんだからべた組
			labelJoinCategory.text = guildData.categoryData.name;
			numberJoinLv.Value = guildData.guild_level;
			labelJoinName.text = clubName + strBu;
			labelJoinMemberNumTitle.text = MenuUtility.GetText( "C_MENU_GUILD_COMMON_MEMBER_NUM") + strColonL;
			labelJoinMemberNumValue.text = MenuUtility.GetText( "C_MENU_GUILD_COMMON_MEMBER_NUM_VALUE", contentGuild.ListMemberJoin.Count);
			labelJoinPolicyTitle.text = MenuUtility.TextColorLightYellow + MenuUtility.GetText( "C_MENU_GUILD_COMMON_POLICY") + strColonS;
			labelJoinPolicyValue.text = guildData.policyData.name;
			labelJoinLeaderTitle.text = MenuUtility.TextColorLightYellow + MenuUtility.GetText( "C_MENU_GUILD_COMMON_LEADER") + strColonS;
			labelJoinLeaderValue.text = contentGuild.GetLeaderCharName();
			labelJoinMessage.text = guildData.principal_comment;
			labelJoinGuildTitleTitle.text = MenuUtility.GetText( "C_MENU_GUILD_COMMON_GUILD_TITLE") + strColonL;
			string strGuildTitle = string.Empty;
			// Title priority: a non-empty custom title_id, then the name from the title master
			// data, then the generic member text.
			if (string.IsNullOrEmpty (guildMemberMy.title_id) == false) {
				//カスタム名
				strGuildTitle = guildMemberMy.title_id;
			} else if (guildMemberMy.guildTitleData != null) {
				//Titleマスタにあるやつ
				strGuildTitle = guildMemberMy.guildTitleData.name;
			} else {
				//部長もサブリーダー（それ以外）も設定してない場合は会員に戻る
				strGuildTitle = MenuUtility.GetText( "C_MENU_GUILD_COMMON_MEMBER");
			}
			labelJoinGuildTitleValue.text = strGuildTitle;
			labelJoinConditionTitle.text = MenuUtility.GetText( "C_MENU_GUILD_MY_GUILD_JOIN_CONDITION_TITLE") + strColonL;
			labelJoinContributeTitle.text = MenuUtility.GetText( "C_MENU_GUILD_MY_GUILD_JOIN_CONTRIBUTE_TITLE") + strColonL;
			// Prefixing string.Empty turns the numbers into text.
			labelJoinContributeValue.text = string.Empty + guildMemberMy.total_guild_point;
			labelJoinRankTitle.text = MenuUtility.GetText( "C_MENU_GUILD_MY_GUILD_JOIN_RANK_TITLE") + strColonL;
			labelJoinRankValue.text = string.Empty + guildMemberMy.contributeRank ;
			//条件は今使ってないので非表示
			groupJoinInfoCondition.SetActive(false);
			MenuUtility.SetLocalPositionXY(groupJoinInfoGuildTitle, 0f, 65f);
			MenuUtility.SetLocalPositionXY(groupJoinInfoContribute, 0f, 0f);
			MenuUtility.SetLocalPositionXY(groupJoinInfoRank, 0f, -65f);
		}


		_Log.W ("GuildContentSubMyGuild.RunInit() E");
	}
	internal override IEnumerator RunEnd () {
		_Log.W ("GuildContentSubMyGuild.RunEnd() S");
		yield return StartCoroutine (base.RunEnd ());
		_Log.W ("GuildContentSubMyGuild.RunEnd() E");
	}

	//UI系処理
	//メニューの表示要求
	public override void ReqDisp( bool blIn, float addDelay) {
		// In the joined layout only hiding also hides the record list; showing the list is done by
		// the handlers themselves.
		if (isJoin) {
			tweenJoin.ReqDisp (blIn, addDelay);
			
			//出現は別の所でやる（音と合わせる為）
			if (blIn == false) {
				recordListOutside.ReqDispOut ();
			}

		} else {
			tweenFree.ReqDisp (blIn, addDelay);
		}
	}

	//メニューの出現、消滅が完了しているか
	public override bool IsDispInEnd() {
		// The record list is not part of the in check, matching ReqDisp, which never shows it.
		bool result;
		if (isJoin) {
			result = tweenJoin.IsDispInEnd ();
		} else {
			result = tweenFree.IsDispInEnd ();
		}
		return result;
	}
	public override bool IsDispOutEnd() {
		bool result;
		if (isJoin) {
			result = tweenJoin.IsDispOutEnd ();
			// In the joined layout the list must also be fully hidden before the screen counts as
			// out.
			result &= recordListOutside.IsDispOutEnd ();
		} else {
			result = tweenFree.IsDispOutEnd ();
		}
		return result;
	}



	//コールバック系処理
	//貢献度アイテム譲渡
	IEnumerator OnClickButtonContributeItem(){
		_Log.W ("GuildContentSubMyGuild.OnClickButtonContributeItem() S");
		contentGuild.SetControl (false);
		tweenJoin.ReqDispOut ();
		contentGuild.RightMenuReqDisp ( false );
		while (tweenJoin.IsDispOutEnd () == false) {
			yield return 0;
		}
		while( contentGuild.RightMenuIsDispOutEndAll() == false ){
			yield return 0;
		}

		// Saved so OnRightMenuButtonBack or a finished item contribution can put the previous menu
		// back.
		rightMenuGroupIdBak = contentGuild.rightMenu.GetGroupId();
		//右メニューの変更
		contentGuild.RightMenuChange (-1);
		// Group -1 together with the Prev back type gives a right menu whose back button returns
		// to the info panel through OnRightMenuButtonBack.
		contentGuild.rightMenu.ChangeBackType( RightMenu.BackType.Prev );

		contentGuild.rightMenu.ReqDisp (true);

		//リスト取得
		recordListOutside.RemoveRecordAll ();

		//Listを取得
		List<GuildPointData> list = GuildPointDatabase.GetDataList ();
		
		//譲渡可能アイテムに限定
		foreach( GuildPointData data in list ){
			//システムアイテムは除外
			if( MenuUtility.IsItemSystem (data.itemData)){
				// System items cannot be contributed and get no record.
				continue;
			}
			//リストの追加
			MenuRecordItem record = MenuRecordItem.Create( data, MenuRecordItem.Mode.Contribute, gameObject );
			recordListOutside.AddRecord( record, false );
		}

		// Records were added without realigning, so the layout is done once after all adds.
		recordListOutside.ReAlignment ();

		// One frame is skipped after realigning before the list animates in.
		yield return 0;
		recordListOutside.ReqDispIn ();

		while (recordListOutside.IsDispInEnd () == false) {
			yield return 0;
		}
		while( contentGuild.RightMenuIsDispInEndAll() == false ){
			yield return 0;
		}

		contentGuild.RetControl ();
		_Log.W ("GuildContentSubMyGuild.OnClickButtonContributeItem() E");
		yield break;
	}
	//貢献gil譲渡（ダイアログ）
	IEnumerator OnClickButtonContributeGil(){
		_Log.W ("GuildContentSubMyGuild.OnClickButtonContributeGil() S");
		contentGuild.SetControl (false);
		tweenJoin.ReqDispOut ();
		while (tweenJoin.IsDispOutEnd () == false) {
			yield return 0;
		}
		//データを取得する処理はここでやる
		GuildPointData data = GuildPointDatabase.GetDataGill ();	
		// When there is no gil entry the dialog is skipped and the panel is simply rebuilt and
		// shown again.
		if (data != null) {
			//dialog開く
			dialogContribute.Init( data );
			dialogContribute.ReqDispIn ();
			while (dialogContribute.IsDispInEnd () == false) {
				yield return 0;
			}
			// Input is turned back on so the dialog's buttons can be used; the RetControl after
			// the dialog closes pairs with this call.
			contentGuild.SetControl( true );
			//画面停止中に戻してしまえるので出現待ち扱いにしておく
		
			//ダイアログはどちらを選んでも畳む
			while (dialogContribute.IsDispOutEnd () == false) {
				yield return 0;
			}
		
			contentGuild.RetControl ();
		}
		// Rebuilds the panel so the contribution total and rank are read again after a possible
		// contribution.
		yield return StartCoroutine(RunEnd ());
		yield return StartCoroutine(RunInit ());
		tweenJoin.ReqDispIn ();
		while (tweenJoin.IsDispInEnd () == false) {
			yield return 0;
		}
		// Pairs with the SetControl(false) at the start of this method.
		contentGuild.RetControl ();
		_Log.W ("GuildContentSubMyGuild.OnClickButtonContributeGil() E");
		yield break;
	}

	//右メニューの「戻る」ボタン
	internal IEnumerator OnRightMenuButtonBack() {
		_Log.W ("GuildContentSubMyGuild.OnRightMenuButtonBack() S");
		contentGuild.SetControl (false);

		contentGuild.RightMenuReqDisp ( false );
		// Hides the item list while the right menu animates out; the two waits below run in
		// sequence, so both are hidden before the menu is swapped.
		recordListOutside.ReqDispOut ();

		while( contentGuild.RightMenuIsDispOutEndAll() == false ){
			yield return 0;
		}
		while (recordListOutside.IsDispOutEnd () == false) {
			yield return 0;
		}
		// Restores the menu group saved when the item list was opened, with the Home back type.
		contentGuild.RightMenuChange( rightMenuGroupIdBak );
		contentGuild.rightMenu.ChangeBackType( RightMenu.BackType.Home );
		contentGuild.rightMenu.ReqDisp (true);
		tweenJoin.ReqDispIn ();
		while( contentGuild.RightMenuIsDispInEndAll() == false ){
			yield return 0;
		}
		while (tweenJoin.IsDispInEnd () == false) {
			yield return 0;
		}
		contentGuild.RetControl ();
		_Log.W ("GuildContentSubMyGuild.OnRightMenuButtonBack() E");
		yield break;
	}

	//アイテムを押した
	internal void OnClickMenuRecordItem(){
	}

	//アイテムの貢献を押した
	internal IEnumerator OnClickMenuRecordItemContribute( MenuRecordItem recordItem ){
		_Log.W ("GuildContentSubMyGuild.OnClickMenuRecordItemContribute() S");
		contentGuild.SetControl (false);

		//リストを消える
		recordListOutside.ReqDispOut ();
		while (recordListOutside.IsDispOutEnd () == false) {
			yield return 0;
		}
		//dialog開く
		dialogContribute.Init( recordItem.guildPointData );
		dialogContribute.ReqDispIn ();
		while (dialogContribute.IsDispInEnd () == false) {
			yield return 0;
		}
		// Input is turned on only while the dialog is open; the next RetControl pairs with this
		// call.
		contentGuild.SetControl( true );
		//画面停止中に戻してしまえるので出現待ち扱いにしておく
		
		//ダイアログはどちらを選んでも畳む
		while (dialogContribute.IsDispOutEnd () == false) {
			yield return 0;
		}
		
		contentGuild.RetControl ();

		//結果に合わせた処理をする
		if (dialogContribute.IsResultContribute) {
			contentGuild.RightMenuReqDisp ( false );

			while( contentGuild.RightMenuIsDispOutEndAll() == false ){
				yield return 0;
			}
			
			// The rebuild refetches the guild figures so the new contribution total and rank are
			// shown.
			yield return StartCoroutine(RunEnd());
			yield return StartCoroutine(RunInit());
			
			contentGuild.RightMenuChange( rightMenuGroupIdBak );
			contentGuild.rightMenu.ChangeBackType( RightMenu.BackType.Home );
			contentGuild.rightMenu.ReqDisp (true);
			
			//Joinの出現準備はここ
			tweenJoin.ReqDispIn ();
			while( contentGuild.RightMenuIsDispInEndAll() == false ){
				yield return 0;
			}
			while (tweenJoin.IsDispInEnd () == false) {
				yield return 0;
			}
		} else if (dialogContribute.IsResultCancel) {
			//リストを再表示
			recordListOutside.ReqDispIn ();
			while (recordListOutside.IsDispInEnd () == false) {
				yield return 0;
			}
		}
		// Pairs with the SetControl(false) at the start of this method.
		contentGuild.RetControl ();
		_Log.W ("GuildContentSubMyGuild.OnClickMenuRecordItemContribute() E");
		yield break;
	}

}
