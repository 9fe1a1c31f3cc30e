/*
 * Shows a profile overlay on top of the current menu content. It also drives that overlay's
 * right-side button menu and its sub-scenes. Create loads and instantiates the prefab, and a Run
 * overload then works out the target user id from whichever record it was given. Run fetches the
 * profile, builds the button layout and opens the Profile sub-scene, then waits until isEnd is
 * set. RunChangeSubScene swaps between the profile, comment edit and mailbox sub-scenes, and
 * SubScene.Max means none is shown, which is how the overlay closes. Every handler brackets its
 * work with menuContent.SetControl and RetControl, and LateUpdate copies that control state into
 * LocalControl each frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



/// <summary>
/// プロフィールアディショナルコンテンツ
/// </summary>
internal sealed class ProfileAdditionalContent : AdditionalContentAdapterForNGUI {

	/// <summary>
	/// プレハブファイル名
	/// </summary>
	internal static readonly string PREFAB_NAME = "Menu/AdditionalContent/ProfileAdditionalContent/ProfileAdditionalContent";

	/// <summary>
	/// サブシーン
	/// </summary>
	internal enum SubScene {
		/// <summary>
		/// プロフィール
		/// </summary>
		Profile,
		/// <summary>
		/// プロフィールコメント編集
		/// </summary>
		CommentEdit,
		/// <summary>
		/// メールボックス
		/// </summary>
		Mailbox,
		/// <summary>
		/// 最大
		/// </summary>
		Max,
	}



	/// <summary>
	/// UIアトラス
	/// </summary>
	[SerializeField]
	internal UIAtlas atlas;
	/// <summary>
	/// ２Dカメラ
	/// </summary>
	[SerializeField]
	internal Camera camera2D;
	/// <summary>
	/// UIパネルルート
	/// </summary>
	[SerializeField]
	internal UIPanel panelRoot;
	/// <summary>
	/// プロフィールサブシーン
	/// </summary>
	[SerializeField]
	private ProfileAdditionalContentSubProfile subProfile;
	/// <summary>
	/// コメント編集サブシーン
	/// </summary>
	[SerializeField]
	private ProfileAdditionalContentSubComment subComment;
	/// <summary>
	/// メールボックスサブシーン
	/// </summary>
	[SerializeField]
	private ProfileAdditionalContentSubMailbox subMailbox;
	/// <summary>
	/// 名前編集ウィンドウ
	/// </summary>
	[SerializeField]
	private ProfileAdditionalContentNameEditWindow nameEditWindow;
	/// <summary>
	/// プロフ編集ウィンドウ
	/// </summary>
	[SerializeField]
	internal ProfileAdditionalContentInputWindow commentEditWindow;
	/// <summary>
	/// 右メニュー
	/// </summary>
	private RightMenu rightMenu;
	/// <summary>
	/// 選択エフェクトの退避
	/// </summary>
	private RightMenu.ButtonData effectButtonBak;
	/// <summary>
	/// サブシーン
	/// </summary>
	private SubScene subScene = SubScene.Max;
	/// <summary>
	/// 終了フラグ
	/// </summary>
	private bool isEnd;
	/// <summary>
	/// メニューコンテンツ
	/// </summary>
	private MenuContentBase menuContent = null;
	/// <summary>
	/// 対象ユーザ ID
	/// </summary>
	private int userId = -1;
	/// <summary>
	/// フレンドレコード
	/// </summary>
	internal MenuRecordFriend recordFriend = null;
	/// <summary>
	/// メンバーレコード
	/// </summary>
	internal MenuRecordPlatoonMember recordPlatoonMember = null;
	/// <summary>
	/// ギルドメンバーレコード
	/// </summary>
	internal MenuRecordGuildMember recordGuildMember = null;
	/// <summary>
	/// クインシー討伐メンバーレコード
	/// </summary>
	internal MenuRecordRaidPlatoonMember recordRaidPlatoonMember = null;
	/// <summary>
	/// ユーザプロフィール情報
	/// </summary>
	internal UserProfileData userProfile;
	/// <summary>
	/// プロフィールデータ
	/// [Serializable] serializedObject問題対策
	/// </summary>
	[System.Serializable]
	internal class ProfileParamData
	{
		/// <summary>
		/// These defaults hold until a Setup method runs. Strings start empty rather than null,
		/// classPointRank starts at 1, and the collections start as empty instances.
		/// </summary>
		internal UserStatus userStatus = UserStatus.Self;
		internal string name = string.Empty;
		internal string studentId = string.Empty;
		internal Sex sex;
		internal int level;
		internal long exp;
		internal long levelExp;
		internal long cumulativeExp;
		internal int classPointRank = 1;
		internal UnixTimeForServer loggedInAt = new UnixTimeForServer();
		/// <summary>
		/// jobId and jobLevel are nullable. SetupCommonData and SetupUserListData copy them from
		/// the profile, but SetupUserData replaces jobId with the raid status job id.
		/// </summary>
		internal Job? jobId;
        internal int? jobLevel;
		internal SchoolClass classId;
		internal int classPoint;
		internal int classPointPhase;
		internal long cumulativeClassPoint;
		internal long gill;
		internal int crystal;
		internal int friendPoint;
		internal int friendNum;
		internal int bond;
		internal EquipmentData equipment = new EquipmentData();
		internal List<OwnedEquippableItemData> equippableItems = new List<OwnedEquippableItemData>();
		internal string deckName = string.Empty;
		internal int deckForce;
		internal List<AbilitySlotType> abilitySlotTypeList = new List<AbilitySlotType>();
		internal string introductionText = string.Empty;
		internal string missionStartText = string.Empty;
		internal string missionPraiseText = string.Empty;
		internal string missionEncouragementText = string.Empty;
		internal string missionPinchText = string.Empty;
		internal string missionEndText = string.Empty;
		internal string thanksText = string.Empty;
		internal string raidJobAbilitySupport = string.Empty;

		/// <summary>
		/// Copies the fields shared by every viewed user out of the profile response. bondPoint
		/// comes in separately because it sits on the response envelope, not on the profile.
		/// equipment and equippableItems are assigned by reference, but the deck slot kinds go into
		/// a new list, so later edits to abilitySlotTypeList do not reach the profile's list.
		/// </summary>
		internal void SetupCommonData(UserProfileData userProfileData, int bondPoint) 
		{
			this.userStatus = userProfileData.status;
			this.name = userProfileData.char_name;
			this.sex = userProfileData.sex;
			this.level = userProfileData.level;
			this.studentId = userProfileData.identification_key;
			this.classId = userProfileData.class_id;
			this.classPoint = userProfileData.class_point;
			this.classPointPhase = userProfileData.class_point_phase;
			this.friendNum = userProfileData.friend_count;
			this.classPointRank = userProfileData.class_point_rank;
			this.loggedInAt = userProfileData.logged_in_at;
			this.bond = bondPoint;
			this.equipment = userProfileData.equipment;
			this.equippableItems = userProfileData.equippableItems;
			this.introductionText = userProfileData.introduction_text;
			this.missionStartText = userProfileData.mission_start_text;
			this.missionPraiseText = userProfileData.mission_praise_text;
			this.missionEncouragementText = userProfileData.mission_encouragement_text;
			this.missionPinchText = userProfileData.mission_pinch_text;
			this.missionEndText = userProfileData.mission_end_text;
			this.thanksText = userProfileData.thanks_text;
			this.raidJobAbilitySupport = userProfileData.raid_job_ability_support_text;
            this.jobId = userProfileData.job_id;
            this.jobLevel = userProfileData.job_level;
			this.deckName = userProfileData.deck_name;
			this.deckForce = userProfileData.deck_strength;
			// The list is rebuilt here rather than appended to, so calling this again (for example
			// on a renewed profile) does not duplicate the slot kinds.
			this.abilitySlotTypeList = new List<AbilitySlotType>();
			foreach (var value in userProfileData.deck_slot_kinds) {
				abilitySlotTypeList.Add(value);
			}
			return;
		}
		/// <summary>
		/// Used only for the player's own profile, and always after SetupCommonData. It adds
		/// experience, currency and friend point values from the local user data. It then
		/// overwrites jobId with the raid status job id, and the deck name, strength and slot kinds
		/// with the deck found by userData.deck_id.
		/// </summary>
		internal void SetupUserData(UserData userData) 
		{
			this.exp = userData.exp;
			this.levelExp = userData.level_exp;
			this.cumulativeExp = userData.cumulative_exp;
			this.cumulativeClassPoint = userData.cumulative_class_point;
			this.jobId = GameManager.RaidStatusData.ReferenceValue.user_raid.job_id;
			this.gill = userData.gill;
			this.crystal = userData.TotalCrystal;
			this.friendPoint = userData.friend_point;
			
			// The deck result is dereferenced with no null check, so a deck matching
			// userData.deck_id has to exist in GameManager.Decks.
			var tmpDeck = GameManager.Decks.GetListItemAtType(userData.deck_id);
			this.deckName = tmpDeck.name;
			this.deckForce = tmpDeck.strength;
			this.abilitySlotTypeList = new List<AbilitySlotType>();
			foreach (var value in tmpDeck.slots) {
				this.abilitySlotTypeList.Add(value.kind);
			}
		}
		/// <summary>
		/// Used for other users reached through a friend, platoon or guild record. It repeats the
		/// job and deck fields from the same profile that SetupCommonData already read.
		/// </summary>
		internal void SetupUserListData(UserProfileData userProfile) 
		{
			this.jobId = userProfile.job_id;
            this.jobLevel = userProfile.job_level;
			this.deckName = userProfile.deck_name;
			this.deckForce = userProfile.deck_strength;
			// Unlike SetupCommonData, this assigns the profile's own list instead of copying it,
			// so both objects then share one list instance.
			this.abilitySlotTypeList = userProfile.deck_slot_kinds;
		}
	}
	/// <summary>
	/// プロフィールパラメータデータ
	/// </summary>
	internal ProfileParamData userParamData = new ProfileParamData();
	/// <summary>
	/// ギルドプロフィールか？
	/// </summary>
	internal bool IsGuildProfile {
		// True only when a guild member record was passed in and that record reports guild
		// membership. This choice selects the guild button layout, the guild select-effect names
		// and a fixed group 0 in RunChangeSubScene.
		get {
			return this.recordGuildMember != null && this.recordGuildMember.IsGuildJoin;
		}
	}
	/// <summary>
	/// 生成する
	/// </summary>
	internal static IEnumerator Create(System.Action<ProfileAdditionalContent> onFinished) 
	{
		ProfileAdditionalContent additionalContent = null;

		yield return GameManager.Instance.StartCoroutine(
			ExternalResourceManager.FunctionalLoadForGameObject(PREFAB_NAME,
				(GameObject _prefab) =>
				{
					additionalContent = Utility.Instantiate<ProfileAdditionalContent>(null, _prefab);

					return;
				}, false));

		if (onFinished != null) {
			onFinished.Invoke(additionalContent);
		}
	}
	/// <summary>
	/// 実行する
	/// </summary>
	internal IEnumerator Run(int userId) 
	{
		// The single-argument overloads each pass one identifier and nulls for the rest into the
		// five-argument Run. None of them passes a guild member record, so guild profiles have to
		// call the full overload.
		yield return StartCoroutine(this.Run(userId, null, null, null, null));
	}
	/// <summary>
	/// 実行する
	/// </summary>
	internal IEnumerator Run(MenuRecordFriend recordFriend) 
	{
		yield return StartCoroutine(this.Run(-1, recordFriend, null, null, null));
	}
	/// <summary>
	/// 実行する
	/// </summary>
	internal IEnumerator Run(MenuRecordPlatoonMember recordPlatoonMember) 
	{
		yield return StartCoroutine(this.Run(-1, null, recordPlatoonMember, null, null));
	}
	/// <summary>
	/// 実行（メンバー用）する
	/// </summary>
	internal IEnumerator Run(MenuRecordRaidPlatoonMember recordRaidPlatoonMember)
	{
		yield return StartCoroutine(this.Run(-1, null, null, null, recordRaidPlatoonMember));
	}
	/// <summary>
	/// 実行する
	/// </summary>
	internal IEnumerator Run(
		int userId, 
		MenuRecordFriend recordFriend, 
		MenuRecordPlatoonMember recordPlatoonMember,
		MenuRecordGuildMember recordGuildMember,
		MenuRecordRaidPlatoonMember recordRaidPlatoonMember)
	{
		// menuContent is captured first because every SetControl, RetControl, title amount and
		// friend request call later in this class goes through it. From this point on it has to be
		// non-null.
		this.menuContent = MenuUtility.GetNowMenuContent();

		this.recordFriend = recordFriend;
		this.recordPlatoonMember = recordPlatoonMember;
		this.recordGuildMember = recordGuildMember;
		this.recordRaidPlatoonMember = recordRaidPlatoonMember;

			// The userId argument is only the default. A non-null record overrides it, checked in
			// the order friend, platoon member, guild member, raid member. For a friend record the
			// user list id wins over the point history target id, and if the record has neither,
			// the passed id stays (-1 from the friend overload). Example: Run(friendRecord) whose
			// userListData.id is 42 fetches the profile for user 42.
			this.userId = userId;
		if (this.recordFriend != null) {
			if (this.recordFriend.userListData != null) {
				this.userId = this.recordFriend.userListData.id;
			} else if (this.recordFriend.pointHistoryData != null) {
				this.userId = this.recordFriend.pointHistoryData.target_user_id;
			}
		} else if (this.recordPlatoonMember != null) {
				this.userId = this.recordPlatoonMember.data.user_id;
		}
        else if(this.recordGuildMember != null)
        {
            this.userId = this.recordGuildMember.UserId;
        }
		else if (this.recordRaidPlatoonMember != null) {
			this.userId = this.recordRaidPlatoonMember.data.user_id;
		}

		//　初回データ取得コルーチン
		yield return StartCoroutine(this.RunRenewUserProfileData());

		// userProfile is assigned only by a successful fetch. After a failed fetch it stays null,
		// and this branch skips building the menu and opening a sub-scene. The failure path has
		// already called OnRightMenuButtonBack, which sets isEnd as well.
		if (this.userProfile == null) {
			this.isEnd = true;
		}

		//　ボタンメニューを作る
		if (this.isEnd != true) {
			// The RightMenu is parented to panelRoot. Guild profiles replace the static buttonData
			// table with the layout built for this member by CreateGuildButtonData.
			this.rightMenu = RightMenu.Create(this.panelRoot.gameObject);
			RightMenu.ButtonData[] data = this.buttonData;
			if (this.IsGuildProfile) {
				data = this.CreateGuildButtonData();
			}
			this.rightMenu.Init(this.gameObject, data, this.atlas);
		}
	
		//　２Dカメラを無効にする
		this.camera2D.enabled = false;

		if (this.isEnd != true) {
			// The first switch to Profile also picks the button group and pops the right menu in.
			yield return StartCoroutine(this.RunChangeSubScene(SubScene.Profile));
		}

		// Control passes to this overlay while the loop yields one frame at a time until isEnd is
		// true. The RetControl after the loop balances this SetControl(true).
		this.menuContent.SetControl(true);
		while (this.isEnd != true) { 
			yield return 0;
		}
		this.menuContent.RetControl();
	}

		/// <summary>
	/// ボタンデータ
	/// </summary>
	private RightMenu.ButtonData[] buttonData = new RightMenu.ButtonData[] {
		new RightMenu.ButtonData("Profile",				0, 0.1f, 0.3f, -(RightMenu.CellH * 0)),
		new RightMenu.ButtonData("CommentEdit",			0, 0.2f, 0.2f, -(RightMenu.CellH * 1)),
		new RightMenu.ButtonData("NameEdit",			0, 0.3f, 0.1f, -(RightMenu.CellH * 2)),
		new RightMenu.ButtonData("ChangePass",			0, 0.4f, 0.1f, -(RightMenu.CellH * 3)),

		new RightMenu.ButtonData("FriendProfile",		1, 0.1f, 0.5f, -(RightMenu.CellH * 0)),
		new RightMenu.ButtonData("Nice",				1, 0.2f, 0.4f, -(RightMenu.CellH * 1)),
		new RightMenu.ButtonData("MailNew",				1, 0.3f, 0.3f, -(RightMenu.CellH * 2)),
		new RightMenu.ButtonData("Mailbox",				1, 0.4f, 0.2f, -(RightMenu.CellH * 3)),
		new RightMenu.ButtonData("UnFriend",			1, 0.5f, 0.1f, -(RightMenu.CellH * 4)),
		
		new RightMenu.ButtonData("GuestProfile",		2, 0.1f, 0.3f, -(RightMenu.CellH * 0)),
		new RightMenu.ButtonData("AddFriend",			2, 0.2f, 0.2f, -(RightMenu.CellH * 1)),
		new RightMenu.ButtonData("Nice",				2, 0.3f, 0.1f, -(RightMenu.CellH * 2)),

		new RightMenu.ButtonData("Summary",				20, 0.05f, 0.05f, "Profile", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * -0.6f),
		new RightMenu.ButtonData("EquipmentAbility",	20, 0.10f, 0.10f, "Profile", 0, RightMenu.ButtonW * -1.2f, RightMenu.ButtonH * 0.0f),
		new RightMenu.ButtonData("Status",				20, 0.15f, 0.15f, "Profile", 0, RightMenu.ButtonW * -1.2f, RightMenu.ButtonH * -1.2f),

		new RightMenu.ButtonData("Summary",				21, 0.05f, 0.05f, "FriendProfile", 1, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * -0.6f),
		new RightMenu.ButtonData("EquipmentAbility",	21, 0.10f, 0.10f, "FriendProfile", 1, RightMenu.ButtonW * -1.2f, RightMenu.ButtonH * 0.0f),

		new RightMenu.ButtonData("Summary",				22, 0.05f, 0.05f, "GuestProfile", 2, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * -0.6f),
		new RightMenu.ButtonData("EquipmentAbility",	22, 0.10f, 0.10f, "GuestProfile", 2, RightMenu.ButtonW * -1.2f, RightMenu.ButtonH * 0.0f),
	};
	/// <summary>
	/// ギルドボタンパターン生成
	/// </summary>
	RightMenu.ButtonData[] CreateGuildButtonData()
	{
        // Builds the guild layout from four flags. The first two are whether the viewed member is
        // the player and whether the member is already a friend. The other two are whether the
        // player is leader or sub-leader, read from the GuildContent's own member record. Both
        // leader flags stay false when menuContent is not a GuildContent or has no own member
        // record.
        _Log.W("ProfileAdditionalContent.CreateGuildButtonData() S");
		var isMySelf = (this.recordGuildMember.UserId == GameManager.UserData.ReferenceValue.id);
		var isFriend = menuContent.CheckFriendDataFriend(this.recordGuildMember.UserId);

		bool isLeader = false;
		bool isSubLeader = false;

		var contentGuild = this.menuContent as GuildContent;
		if(contentGuild != null)
		{
			var guildMemberMy = contentGuild.GuildMemberMy;
			if(guildMemberMy != null)
			{
				isLeader = (guildMemberMy.leader == Bool.True);
				isSubLeader = (guildMemberMy.sub_leader == Bool.True);
			}
		}

        _Log.W("isMySelf:" + isMySelf);
        _Log.W("isFriend:" + isFriend);
        _Log.W("isLeader:" + isLeader);
        _Log.W("isSubLeader:" + isSubLeader);

		// Rules for the top-level buttons: the profile button always appears. Add-friend appears
		// only for another user who is not a friend, and unfriend and mail only for another user
		// who is a friend. Title edit appears for any leader or sub-leader, even on their own
		// profile, and removal only for other users when the player is a leader or sub-leader.
		// Example: a sub-leader viewing a non-friend gets GuildMemberProfile, GuildAddFriend,
		// GuildEditGuildTitle and GuildLeave.
		var list = new List<RightMenu.ButtonData>();
		list.Add(new RightMenu.ButtonData("GuildMemberProfile", 0, 0, 0, 0f));
        if (!isMySelf && !isFriend)
        {
            list.Add(new RightMenu.ButtonData("GuildAddFriend", 0, 0, 0, 0f));
        }
		if(!isMySelf && isFriend)
		{
			list.Add(new RightMenu.ButtonData("GuildUnFriend", 0, 0, 0, 0f));
		}
        if (!isMySelf && isFriend)
        {
            list.Add(new RightMenu.ButtonData("GuildMailNew", 0, 0, 0, 0f));
        }
		if(isLeader || isSubLeader)
		{
			list.Add(new RightMenu.ButtonData("GuildEditGuildTitle", 0, 0, 0, 0f));
		}
		if(!isMySelf)
		{
			if(isLeader || isSubLeader)
			{
				list.Add(new RightMenu.ButtonData("GuildLeave", 0, 0, 0, 0f));
			}
		}
		// Timings are derived from the number of top-level buttons. Entry delays start at 0.1 and
		// grow by 0.1, exit delays start at n * 0.1 and shrink by 0.1, and each row sits one CellH
		// lower. With n = 3 the delays are in 0.1, 0.2, 0.3 and out 0.3, 0.2, 0.1, and the rows
		// sit at y 0, -CellH and -2 * CellH.
		var n = list.Count;

		float delayIn = 0.1f;
		float delayOut = (n * 0.1f);

		float y = 0;

		foreach(var data in list)
		{
			data.delayIn = delayIn; 
			data.delayOut = delayOut;
			data.y = y;
			delayIn += 0.1f;
			delayOut -= 0.1f;
			y -= RightMenu.CellH;
		}

		// The group 10 sub-menu entries are added after the loop, so they keep fixed timings and
		// offsets relative to GuildMemberProfile. GuildStatus is offered only when the member is
		// the player.
		list.Add(new RightMenu.ButtonData("GuildProfileSummary",				10, 0.05f, 0.05f, "GuildMemberProfile", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * -0.6f));
		list.Add(new RightMenu.ButtonData("GuildEquipmentAbility",	10, 0.10f, 0.10f, "GuildMemberProfile", 0, RightMenu.ButtonW * -1.2f, RightMenu.ButtonH * 0.0f));
		if(isMySelf)
		{
			list.Add(new RightMenu.ButtonData("GuildStatus",				10, 0.15f, 0.15f, "GuildMemberProfile", 0, RightMenu.ButtonW * -1.2f, RightMenu.ButtonH * -1.2f));
		}

        _Log.W("ProfileAdditionalContent.CreateGuildButtonData() E");

		return list.ToArray();
	}
	/// <summary>
	/// 更新
	/// </summary>
	private void LateUpdate() 
	{
		// Copies the menu content's control state every frame, so LocalControl follows the
		// SetControl and RetControl calls made through menuContent. Until Run assigns menuContent,
		// nothing is updated.
		if (this.menuContent != null) {
			this.LocalControl = this.menuContent.IsControl();
		}
	}

	/// <summary>
	/// ユーザープロフィールを再取得する
	/// </summary>
	internal IEnumerator RunRenewUserProfileData() 
	{
		// Requests the profile for userId as a cached message. ErrorAction.Cont lets the flow
		// carry on after an error, and the error text is shown on failure.
		this.menuContent.SetControl(false);

		var msg = new MessageUserGetUserProfile(this.userId);
        msg.UseCache = true;

		yield return StartCoroutine(MenuMessage.Run(
			msg, 
			MenuMessage.ErrorAction.Cont, 
			null, 
			null, 
			MenuUtility.GetText("C_MENU_PROFILE_GET_ERROR"), 
			null));

		yield return new WaitForSeconds(0.1f);
		var isSuccess = msg.IsSuccess;

		// When the profile is the player's own, success also requires a second GetUser request.
		// Its result is reflected into the game state before SetupUserData reads
		// GameManager.UserData below.
		if (isSuccess == true) {
			var profileData = ((MessageUserGetUserProfile.MessageRecieveData)msg.ReceiveData).user;
			if (profileData.status == UserStatus.Self) {
				var msgGetUser = new MessageUserGetUser();
				msgGetUser.UseCache = true;

				yield return StartCoroutine(msgGetUser.ExcludeErrorHandlingRun());
				isSuccess = msgGetUser.IsSuccess;	
				if (isSuccess == true) {
					msgGetUser.ReflectedGame();
				}
			}
		}	


		// On success the common fields are always refreshed. The player's own profile adds local
		// user data. Other users reached through a friend, platoon or guild record add the list
		// data, while a raid member record or a bare id gets only the common fields. The visible
		// profile or comment edit sub-scene then redraws from the new data.
		if (isSuccess == true) {
			var recieveData = (MessageUserGetUserProfile.MessageRecieveData)msg.ReceiveData;
			this.userProfile = recieveData.user;
			this.userParamData.SetupCommonData(this.userProfile, recieveData.bond_point);
			if (this.userProfile.status == UserStatus.Self) {
				this.userParamData.SetupUserData(GameManager.UserData.Value);
			}
			else if (this.recordFriend != null || this.recordPlatoonMember != null || this.recordGuildMember != null) {
				this.userParamData.SetupUserListData(this.userProfile);
			}

			if (this.subScene == SubScene.Profile) {
				this.subProfile.RenewUserProfileData();
			}
			else if (this.subScene == SubScene.CommentEdit) {
				this.subComment.RenewUserProfileData();
			}
		}
		else {
			// On any failure the overlay shuts down through the back handler, which hides the
			// sub-scene and sets isEnd.
			yield return StartCoroutine(this.OnRightMenuButtonBack());
		}

		// Pairs with the SetControl(false) at the top; on failure it runs only after the shutdown
		// sequence has finished.
		this.menuContent.RetControl();
	}

	/// <summary>
	/// アクティブ化
	/// </summary>
	private void RenewActive() 
	{
		// Exactly one sub-scene object ends up active, or none when subScene is Max.
		this.subProfile.gameObject.SetActive(this.subScene == SubScene.Profile);
		this.subComment.gameObject.SetActive(this.subScene == SubScene.CommentEdit);
		this.subMailbox.gameObject.SetActive(this.subScene == SubScene.Mailbox);
	}

	/// <summary>
	/// いいねボタンを更新
	/// </summary>
	private void RenewNiceButton()
	{
        _Log.W("ProfileAdditionalContent.RenewNiceButton() S");
		// Guild profiles skip this entirely. Otherwise the Nice buttons in both the friend group 1
		// and the guest group 2 are set to full or half enabled from the like check, and a user id
		// of zero or below is treated as not enabled. The method then schedules itself again after
		// FriendRecordButtonLikeRenewTime, so the state refreshes while the overlay is open.
		// CancelInvoke first keeps at most one timer pending.
		if (this.IsGuildProfile == false) {
			var isEnable = false;
			if(this.userId > 0)
			{
				isEnable = (MenuUtility.LikeEnableCheck(this.userId) == MenuUtility.LIKE_ENABLE_RESULT.ENABLE);
			}

			if (isEnable == false) {
				this.rightMenu.ButtonHalfEnable("Nice", 1);
				this.rightMenu.ButtonHalfEnable("Nice", 2);
			} else {
				this.rightMenu.ButtonEnable("Nice", 1);
				this.rightMenu.ButtonEnable("Nice", 2);
			}

			var funcName = "RenewNiceButton";
			//　タイマーセットする
			this.CancelInvoke(funcName);
			this.Invoke(funcName, FriendListContentSubFriendList.FriendRecordButtonLikeRenewTime);
		}

        _Log.W("ProfileAdditionalContent.RenewNiceButton() E");
	}
	/// <summary>
	/// サブシーン変更、コルーチン
	/// </summary>
    private IEnumerator RunChangeSubScene(SubScene nextSubScene) 
	{
		// The order of steps is: set the select effect; fade out the title amount and the current
		// sub-scene; run its end; wait for the title fade; switch and activate objects; regroup
		// and pop in the right menu; set and fade in the title amount; initialise and fade in the
		// new sub-scene; wait for the buttons. With Max, every fade and menu step is skipped and
		// only the current sub-scene's RunEnd runs before its object is deactivated. Closing uses
		// this path.
		this.menuContent.SetControl(false);

		// This runs before subScene changes and works from nextSubScene. For Max no name is
		// chosen, so the effect is cleared.
		this.ChangeRightMenuEffect(nextSubScene);

		//　ニースボタンのタイマー無効化
		if (nextSubScene == SubScene.Max) {
			this.CancelInvoke("RenewNiceButton");
		}

		if (nextSubScene != SubScene.Max) 
		{
			//　タイトルアマウントのディスポアウト
			this.ReqDispOutTitleAmount();
		}
        {
			//　サブシーンの終了処理
			var sub = this.GetNowSubScene();
			if (sub != null) {
				// When closing, the fade-out is not waited for, but RunEnd still runs so the
				// sub-scene can release its state.
				if (nextSubScene != SubScene.Max) 
				{
					sub.ReqDispOut();
					while (sub.IsDispOutEnd() == false) {
						yield return 0;
					}
				}
				yield return StartCoroutine(sub.RunEnd());
			}
		}
		if (nextSubScene != SubScene.Max) 
		{
			//　タイトルアマウントのディスポアウト待ち
			yield return StartCoroutine(this.WaitDispOutEndTitleAmount());
		}

		// Waits one frame after the old sub-scene has ended before the new one is activated.
		yield return 0;

		//　サブシーン更新
		this.subScene = nextSubScene;
		this.RenewActive();

		if (this.subScene != SubScene.Max) 
		{
			//　ボタンの調整
			var toGroupId = 0;
			if (IsGuildProfile == false) {
				if (this.userProfile.status == UserStatus.Friend) {
					toGroupId = 1;
				} else if (this.userProfile.status == UserStatus.Guest) {
					toGroupId = 2;
				}
			}
			this.rightMenu.Change(toGroupId);
			//　バックタイプ指定
			var backType = RightMenu.BackType.Home;
			if((this.menuContent as MyProfileContent) == null) {
				backType = RightMenu.BackType.Prev;
			}

			this.rightMenu.ChangeBackType(backType);
			//　いいねボタンの更新
			this.RenewNiceButton();

            // 申請中および受け取り中はフレンドボタンを表示しない
            if (this.recordFriend != null &&
                (recordFriend.GetMode == MenuRecordFriend.Mode.Receive ||
                    recordFriend.GetMode == MenuRecordFriend.Mode.Send)
               )
            {
                // Only guest group 2 holds AddFriend. It is disabled while a friend request is
                // pending in either direction and re-enabled on every other switch.
                this.rightMenu.ButtonDisable("AddFriend", 2);
            }
            else
            {
                this.rightMenu.ButtonEnable("AddFriend", 2);
            }

			//　ポップアップ開始
			this.rightMenu.ReqDisp(blIn: true);
		}

		if (this.subScene != SubScene.Max) 
		{
			//　現在のサブシーンにタイトルアマウントを変更する
			if (this.subScene == SubScene.Profile) {
				this.subProfile.ChangeTitleAmount();
			} else {
				this.ChangeTitleAmount(this.menuTitleAmountTypeDataSubScene[(int)this.subScene]);
			}

			//　タイトルアマウントのディスポイン要求
			this.ReqDispInTitleAmount();
		}
        {
			//　サブシーンの初期化処理・開始処理
			var sub = this.GetNowSubScene();
			// GetNowSubScene returns null for Max, so a close skips initialisation and fade-in.
			if (sub != null) {
				yield return StartCoroutine(sub.RunInit());
				sub.ReqDispIn();
				while (sub.IsDispInEnd() == false) {
					yield return 0;
				}
			}
		}
		if (this.subScene != SubScene.Max) 
		{
			//　ボタンのポップアップ終了待ち
			while (this.rightMenu.IsDispInEndAll() == false) {
				yield return 0;
			}
		}

		yield return 0;

		this.menuContent.RetControl();
	}
	/// <summary>
	/// 現在シーンを取得する
	/// </summary>
	private MenuContentSubBase GetNowSubScene() 
	{
		MenuContentSubBase content = null;

		if (this.subScene == SubScene.Profile) {
			content = this.subProfile;
		}
		else if (this.subScene == SubScene.CommentEdit) {
			content = this.subComment;
		}
		else if (this.subScene == SubScene.Mailbox) {
			content = this.subMailbox;
		}

		return content;
	}
	/// <summary>
	/// 選択エフェクトを更新する
	/// </summary>
	private void ChangeRightMenuEffect(SubScene sub) 
	{
		// The chosen name and group must match a button in the active layout. The guild layout has
		// no comment edit button, so that case clears the effect. Outside guilds, the mailbox maps
		// to friend group 1. rightMenu can still be null here when the first fetch fails, because
		// Run calls back before creating the menu.
		string name = null;
		int groupId = 0;

		if (this.IsGuildProfile) {
			if (sub == SubScene.Profile) {
				name = "GuildMemberProfile";
				groupId = 0;
			} else if (sub == SubScene.Mailbox) {
				name = "GuildMailNew";
				groupId = 0;
			}
		} else {
			if (sub == SubScene.Profile) {
				if (this.userProfile.status == UserStatus.Self) {
					name = "Profile";
					groupId = 0;
				} else if (this.userProfile.status == UserStatus.Friend) {
					name = "FriendProfile";
					groupId = 1;
				} else {
					name = "GuestProfile";
					groupId = 2;
				}
			} else if (sub == SubScene.CommentEdit) {
				name = "CommentEdit";
				groupId = 0;
			} else if (sub == SubScene.Mailbox) {
				name = "Mailbox";
				groupId = 1;
			} 
		}

		if (this.rightMenu != null) {
			if (name != null) {
				this.rightMenu.SetSelectEffect(name, groupId, withSound: true);
			} else {
				this.rightMenu.ClearSelectEffect();
			}
		}
	}

	/// <summary>
	/// タイトルアマウントのディスポイン要求
	/// </summary>
	internal void ReqDispInTitleAmount() 
	{
		// Both title amount requests forward to menuContent; true fades the title amount in and
		// false fades it out.
		this.menuContent.TitleAmountReqDisp(true);
	}
	/// <summary>
	/// タイトルアマウントのディスポアウト要求
	/// </summary>
	internal void ReqDispOutTitleAmount() 
	{
		this.menuContent.TitleAmountReqDisp(false);
	}
	/// <summary>
	/// タイトルアマウントのディスポイン待ち
	/// </summary>
	internal IEnumerator WaitDispInEndTitleAmount() 
	{
		// Returns at once when the menu content has no tween; otherwise it yields each frame until
		// the fade-in has finished.
		var menuTween = this.menuContent.TitleAmountGetTween();
		if (menuTween != null) {
			while (menuTween.IsDispInEnd() == false) {
				yield return 0;
			}
		}
	}
	/// <summary>
	/// タイトルアマウントのディスポアウト待ち
	/// </summary>
	internal IEnumerator WaitDispOutEndTitleAmount() 
	{
		// Same as the fade-in wait but for fade-out. RunChangeSubScene waits on this before
		// switching sub-scenes.
		var menuTween = this.menuContent.TitleAmountGetTween();
		if (menuTween != null) {
			while (menuTween.IsDispOutEnd() == false) {
				yield return 0;
			}
		}
	}
	/// <summary>
	/// タイトルアマウントを変更
	/// </summary>
	internal void ChangeTitleAmount(MenuTitleAmount.Type type) 
	{
		// Type.Max is treated as "keep the current title amount".
		if (type != MenuTitleAmount.Type.Max) {
			this.menuContent.TitleAmountChange(type);
		}
	}
	/// <summary>
	/// サブシーンタイトルアマウントタイプデータ
	/// </summary>
	private MenuTitleAmount.Type[] menuTitleAmountTypeDataSubScene = new MenuTitleAmount.Type[] {
		MenuTitleAmount.Type.ProfileMyProfile,
		MenuTitleAmount.Type.ProfileCommentEdit,
		MenuTitleAmount.Type.ProfileMailbox
	};
	/// <summary>
	/// サブシーン変更
	/// </summary>
	internal IEnumerator RunChangeSceneLooksChange() 
	{
		//　コンテンツの一時変更
		yield return StartCoroutine(this.menuContent.ProfileSetChangeContentLooksChangeContent());

		//　サブシーンの廃棄
        yield return StartCoroutine(this.RunChangeSubScene(SubScene.Max));
	}

	/// <summary>
	/// 右メニューボタンの動作を終了します
	/// </summary>
	internal IEnumerator OnRightMenuButtonBack() 
	{
		// The sub-scene is closed first; setting isEnd afterwards releases Run's wait loop, which
		// then returns control.
		yield return StartCoroutine(this.RunChangeSubScene(SubScene.Max));
		this.isEnd = true;
	}
	/// <summary>
	/// 右メニューボタンの動作をプロフィールにします
	/// </summary>
	internal IEnumerator OnRightMenuButtonProfile() 
	{
		// Saves the current effect so OnRightMenuSubMenuMask can restore it when the sub-menu is
		// dismissed, then opens sub-menu group 20 and waits for it to pop in. The friend (21),
		// guest (22) and guild member (10) handlers repeat this with their own group.
		this.menuContent.SetControl(false);
		this.effectButtonBak = this.rightMenu.GetSelectEffect();
		this.rightMenu.SetSelectEffect("Profile", 0, withSound: true);
		this.rightMenu.ReqDispSubMenuIn(20);
		while (this.rightMenu.IsDispInEndAll() == false) {
			yield return 0;
		}
		this.menuContent.RetControl();
	}
	/// <summary>
	/// 右メニューボタンの動作をフレンドプロフィールにします
	/// </summary>
	internal IEnumerator OnRightMenuButtonFriendProfile() 
	{
		this.menuContent.SetControl(false);
		this.effectButtonBak = this.rightMenu.GetSelectEffect();
		this.rightMenu.SetSelectEffect("FriendProfile", 1, withSound: true);
		this.rightMenu.ReqDispSubMenuIn(21);
		while (this.rightMenu.IsDispInEndAll() == false) {
			yield return 0;
		}
		this.menuContent.RetControl();
	}
	/// <summary>
	/// 右メニューボタンの動作をゲストプロフィールにします
	/// </summary>
	internal IEnumerator OnRightMenuButtonGuestProfile() 
	{
		this.menuContent.SetControl(false);
		this.effectButtonBak = this.rightMenu.GetSelectEffect();
		this.rightMenu.SetSelectEffect("GuestProfile", 2, withSound: true);
		this.rightMenu.ReqDispSubMenuIn(22);
		while (this.rightMenu.IsDispInEndAll() == false) {
			yield return 0;
		}
		this.menuContent.RetControl();
	}
	/// <summary>
	/// 右メニューボタンの動作をギルドメンバープロフィールにします
	/// </summary>
	internal IEnumerator OnRightMenuButtonGuildMemberProfile() 
	{
		this.menuContent.SetControl(false);
		this.effectButtonBak = this.rightMenu.GetSelectEffect();
		this.rightMenu.SetSelectEffect("GuildMemberProfile", 0, withSound: true);
		this.rightMenu.ReqDispSubMenuIn(10);
		while (this.rightMenu.IsDispInEndAll() == false) {
			yield return 0;
		}
		this.menuContent.RetControl();
	}
	/// <summary>
	/// 右メニューボタンの動作を戻します
	/// </summary>
	internal IEnumerator OnRightMenuSubMenuMask() 
	{
		this.menuContent.SetControl(false);
		// Puts back the effect saved by the last handler that opened a sub-menu or changed the
		// selection, then waits for the sub-menu to leave.
		this.rightMenu.SetSelectEffect(this.effectButtonBak);
		this.rightMenu.ReqDispSubMenuOut();
		while (this.rightMenu.IsDispOutEndAll() == false) {
			yield return 0;
		}
		this.menuContent.RetControl();
	}
	/// <summary>
	/// 右メニューボタンのアクションをサマリーにします
	/// </summary>
	internal IEnumerator OnRightMenuButtonSummary()
	{
		// Closes the sub-menu, then shows the summary. From another sub-scene the type is preset
		// before switching, so the profile sub-scene starts on it; inside Profile the sub-scene is
		// asked to change its display in place. The sub-menu fade-out is awaited in either case.
		// The EquipmentAbility and Status handlers follow the same pattern.
		this.menuContent.SetControl(false);
		this.rightMenu.ReqDispSubMenuOut();

		var setType = ProfileAdditionalContentSubProfile.Type.Summary;

		if (this.subScene != SubScene.Profile) {
			this.subProfile.ChangeProfileType(setType);
			yield return StartCoroutine(this.RunChangeSubScene(SubScene.Profile));
		} else {
			yield return StartCoroutine(this.subProfile.ReqDispChangeCurrentProfile(setType));
		}
		while (this.rightMenu.IsDispOutEndAll() == false) {
			yield return 0;
		}
		this.menuContent.RetControl();
	}
	/// <summary>
	/// 右メニューボタンのアクションをつけている装備と能力説明にします
	/// </summary>
	internal IEnumerator OnRightMenuButtonEquipmentAbility() 
	{
		// Same flow as the summary handler, with the equipment and ability display type.
		this.menuContent.SetControl(false);
		this.rightMenu.ReqDispSubMenuOut();

		var setType = ProfileAdditionalContentSubProfile.Type.EquipAbility;

		if (this.subScene != SubScene.Profile) {
			this.subProfile.ChangeProfileType(setType);
			yield return StartCoroutine(this.RunChangeSubScene(SubScene.Profile));
		} else {
			yield return StartCoroutine(this.subProfile.ReqDispChangeCurrentProfile(setType));
		}
		while (this.rightMenu.IsDispOutEndAll() == false) {
			yield return 0;
		}			
		this.menuContent.RetControl();
	}
	/// <summary>
	/// 右メニューボタンのアクションをステータスにします
	/// </summary>
	internal IEnumerator OnRightMenuButtonStatus() 
	{
		// Same flow as the summary handler, with the status display type. It is reachable only
		// from sub-menu groups 20 and 10, which hold Status.
		this.menuContent.SetControl(false);
		this.rightMenu.ReqDispSubMenuOut();
		
		var setType = ProfileAdditionalContentSubProfile.Type.Status;

		if (this.subScene != SubScene.Profile) {
			this.subProfile.ChangeProfileType(setType);
			yield return StartCoroutine(this.RunChangeSubScene(SubScene.Profile));
		} else {
			yield return StartCoroutine(this.subProfile.ReqDispChangeCurrentProfile(setType));
		}
		while (this.rightMenu.IsDispOutEndAll() == false) {
			yield return 0;
		}			
		this.menuContent.RetControl();
	}
	/// <summary>
	/// 右メニューボタンのアクションをプロフィールコメント編集にします
	/// </summary>
	internal IEnumerator OnRightMenuButtonCommentEdit()
	{
		this.menuContent.SetControl(false);
		// Already in comment edit, this only takes and returns control.
		if (this.subScene != SubScene.CommentEdit) {
			yield return StartCoroutine(this.RunChangeSubScene(SubScene.CommentEdit));
		}
		this.menuContent.RetControl();
	}
	/// <summary>
	/// 右メニューボタンのアクションを名前変更にします
	/// </summary>
	internal IEnumerator OnRightMenuButtonNameEdit() 
	{
		this.menuContent.SetControl(false);
		// When renaming is allowed, only the name edit window's fade-in is awaited here. Otherwise
		// a back-only dialog shows the lock period from the game constant and the time renaming
		// becomes possible again, and the dialog is destroyed once it closes.
		if (MenuUtility.NameEditEnableCheck()) {
			this.nameEditWindow.ReqDispIn();
			while (this.nameEditWindow.IsDispInEnd() == false) {
				yield return 0;
			}
		} else {
			var simpleDialog = MenuSimpleDialog.Create(this.panelRoot.gameObject);
			simpleDialog.Init(MenuSimpleDialog.Type.Back, string.Empty, this.gameObject);
			simpleDialog.AddLabel(MenuUtility.GetText("C_MENU_PROFILE_DIALOGUE_NAME_EDIT_DISABLE_01", Database<GameConstantDatabase,GameConstantData>.Get("CHAR_NAME_CHANGE_IMPOSSIBLE_DAYS").IntValue), 0, 140f);
			simpleDialog.AddLabel(MenuUtility.GetText("C_MENU_PROFILE_DIALOGUE_NAME_EDIT_DISABLE_02", MenuUtility.GetNameEditEnableTime().ToString()), 0, 30f);
			yield return StartCoroutine(MenuSimpleDialog.RunDisp(simpleDialog));
			GameObject.Destroy(simpleDialog.gameObject);
			simpleDialog = null;
		}
		this.menuContent.RetControl();
	}
	/// <summary>
	/// 右メニューボタンのアクションをパスワード変更にします
	/// </summary>
	internal IEnumerator OnRightMenuButtonChangePass() 
	{
		this.menuContent.SetControl(false);

        var isSucceeded = false;
        // SetUserPassword reports its outcome through the callback; a failure is only logged, and
        // control is returned either way.
        yield return this.StartCoroutine(GameManager.SetUserPassword(false, (success) =>
        {
            isSucceeded = success;
        }));
        if (!isSucceeded)
        {
            Debug.LogError("##### SET-PASSWORD fail");
        }

		this.menuContent.RetControl();
	}
	/// <summary>
	/// 右メニューボタンの動作をフレンド申請にします
	/// </summary>
	internal IEnumerator OnRightMenuButtonAddFriend() 
	{
		this.menuContent.SetControl(false);
		this.rightMenu.SetSelectEffect("AddFriend", 2, withSound: true);
		//　戻りSEをでないようにする
		this.effectButtonBak = null;

		// The three text keys are the friend list's propose confirm, success and error strings.
		// Control goes to the menu content while RunMessageFriend shows its dialogs, and the
		// outcome comes back through the callback.
		var messageType = typeof(MessageFriendPropose);
		if (messageType != null) {
			var msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;

			this.menuContent.SetControl(true);
			var strKeyConfirm = "C_MENU_FRIENDLIST_PROPOSE_CONFIRM";
			var strKeySuccess = "C_MENU_FRIENDLIST_PROPOSE_SUCCESS";
			var strKeyError = "C_MENU_FRIENDLIST_PROPOSE_ERROR";

			yield return StartCoroutine(this.menuContent.RunMessageFriend(this.userProfile.id, this.userProfile.char_name, messageType,
				strKeyConfirm, strKeySuccess, strKeyError,
				(afterAction) => {
					msgAfterAction = afterAction;
				}
			));

			this.menuContent.RetControl();

			// After a successful request from a friend record, the record is removed from its list
			// and the overlay closes. Requests started from other records leave the overlay open.
			if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success) {
				if (this.recordFriend != null) {
					this.recordFriend.ReqDeleteFromList();
					yield return StartCoroutine(this.RunChangeSubScene(SubScene.Max));
					this.isEnd = true;
				}
			}
		}
		
		this.menuContent.RetControl();
	}
	/// <summary>
	/// 右メニューボタンの動作をフレンド解除にします
	/// </summary>
	internal IEnumerator OnRightMenuButtonUnFriend() 
	{
		// Saves the current effect, highlights unfriend and runs the cancel request with the
		// friend list's cancel texts, in the same way as add-friend.
		this.menuContent.SetControl(false);
		this.effectButtonBak = this.rightMenu.GetSelectEffect();
		this.rightMenu.SetSelectEffect("UnFriend", 1, withSound: true);

		var messageType = typeof(MessageFriendCancel);
		if (messageType != null) {
			var msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;

			this.menuContent.SetControl(true);
			var strKeyConfirm = "C_MENU_FRIENDLIST_CANCEL_CONFIRM";
			var strKeySuccess = "C_MENU_FRIENDLIST_CANCEL_SUCCESS";
			var strKeyError = "C_MENU_FRIENDLIST_CANCEL_ERROR";

			yield return StartCoroutine(this.menuContent.RunMessageFriend(this.userProfile.id, this.userProfile.char_name, messageType,
				strKeyConfirm, strKeySuccess, strKeyError,
				(afterAction) => {
					msgAfterAction = afterAction;
				}
			));

			this.menuContent.RetControl();

			if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success) {
				if (this.recordFriend != null) {
					this.recordFriend.ReqDeleteFromList();
					yield return StartCoroutine(this.RunChangeSubScene(SubScene.Max));
					this.isEnd = true;
				}
			}
		}
		
		// The saved effect is restored only when the overlay is still open; after a close the menu
		// has already been torn down.
		if (this.isEnd == false) {
			this.rightMenu.SetSelectEffect(this.effectButtonBak);
		}
		this.menuContent.RetControl();
	}
	/// <summary>
	/// 右メニューボタンの動作をいいね！にします
	/// </summary>
	internal IEnumerator OnRightMenuButtonNice() 
	{
		this.menuContent.SetControl(false);
		this.effectButtonBak = this.rightMenu.GetSelectEffect();
		// Guests use group 2 and everyone else group 1, matching the groups that hold a Nice
		// button.
		var groupId = 1;
		if (this.userProfile.status == UserStatus.Guest) {
			groupId = 2;
		}
		this.rightMenu.SetSelectEffect("Nice", groupId, withSound: true);

		var msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;

		// The like request goes through the first non-null record, in the order friend, platoon,
		// raid. With only a bare id or a guild record, no request is made, the result stays Non
		// and only the effect is restored.
		if (this.recordFriend != null) {
			yield return StartCoroutine(this.menuContent.RunLike(this.recordFriend,
				(afterAction) => {
					msgAfterAction = afterAction;
				}
			));
		} else if (this.recordPlatoonMember != null) {
			yield return StartCoroutine(this.menuContent.RunLike(this.recordPlatoonMember,
				(afterAction) => {
					msgAfterAction = afterAction;
				}
			));
		} else if (this.recordRaidPlatoonMember != null) {
			yield return StartCoroutine(this.menuContent.RunLike(this.recordRaidPlatoonMember,
				(afterAction) => {
					msgAfterAction = afterAction;
				}
			));
		}
	
		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success) {
			// Refreshes the Nice buttons at once after a successful like; this also restarts the
			// refresh timer.
			this.RenewNiceButton();
		}

		this.rightMenu.SetSelectEffect(this.effectButtonBak);
		this.menuContent.RetControl();
	}
	/// <summary>
	/// 右メニューボタンの動作をメール作成にします
	/// </summary>
	internal IEnumerator OnRightMenuButtonMailNew() 
	{
		this.menuContent.SetControl(false);
		this.effectButtonBak = this.rightMenu.GetSelectEffect();
		this.rightMenu.SetSelectEffect("MailNew", 1, withSound: true);

		// The mail dialog is set up for the viewed user. It waits one frame before fading in, and
		// the RunChangeSubScene-style control handoff happens only while the dialog waits for
		// input.
		var dialog = MenuMailDialog.Create(this.panelRoot.gameObject);
		dialog.name = "MailDialog (Create)";
		dialog.InitCreate(this.userProfile.id, this.userProfile.char_name);
		yield return 0;
		dialog.ReqDispIn();
		while (dialog.IsDispInEnd() == false) {
			yield return 0;
		}
		
		var isSendMail = false;

		bool isRetry;
		// Failure resets the result and waits for input again. Success records that mail was sent,
		// and any other result leaves the loop without sending.
		do {
			isRetry = false;
			dialog.ResultReset();
			this.menuContent.SetControl(true);
			while (dialog.IsEnd() == false) {
				yield return 0;
			}
			this.menuContent.RetControl();
			var result = dialog.GetResult();
			if (result == MenuMailDialog.Result.Success) {		
				isSendMail = true;
			} else if (result == MenuMailDialog.Result.Failure) {		
				isRetry = true;
			}
		} while (isRetry == true);
		// The fade-out starts before the mailbox refresh, so both animations run at the same time.
		dialog.ReqDispOut();

		if (isSendMail == true) {
			// When mail was sent while the mailbox is visible, the mailbox goes through a full
			// fade-out, end, init and fade-in cycle so the list is rebuilt.
			if (this.subScene == SubScene.Mailbox) {
				this.subMailbox.ReqDispOut();
				while (this.subMailbox.IsDispOutEnd() == false) {
					yield return 0;
				}
				yield return StartCoroutine(this.subMailbox.RunEnd());
				yield return StartCoroutine(this.subMailbox.RunInit());
				this.subMailbox.ReqDispIn();
				while (this.subMailbox.IsDispInEnd() == false) {
					yield return 0;
				}
			}
		}

		// The dialog is destroyed only after its fade-out finishes; the saved effect is then
		// restored.
		while (dialog.IsDispOutEnd() == false) {
			yield return 0;
		}
		MenuUtility.Destroy(dialog.gameObject);

		this.rightMenu.SetSelectEffect(this.effectButtonBak);
		this.menuContent.RetControl();
	}
	/// <summary>
	/// 右メニューボタンの動作をメールボックスにします
	/// </summary>
	internal IEnumerator OnRightMenuButtonMailbox() 
	{
        this.menuContent.SetControl(false);
        // Highlights the mailbox button and clears the saved effect, then switches to the mailbox
        // sub-scene unless it is already shown.
        this.rightMenu.SetSelectEffect("Mailbox", 1, withSound: true);
        this.effectButtonBak = null;

        if (this.subScene != SubScene.Mailbox)
        {
            yield return StartCoroutine(this.RunChangeSubScene(SubScene.Mailbox));
        }
        this.menuContent.RetControl();
    }
	/// <summary>
	/// 右メニューボタンの動作をギルドメンバー・フレンド申請にします
	/// </summary>
	internal IEnumerator OnRightMenuButtonGuildAddFriend() 
	{
		// The guild add-friend, unfriend and mail buttons forward to the shared handlers, so they
		// follow the same success and close rules.
		yield return StartCoroutine(this.OnRightMenuButtonAddFriend());
	}
	/// <summary>
	/// 右メニューボタンの動作をギルドメンバー・フレンド解除にします
	/// </summary>
	internal IEnumerator OnRightMenuButtonGuildUnFriend() {
		yield return StartCoroutine(this.OnRightMenuButtonUnFriend());
	}
	/// <summary>
	/// 右メニューボタンの動作をギルドメンバー・メール作成にします
	/// </summary>
	internal IEnumerator OnRightMenuButtonGuildMailNew() {
		yield return StartCoroutine(this.OnRightMenuButtonMailNew());
	}
	/// <summary>
	/// 右メニューボタンの動作をギルドメンバー・ギルド称号変更にします
	/// </summary>
	internal IEnumerator OnRightMenuButtonGuildEditGuildTitle()
	{
		this.menuContent.SetControl(false);

		// The input is pre-filled with the member's current guild title when a guild record
		// exists; otherwise the field keeps its default.
		string inputGuildTitle = null;

		if(this.recordGuildMember != null)
		{
			inputGuildTitle = this.recordGuildMember.GuildTitle;
		}

		var dialog = MenuInputDialog.Create(this.panelRoot.gameObject);
		dialog.Init(null, MenuInputDialog.DispType.GuildTitle);
		if (inputGuildTitle != null) 
		{
			dialog.SetText(inputGuildTitle);
		}

		dialog.ReqDispIn();
		while (dialog.IsDispInEnd() == false) {
			yield return 0;
		}

		this.menuContent.SetControl(true);
		// Control goes to the menu content while this loop waits for the dialog result to leave
		// INIT.
		while ((dialog.result == MenuInputDialog.Result.INIT)) {
			yield return 0;
		}
		this.menuContent.RetControl();

		dialog.ReqDispOut();
		while (dialog.IsDispOutEnd() == false) {
			yield return 0;
		}
		// Only Button1 accepts the typed title. Any other result nulls it, so no request is sent.
		if (dialog.result == MenuInputDialog.Result.Button1) {
			inputGuildTitle = dialog.GetNowValue();
		} else {
			inputGuildTitle = null;
		}
		MenuUtility.Destroy(dialog.gameObject);

		if (inputGuildTitle != null) {
			var charName = this.userProfile.char_name;

			// Sends a cached title-change message for the viewed user, with confirm, success and
			// error texts built from the name. The error text is followed by
			// MenuUtility.TextColorWhite.
			var msg = new MessageGuildChangeUserTitle(this.userProfile.id, inputGuildTitle);
            msg.UseCache = true;
			yield return StartCoroutine(MenuMessage.Run(
				msg, 
				MenuMessage.ErrorAction.Cont, 
				MenuUtility.GetText("C_MENU_PROFILE_GUILD_EDIT_GUILD_TITLE_CONFIRM", charName, inputGuildTitle), 
				MenuUtility.GetText("C_MENU_PROFILE_GUILD_EDIT_GUILD_TITLE_SUCCESS", charName),
				MenuUtility.GetText("C_MENU_PROFILE_GUILD_EDIT_GUILD_TITLE_ERROR", charName) + MenuUtility.TextColorWhite));
		}

		this.menuContent.RetControl();
	}
	/// <summary>
	/// 右メニューボタンの動作をギルドメンバー・脱退にします
	/// </summary>
	internal IEnumerator OnRightMenuButtonGuildLeave()
	{
		this.menuContent.SetControl(false);

		var msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;
		var charName = this.userProfile.char_name;

		// Sends a removal message for the viewed user's id after a confirmation.
		// CreateGuildButtonData offers this button only to leaders or sub-leaders viewing another
		// member. A successful result closes the overlay.
		var msg = new MessageGuildRemoveMember(this.userProfile.id);
        msg.UseCache = true;
		yield return StartCoroutine(
			MenuMessage.Run(
				msg, 
				MenuMessage.ErrorAction.Cont, 
				MenuUtility.GetText("C_MENU_PROFILE_GUILD_REMOVE_MEMBER_CONFIRM", charName), 
				MenuUtility.GetText("C_MENU_PROFILE_GUILD_REMOVE_MEMBER_SUCCESS", charName),
				MenuUtility.GetText("C_MENU_PROFILE_GUILD_REMOVE_MEMBER_ERROR", charName), 
				(afterAction) =>
				{
					msgAfterAction = afterAction;
				}));

		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
		{
			yield return StartCoroutine(this.RunChangeSubScene(SubScene.Max));
			this.isEnd = true;
		}

		this.menuContent.RetControl();
	}
	/// <summary>
	/// 右メニューボタンのアクションをサマリーにします
	/// </summary>
	internal IEnumerator OnRightMenuButtonGuildProfileSummary() {
		// The guild sub-menu buttons forward to the shared summary, equipment and status handlers.
		yield return StartCoroutine(this.OnRightMenuButtonSummary());
	}
	/// <summary>
	/// 右メニューボタンのアクションをつけている装備と能力説明にします
	/// </summary>
	internal IEnumerator OnRightMenuButtonGuildEquipmentAbility() {
		yield return StartCoroutine(this.OnRightMenuButtonEquipmentAbility());
	}
	/// <summary>
	/// 右メニューボタンのアクションをステータスにします
	/// </summary>
	internal IEnumerator OnRightMenuButtonGuildStatus() {
		yield return StartCoroutine(this.OnRightMenuButtonStatus());
	}

	internal IEnumerator OnClickMenuRecordProfileCommentButtonEdit(MenuRecordProfileComment record)
	{		
		// Pre-fills the comment edit window from the local player's own user data, not from
		// userProfile. Comment edit is only reachable from the own-profile group 0.
		var userData = GameManager.UserData.Value;

		var typeEdit = ProfileAdditionalContentInputWindow.Type.MissionStartComment;
		string initStr = string.Empty;

		// Each record mode selects an input window type and the stored text to start from; for
		// example, MissionFriendDead starts from mission_praise_text. A mode not listed keeps
		// MissionStartComment with an empty string.
		switch (record.NowMode)
		{
		case MenuRecordProfileComment.Mode.MissionStart:
			typeEdit = ProfileAdditionalContentInputWindow.Type.MissionStartComment;
			initStr = userData.mission_start_text;
			break;
		case MenuRecordProfileComment.Mode.MissionFriendDead:
			typeEdit = ProfileAdditionalContentInputWindow.Type.MissionFriendDeadComment;
			initStr = userData.mission_praise_text;
			break;
		case MenuRecordProfileComment.Mode.MissionThanks:
			typeEdit = ProfileAdditionalContentInputWindow.Type.MissionThanksComment;
			initStr = userData.mission_encouragement_text;
			break;
		case MenuRecordProfileComment.Mode.MissionPinch:
			typeEdit = ProfileAdditionalContentInputWindow.Type.MissionPinchComment;
			initStr = userData.mission_pinch_text;
			break;
		case MenuRecordProfileComment.Mode.MissionEnd:
			typeEdit = ProfileAdditionalContentInputWindow.Type.MissionEndComment;
			initStr = userData.mission_end_text;
			break;
		case MenuRecordProfileComment.Mode.VisitGreeting:
			typeEdit = ProfileAdditionalContentInputWindow.Type.VisitGreetingComment;
			initStr = userData.visit_greeting_text;
			break;
		case MenuRecordProfileComment.Mode.VisitGuildRoom:
			typeEdit = ProfileAdditionalContentInputWindow.Type.VisitGuildRoomComment;
			initStr = userData.visit_guild_room_text;
			break;
		case MenuRecordProfileComment.Mode.Thanks:
			typeEdit = ProfileAdditionalContentInputWindow.Type.RescuedThanksText;
			initStr = userData.thanks_text;
			break;
		case MenuRecordProfileComment.Mode.RaidJobAbilitySupport:
			typeEdit = ProfileAdditionalContentInputWindow.Type.RaidJobAbilitySupport;
			initStr = userData.raid_job_ability_support_text;
			break;
		}

		this.commentEditWindow.Setup(typeEdit, initStr);
		this.commentEditWindow.ReqDispIn();

		// Waits only until the window reports that it has ended; this coroutine does not take or
		// return control itself.
		while(this.commentEditWindow.IsEnd() == false)
		{
			yield return null;
		}
	}

	/// <summary>
	/// メニューダイアログの外見変更OKをタップ
	/// </summary>
	internal IEnumerator OnMenuDialogLooksChangeRunOK() 
	{
		// The sub-scene is torn down first, and then the menu content switches to the looks-change
		// content; isEnd stays false.
		yield return StartCoroutine(this.RunChangeSubScene(SubScene.Max));
		yield return StartCoroutine(this.menuContent.ProfileSetChangeContentLooksChangeContent());
	}
}
