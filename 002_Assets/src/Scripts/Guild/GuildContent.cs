using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ギルド画面
/// </summary>
internal sealed class GuildContent : MenuContentBase
{
	/// <summary>
	/// サブシーン種類（MenuTitleAmount.Type の Guild* と同じ並び）
	/// </summary>
	internal enum SubScene
	{
		MyGuild,
		InviteBoard,
		CreateGuild,
		MeetingRoom,
		Log,
		MemberList,
		JoinAccept,
		Setting,
		Ranking,
		ToolRoom,
		TeachersRoom,
		SchoolShop,
		JoinTop,
		Max
	}

	/// ギルド作成に要るレベル
	internal static readonly int GuildCreateNeedLv = 10;
	/// ギルド作成に要るギル
	internal static readonly int GuildCreateNeedGil = 10000;
	/// ギルド名の最大文字数
	internal static readonly int GuildNameLengthMax = 12;
	/// 肩書きの最大文字数
	internal static readonly int GuildGuildTitleLengthMax = 10;
	/// 心得の最大文字数
	internal static readonly int GuildKnowledgeLengthMax = 60;
	/// 紹介文の最大文字数
	internal static readonly int GuildIntroductionLengthMax = 60;
	/// 解散後、作り直せるまでの日数
	internal static readonly int GuildRereateDay = 7;

	[global::System.Reflection.ObfuscationAttribute(Exclude = true)]
	internal static readonly string PREFAB_NAME = "Menu/Content/GuildContent/GuildContent";

	[SerializeField]
	private GuildContentSubMyGuild subMyGuild;
	[SerializeField]
	private GuildContentSubInviteBoard subInviteBoard;
	[SerializeField]
	private GuildContentSubCreateGuild subCreateGuild;
	[SerializeField]
	private GuildContentSubMeetingRoom subMeetingRoom;
	[SerializeField]
	private GuildContentSubLog subLog;
	[SerializeField]
	private GuildContentSubMemberList subMemberList;
	[SerializeField]
	private GuildContentSubJoinAccept subJoinAccept;
	[SerializeField]
	private GuildContentSubSetting subSetting;
	[SerializeField]
	private GuildContentSubRanking subRanking;
	[SerializeField]
	private GuildContentSubToolRoom subToolRoom;
	[SerializeField]
	private GuildContentSubTeachersRoom subTeachersRoom;
	[SerializeField]
	private GuildContentSubSchoolShop subSchoolShop;
	[SerializeField]
	private GuildContentSubJoinTop subJoinTop;

	/// <summary>
	/// 方針・種類選択ダイアログ
	/// </summary>
	[SerializeField]
	internal GuildContentDialogSelectCategoryPolicy dialogSelectCategoryPolicy;

	/// <summary>
	/// 招待掲示板の詳細（入部申請）ダイアログ（GuildContentRecordInviteBoard が子から探す）
	/// </summary>
	[SerializeField]
	private GuildContentDialogInviteBoardDetail dialogInviteBoardDetail;

	/// <summary>
	/// 現在のサブシーン
	/// </summary>
	internal SubScene subScene = SubScene.Max;

	/// <summary>
	/// 所属ギルド（無所属なら null）
	/// </summary>
	internal GuildData GuildData { get; set; }

	/// <summary>
	/// 自分のギルドでの状態
	/// </summary>
	internal GuildMemberData GuildMemberMy { get; set; }

	/// <summary>
	/// 所属メンバー
	/// </summary>
	internal List<GuildUserData> ListMemberJoin { get; private set; }

	/// <summary>
	/// 加入申請中のメンバー
	/// </summary>
	internal List<GuildUserData> ListMemberRequest { get; private set; }

	/// <summary>
	/// 最大人数
	/// </summary>
	internal int MemberNumMax
	{
		get { return GuildLevelDatabase.GetDataFromLevel(GuildData.guild_level).max_member_num; }
	}

	/// <summary>
	/// 招待掲示板の取得結果（最後の取得分）
	/// </summary>
	internal List<GuildRecruitingMessageData> listGetInviteBoardResult = new List<GuildRecruitingMessageData>();

	/// <summary>
	/// 招待掲示板の次の取得位置
	/// </summary>
	internal int InviteBoardNextOffset { get; private set; }

	/// <summary>
	/// 無所属の表示か
	/// </summary>
	internal bool IsDispTypeFree
	{
		get { return GuildData == null || GuildMemberMy == null || !GuildMemberMy.state.IsJoin(); }
	}

	/// <summary>
	/// 団長としての表示か
	/// </summary>
	internal bool IsDispTypeJoinPresident
	{
		get { return !IsDispTypeFree && GuildMemberMy.leader == Bool.True; }
	}

	private RightMenu.ButtonData[] buttonData = new RightMenu.ButtonData[]
	{
		new RightMenu.ButtonData("GuildMyGuild", 0, 0.1f, 0.4f, -RightMenu.CellH * 0.0f),
		new RightMenu.ButtonData("GuildMemberList", 0, 0.2f, 0.3f, -RightMenu.CellH * 1.0f),
		new RightMenu.ButtonData("GuildInviteBoard", 0, 0.3f, 0.2f, -RightMenu.CellH * 2.0f),
		new RightMenu.ButtonData("GuildLog", 0, 0.4f, 0.1f, -RightMenu.CellH * 3.0f),
		new RightMenu.ButtonData("GuildJoinAccept", 0, 0.5f, 0.0f, -RightMenu.CellH * 4.0f),
	};

	public override void OnInitialize(object delivery)
	{
		_Log.W("GuildContent.OnInitialize() S");
		base.OnInitialize(delivery);
		RightMenuCreate(buttonData);
		TitleAmountCreate();
		ListMemberJoin = new List<GuildUserData>();
		ListMemberRequest = new List<GuildUserData>();
		_Log.W("GuildContent.OnInitialize() E");
	}

	public override IEnumerator Open(ContentCompletedCallback onCompleted)
	{
		_Log.W("GuildContent.Open() S");
		yield return StartCoroutine(base.Open(null));
		ContentManager.CallCompleted(onCompleted);
		// 自ギルド画面は無所属・申請中も表示する（JoinTop は加入直後画面: GuildContentSubCreateGuild）
		yield return StartCoroutine(RunChangeSubScene(SubScene.MyGuild));
		_Log.W("GuildContent.Open() E");
	}

	public override IEnumerator ReqClose(ContentFinishedCallback onFinished)
	{
		yield return StartCoroutine(base.ReqClose(null));
		ContentManager.CallFinished(onFinished, true);
	}

	/// <summary>
	/// ギルドの状態をサーバーから取り直す
	/// </summary>
	internal IEnumerator RunRenewGuildStatus(bool isFirst)
	{
		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;
		MessageGuildGetState msg = new MessageGuildGetState(null);
		yield return StartCoroutine(MenuMessage.Run(msg, isFirst ? MenuMessage.ErrorAction.Prev : MenuMessage.ErrorAction.Cont,
			delegate(MessageResultCodeUtility.AfterExpectAction _afterAction) { msgAfterAction = _afterAction; }));
		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
		{
			MessageGuildGetState.MessageRecieveData recieve = msg.RecieveData as MessageGuildGetState.MessageRecieveData;
			GuildData = recieve.guild;
			GuildMemberMy = recieve.user_guild;
		}
	}

	/// <summary>
	/// メンバー一覧をサーバーから取り直す
	/// </summary>
	internal IEnumerator RunGetMember()
	{
		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;
		MessageGuildGetMembers msg = new MessageGuildGetMembers(null);
		yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont,
			delegate(MessageResultCodeUtility.AfterExpectAction _afterAction) { msgAfterAction = _afterAction; }));
		ListMemberJoin.Clear();
		ListMemberRequest.Clear();
		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
		{
			MessageGuildGetMembers.MessageRecieveData recieve = msg.RecieveData as MessageGuildGetMembers.MessageRecieveData;
			if (recieve != null && recieve.members != null)
			{
				foreach (GuildUserData data in recieve.members)
				{
					if (data.memberData.state.IsJoin())
					{
						ListMemberJoin.Add(data);
					}
					else if (data.memberData.state == GuildState.FreeRequest)
					{
						ListMemberRequest.Add(data);
					}
				}
				ListMemberJoin.Sort((a, b) => b.memberData.total_guild_point.CompareTo(a.memberData.total_guild_point));
				if (GuildMemberMy != null)
				{
					GuildUserData my = ListMemberJoin.Find(d => d.memberData.user_id == GuildMemberMy.user_id);
					GuildMemberMy.contributeRank = my != null ? my.memberData.contributeRank : 0;
				}
			}
		}
	}

	/// <summary>
	/// 招待掲示板を続きから取得する
	/// </summary>
	internal IEnumerator RunMessageGetInviteBoard(int reqCount)
	{
		listGetInviteBoardResult = new List<GuildRecruitingMessageData>();
		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;
		MessageGuildGetRecruitingMessages msg = new MessageGuildGetRecruitingMessages(InviteBoardNextOffset, reqCount, 0, 0, 0, null, null);
		yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont,
			delegate(MessageResultCodeUtility.AfterExpectAction _afterAction) { msgAfterAction = _afterAction; }));
		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
		{
			MessageGuildGetRecruitingMessages.MessageRecieveData recieve = msg.RecieveData as MessageGuildGetRecruitingMessages.MessageRecieveData;
			if (recieve != null && recieve.guilds != null)
			{
				listGetInviteBoardResult = recieve.guilds;
			}
			InviteBoardNextOffset += listGetInviteBoardResult.Count;
		}
	}

	/// <summary>
	/// 団長の名前
	/// </summary>
	internal string GetLeaderCharName()
	{
		foreach (GuildUserData data in ListMemberJoin)
		{
			if (data.memberData.leader == Bool.True)
			{
				return data.userListData.char_name;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// メンバーのプロフィールを開く
	/// </summary>
	internal IEnumerator RunGuildProfileContent(MenuRecordGuildMember record)
	{
		yield return StartCoroutine(RunProfileContent(record));
	}

	private void RenewActive()
	{
		MenuContentSubBase[] subs = GetSubScenes();
		for (int i = 0; i < subs.Length; i++)
		{
			if (subs[i] != null)
			{
				subs[i].gameObject.SetActive(i == (int)subScene);
			}
		}
	}

	private MenuContentSubBase[] GetSubScenes()
	{
		return new MenuContentSubBase[]
		{
			subMyGuild, subInviteBoard, subCreateGuild, subMeetingRoom, subLog, subMemberList, subJoinAccept,
			subSetting, subRanking, subToolRoom, subTeachersRoom, subSchoolShop, subJoinTop
		};
	}

	/// <summary>
	/// 現在のサブシーンを取得
	/// </summary>
	internal MenuContentSubBase GetNowSubScene()
	{
		if (subScene == SubScene.Max)
		{
			return null;
		}
		return GetSubScenes()[(int)subScene];
	}

	/// <summary>
	/// サブシーン変更
	/// </summary>
	internal IEnumerator RunChangeSubScene(SubScene nextSubScene)
	{
		_Log.W("GuildContent.RunChangeSubScene() S " + subScene + "->" + nextSubScene);
		SetControl(false);
		// 自ギルド画面はギルドの状態とメンバーを取り直して出す（開く時の取得失敗は前の画面へ）
		if (SubScene.MyGuild == nextSubScene)
		{
			yield return StartCoroutine(RunRenewGuildStatus(SubScene.Max == subScene));
			yield return StartCoroutine(RunGetMember());
		}
		if (SubScene.Max == nextSubScene)
		{
			RightMenuReqDisp(false);
		}
		TitleAmountReqDisp(false);

		MenuContentSubBase sub = GetNowSubScene();
		if (null != sub)
		{
			sub.ReqDispOut();
			while (!sub.IsDispOutEnd())
			{
				yield return 0;
			}
			yield return StartCoroutine(sub.RunEnd());
		}
		MenuTween tween = TitleAmountGetTween();
		if (tween != null)
		{
			while (!tween.IsDispOutEnd())
			{
				yield return 0;
			}
		}
		if (SubScene.Max == nextSubScene)
		{
			while (!RightMenuIsDispOutEndAll())
			{
				yield return 0;
			}
		}
		yield return 0;

		subScene = nextSubScene;
		RenewActive();
		if (SubScene.Max != subScene)
		{
			// 入部申請の承認は団長だけ
			if (IsDispTypeJoinPresident)
			{
				RightMenuButtonEnable("GuildJoinAccept", 0);
			}
			else
			{
				RightMenuButtonDisable("GuildJoinAccept", 0);
			}
			RightMenuReqDisp(true);
			MenuTitleAmount.Type type = subScene == SubScene.JoinTop
				? MenuTitleAmount.Type.GuildMyGuild
				: MenuTitleAmount.Type.GuildMyGuild + (int)subScene;
			TitleAmountChange(type);
			TitleAmountReqDisp(true);
		}

		sub = GetNowSubScene();
		if (null != sub)
		{
			yield return StartCoroutine(sub.RunInit());
			sub.ReqDispIn();
			while (!sub.IsDispInEnd())
			{
				yield return 0;
			}
		}
		else
		{
			ContentManager.ReqChangeContentFromClass(typeof(HomeContent));
		}
		if (subScene != SubScene.Max)
		{
			while (!RightMenuIsDispInEndAll())
			{
				yield return 0;
			}
		}
		yield return 0;
		RetControl();
		_Log.W("GuildContent.RunChangeSubScene() E");
	}

	/// <summary>
	/// [OnRightMenuButtonBack] 戻る
	/// </summary>
	internal IEnumerator OnRightMenuButtonBack()
	{
		yield return StartCoroutine(RunChangeSubScene(SubScene.Max));
	}

	/// <summary>
	/// [OnRightMenuButtonGuildMyGuild] 自ギルド
	/// </summary>
	internal IEnumerator OnRightMenuButtonGuildMyGuild()
	{
		yield return StartCoroutine(RunChangeSubScene(SubScene.MyGuild));
	}

	/// <summary>
	/// [OnClickButtonCreateGuild] 自ギルド画面（無所属）のギルド作成ボタン
	/// </summary>
	internal IEnumerator OnClickButtonCreateGuild()
	{
		yield return StartCoroutine(RunChangeSubScene(SubScene.CreateGuild));
	}

	/// <summary>
	/// [OnClickButtonSetting] 自ギルド画面（加入）の設定ボタン
	/// </summary>
	internal IEnumerator OnClickButtonSetting()
	{
		yield return StartCoroutine(RunChangeSubScene(SubScene.Setting));
	}

	/// <summary>
	/// [OnRightMenuButtonGuildMemberList] 団員リスト
	/// </summary>
	internal IEnumerator OnRightMenuButtonGuildMemberList()
	{
		yield return StartCoroutine(RunChangeSubScene(SubScene.MemberList));
	}

	/// <summary>
	/// [OnRightMenuButtonGuildJoinAccept] 入部申請の承認
	/// </summary>
	internal IEnumerator OnRightMenuButtonGuildJoinAccept()
	{
		yield return StartCoroutine(RunChangeSubScene(SubScene.JoinAccept));
	}

	/// <summary>
	/// [OnRightMenuButtonGuildInviteBoard] 招待掲示板
	/// </summary>
	internal IEnumerator OnRightMenuButtonGuildInviteBoard()
	{
		// 最初の分を取得してから開く（招待掲示板は持っている取得結果からレコードを作る）
		InviteBoardNextOffset = 0;
		yield return StartCoroutine(RunMessageGetInviteBoard(MessageGuildGetRecruitingMessages.GetCountMax));
		yield return StartCoroutine(RunChangeSubScene(SubScene.InviteBoard));
	}

	/// <summary>
	/// [OnRightMenuButtonGuildLog] 活動ログ
	/// </summary>
	internal IEnumerator OnRightMenuButtonGuildLog()
	{
		yield return StartCoroutine(RunChangeSubScene(SubScene.Log));
	}
}
