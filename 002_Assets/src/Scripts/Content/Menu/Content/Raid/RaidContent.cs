/*
 * Menu content for raids. RescueContentDelivery holds start parameters for the rescue content, and
 * a platoon member list subclass only forwards to its base. The meeting room sub-scene loads team
 * board messages in pages: RunMessageTeamBoardGetMessages sends one request and leaves it in msg,
 * and advances reqNextOffset by the received count. RunInit and the pull-up handler then turn each
 * message into a cloned record. Paging stops at MessageRecordMax messages in total, or when a page
 * comes back empty. Each record shows one message, and only the user's own messages offer
 * deletion, which runs a confirm, delete and result dialog sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The parameterless constructor defaults to the RescueCandidate sub-scene, the right menu shown,
/// and no calling content or callback.
/// </summary>
internal class RescueContentDelivery
{
	RescueContent.SubScene reqMode;
	internal RescueContent.SubScene ReqMode { get { return this.reqMode; } }

	// 右メニュー非表示の制御
	bool isDispRightMenu = true;
	internal bool IsDispRightMenu { get { return this.isDispRightMenu; } }

	// 他のメニューからの呼び出し処理
	IStandardContent popContent;
	internal IStandardContent PopContent { get { return this.popContent; } }
	ContentFinishedCallback onPopFinished;
	internal ContentFinishedCallback OnPopFinished { get { return this.onPopFinished; } }

	internal RescueContentDelivery()
		: this( RescueContent.SubScene.RescueCandidate, true, null, null ) { }
	internal RescueContentDelivery( RescueContent.SubScene reqMode, bool isDispRightMenu, IStandardContent popContent, ContentFinishedCallback onPopFinished )
	{
		this.reqMode = reqMode;
		this.isDispRightMenu = isDispRightMenu;
		this.popContent = popContent;
		this.onPopFinished = onPopFinished;
	}
}


/// <summary>
/// 小隊メンバーリストメニュー
/// </summary>
[Serializable]
internal class PlatoonContentSubPlatoonMemberList : RaidContentSubPlatoonMemberList
{
	internal override IEnumerator RunInit()
	{
		yield return StartCoroutine(base.RunInit());
	}
	internal override IEnumerator RunEnd()
	{
		yield return StartCoroutine(base.RunEnd());
	}
}


/// <summary>
/// レイド作戦会議メニュー
/// </summary>
[Serializable]
internal class RaidContentSubMeetingRoom : MenuContentSubBase
{
	/// <summary>
	/// Cap on the total count fetched across all pages, not on one page.
	/// </summary>
	static internal readonly int MessageRecordMax = 200; // メッセージの取得最大制限。
	// レコードソース
	[SerializeField]
	private RaidContentRecordMeetingComment recordSource = null;

	/// <summary>
	/// Holds the latest request, or null when no request was sent; read by the caller after each
	/// fetch.
	/// </summary>
	private MessageTeamBoardGetMessages msg;
	/// <summary>
	/// Offset of the next page; it is advanced only by the count of a successful reply.
	/// </summary>
	private int reqNextOffset = 0;


	internal override IEnumerator RunInit()
	{
		// サブシーン初期化の終了を待つ
		yield return StartCoroutine(base.RunInit());

		// 必要な数のメニューレコードを（コピーを）生成する
		reqNextOffset = 0;
		yield return StartCoroutine(RunRecordListInit(gameObject, 120f));
		yield return 0;
		recordListOutside.SetStringRecordNone(MenuUtility.GetText("C_MENU_RAID_MEETING_LIST_EMPTY"));


		// 作戦会議のリスト表示
		yield return StartCoroutine(RunMessageTeamBoardGetMessages());

		// Yields no records when no request was sent or the reply is not a MessageRecieveData.
		MessageTeamBoardGetMessages.MessageRecieveData recieve =
			msg != null ? msg.returnData as MessageTeamBoardGetMessages.MessageRecieveData : null;

		if (recieve != null)
		{
			foreach (var data in recieve.messages)
			{
				// Each message gets its own clone of the recordSource template.
				RaidContentRecordMeetingComment record = MenuUtility.Clone(
					null,
					recordSource.gameObject
					).GetComponent<RaidContentRecordMeetingComment>();

				record.Init(data);
				// Added with false, and the whole list is aligned once after the loop.
				recordListOutside.AddRecord(record.gameObject, false);
			}
			recordListOutside.ReAlignment();
		}

		// A full first page suggests more messages, so pull-up is enabled only then.
		if (recieve != null && recieve.messages.Count >= MessageTeamBoardGetMessages.GetCountMax)
			recordListOutside.PullupEnable();
		
		yield return 0;
	}

	internal override IEnumerator RunEnd()
	{
		Debug.LogWarning("RaidContentSubMeetingRoom.RunEnd() S");

		// サブシーン終了処理の終了を待つ
		yield return StartCoroutine(base.RunEnd());
		
		Debug.LogWarning("RaidContentSubMeetingRoom.RunEnd() E");
	}

	private IEnumerator RunMessageTeamBoardGetMessages()
	{
		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;

		// Shrinks the last page to fit the cap; if GetCountMax were 20, offset 190 gives count 10,
		// and offset 200 gives 0.
		int count = MessageTeamBoardGetMessages.GetCountMax;
		if ((reqNextOffset + count) > MessageRecordMax)
			count = MessageRecordMax - reqNextOffset;

		_Log.W("ReqNextOffset:" + reqNextOffset + " count:" + count);

		// Cleared first, so a count of 0 leaves msg null and callers add nothing.
		msg = null;
		if(count > 0)
		{
			msg = new MessageTeamBoardGetMessages(GameManager.GamePhaseId, reqNextOffset, count, null);

			// The outcome comes back only through the delegate, which records it for the check
			// below.
			yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont,
			delegate(MessageResultCodeUtility.AfterExpectAction _afterAction)
			{
				msgAfterAction = _afterAction;
			}));
		}
		else
		{
			recordListOutside.PullupDisable();
		}

		// A failed request leaves the offset as it was, so the next pull-up asks for the same
		// range again.
		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
		{
			MessageTeamBoardGetMessages.MessageRecieveData recieve =
				msg != null ? msg.returnData as MessageTeamBoardGetMessages.MessageRecieveData : null;
			
			if (recieve != null && recieve.messages != null )
				reqNextOffset += recieve.messages.Count;
		}
	}

	// リスト最後尾からさらにスワイプアップした際のイベント
	internal IEnumerator OnRecordListPullupRelease()
	{
		_Log.W("RaidContentSubMeetingRoom.OnRecordListPullupRelease() S");

		// Parent control is locked for the whole fetch and returned at the end.
		content.SetControl(false);

		yield return StartCoroutine(RunMessageTeamBoardGetMessages());

		if (msg != null)
		{
			MessageTeamBoardGetMessages.MessageRecieveData recieve = msg.returnData as MessageTeamBoardGetMessages.MessageRecieveData;
			if (recieve != null && recieve.messages != null)
			{
				foreach (var data in recieve.messages)
				{
					RaidContentRecordMeetingComment record = MenuUtility.Clone(
						null,
						recordSource.gameObject
						).GetComponent<RaidContentRecordMeetingComment>();
					
					record.Init(data);

					// Unlike RunInit, each record is added with the default arguments and there is
					// no ReAlignment call.
					recordListOutside.AddRecord(record.gameObject);
				}

				// An empty page disables further pull-ups.
				if (recieve.messages.Count == 0)
					recordListOutside.PullupDisable();
			}
		}

		content.RetControl();

		_Log.W("RaidContentSubMeetingRoom.OnRecordListPullupRelease() E");
	}
}

/// <summary>
/// 作戦会議メニュー分離対応用クラス
/// </summary>
[Serializable]
internal class RaidContentSubMeetingRoomPre : RaidContentSubMeetingRoom
{
	/// <summary>
	/// Adds nothing to the base initialization.
	/// </summary>
	internal override IEnumerator RunInit()
	{
		// サブシーン初期化の終了を待つ
		yield return StartCoroutine(base.RunInit());
		// 現状はなにもしない。
	}
	internal override IEnumerator RunEnd()
	{
		Debug.LogWarning("RaidContentSubMeetingRoomPre.RunEnd() S");

		// サブシーン終了処理の終了を待つ
		yield return StartCoroutine(base.RunEnd());

		Debug.LogWarning("RaidContentSubMeetingRoomPre.RunEnd() E");
	}
}


/// <summary>
/// 作戦会議のレコード用クラス
/// </summary>
[Serializable]
internal sealed class RaidContentRecordMeetingComment : MenuRecordBase
{
	// 背景Sprite
	[SerializeField]
	private UISprite spriteBase;
	// 作成者名
	[SerializeField]
	private UILabel labelName;
	// 作成日時
	[SerializeField]
	private UILabel labelDateTime;
	// コメント
	[SerializeField]
	private UILabel labelComment;
	// 削除ボタン
	[SerializeField]
	private GameObject buttonDelete;

	
	/// <summary>
	/// Kept so the delete request can send this message's id.
	/// </summary>
	internal TeamBoardMessageData data;

	internal void Init(TeamBoardMessageData data)
	{
		base.Init(null);

		this.data = data;
		

		// Compares the poster with the current user; this picks the red or blue base and controls
		// the delete button.
		bool isMyOwn = (data.user_id == GameManager.UserData.ReferenceValue.id);

		// 背景変更
		string spriteBaseName = "MeetingRecordBaseBlue";
		if (isMyOwn)
			spriteBaseName = "MeetingRecordBaseRed";
		
		MenuUtility.ChangeSpriteTexture(this.spriteBase, spriteBaseName);

		// 名前
		this.labelName.text = this.data.char_name;

		// 投稿時間
		
		this.labelDateTime.text = MenuUtility.GetBeforeTimeString( this.data.created_at);

		// メッセージ文章（適度に改行）
		spriteBaseName = MenuUtility.WrapText(this.data.message, this.labelComment, 700);
		// The wrapped text, limited to width 700, is held in the reused spriteBaseName variable.
		this.labelComment.text = spriteBaseName;

		// 削除ボタンの表示非表示
		this.buttonDelete.SetActive(isMyOwn);
	}

	// コメントを削除しますか・・・
	internal IEnumerator OnClickButtonDelete()
	{
		_Log.W("RaidContentRecordMeetingComment.OnClickButtonDelete() S");

		// 親メニュー操作禁止
		MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
		// The parent menu is locked here and returned after the request, whatever its outcome.
		menuContent.SetControl(false);

		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;

		string strConfirm	= MenuUtility.GetText("C_MENU_RAID_MEETING_COMMENT_DELETE_CONFIRM");
		string strSuccess	= MenuUtility.GetText("C_MENU_RAID_MEETING_COMMENT_DELETE_SUCCESS");
		string strError		= MenuUtility.GetText("C_MENU_RAID_MEETING_COMMENT_DELETE_ERROR");

		MenuMessageBase msg = new MessageTeamBoardDeleteMessage(this.data.id, null);

		// The confirm, success and error texts go to the three dialogs that MenuMessage.Run takes,
		// and the delegate records the outcome.
		yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont,
			MenuSimpleDialog.Type.DeleteCancel, strConfirm,
			MenuSimpleDialog.Type.Ok, strSuccess,
			MenuSimpleDialog.Type.Ok, strError,
		delegate(MessageResultCodeUtility.AfterExpectAction _afterAction)
			{
				msgAfterAction = _afterAction;
			}));

		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
		{
			MenuButtonSetterSimple button = buttonDelete.GetComponent<MenuButtonSetterSimple>();
			if (button != null)
			{
				// Stops the delete button from taking more touches once the delete succeeds.
				button.SetTouch(false);
			}

			// The record is removed from the list only after a successful delete.
			ReqDeleteFromList();
		}

		menuContent.RetControl();

		_Log.W("RaidContentRecordMeetingComment.OnClickButtonDelete() E");
	}
}
