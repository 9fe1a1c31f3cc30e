/*
 * Fills one selectable row of the guest candidate list from a prefab. Init takes the guest data
 * and a DispType and sets the background colour, class, face, job and deck icons, name, levels,
 * deck name, deck strength and weapon icon; it sets the three bonus numbers to 0 and hides the
 * bonus icons. SetupClassFriendPoint, called afterwards with mission or raid level data, decides
 * the friend, team and level-gap flags, shows the matching icons and sums the class point, friend
 * point and friend bond bonuses. Select, SetMask and ChangeDisp switch parts of the row on and
 * off, and OnClick forwards the click to the target object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//========================================
// メニュー：編成メンバー候補レコード
//========================================
[Serializable]
internal sealed class MenuRecordMemberCandidate :
	MenuRecordBase
{
	/// <summary>
	/// Indexes baseSpriteColor, so the three members must stay in step with its three colours; Max
	/// has no colour.
	/// </summary>
	internal enum DispType : int
	{
		Friend = 0,
		Guest,
		TeamMember,
		
		Max,
	}
	/// <summary>
	/// Chooses which one of objectBonus and objectStyle ChangeDisp shows.
	/// </summary>
	internal enum DispChangeType : int
	{
		Bonus = 0,
		Style,
		
		Max,
	}
	
	//==================================================
	// 値
	//==================================================
	
	// プレハブ名
	internal static readonly string PREFAB_NAME = "Menu/Common/MenuRecordMember/MenuRecordMemberCandidate";
	
	// バックグラウンド画像色
	private Color[] baseSpriteColor = new Color[]
	{
		new Color(196f/255f, 169f/255f, 83f/255f, 1.0f),	// 区分あり(フレンド)		金
		new Color(46f/255f, 166f/255f, 218f/255f, 1.0f),	// 区分あり(ゲスト)		青
		new Color(46f/255f, 166f/255f, 218f/255f, 1.0f),	// 区分あり(パーティーメンバー)		青
	};
	
	
	//==================================================
	// 変数(SerializeField)
	//==================================================
	[SerializeField]
	private UISprite spriteBase = null;	// バックグラウンド
	
	[SerializeField]
	private UISprite spriteSelect = null;	// 選択背景
	
	[SerializeField]
	private UISprite spriteMask = null;	// マスク
	
	[SerializeField]
	private GameObject objectBonus = null;	// ボーナス表示オブジェクト(絆値・ポイント等)
	
	[SerializeField]
	private GameObject objectStyle = null;	// ステータス表示オブジェクト(攻撃力・デッキ)
	
	[SerializeField]
	private UISprite spriteClass = null;	// クラスアイコン
	
	[SerializeField]
	private UISprite spriteFaceIcon = null;		// 表情アイコン
	
	[SerializeField]
	private UILabel labelName = null;	// ネーム
	
	[SerializeField]
	private MenuNumberSprite numberSpriteLv = null;	// 数値：レベル
	
	[SerializeField]
	private UISprite spriteIconJob = null;	// アイコン：職
	
	[SerializeField]
	private MenuNumberSprite numberSpriteJobLv = null;	// 数値：ジョブレベル
	
	[SerializeField]
	private GameObject objHyphenJobLv = null;	// ジョブレベル非表示位置用オブジェクト
	
	[SerializeField]
	private UISprite spriteIconTeam = null;	// アイコン：チームメンバー
	
	[SerializeField]
	private UISprite spriteIconFriend = null;	// アイコン：フレンド
	
	[SerializeField]
	private UISprite spriteIconLevelGap = null;	// アイコン：ＬＶ差ボーナス
	
	[SerializeField]
	private UILabel labelDeckName = null;	// デッキ名
	
	[SerializeField]
	private MenuNumberSprite numberSpriteDeckStrength = null;	// 数値：デッキ評価
	
	[SerializeField]
	private UISprite[] spriteDeckSlotTypeArray = null;	// デッキスロットアイコン
	
	[SerializeField]
	private UISprite[] spriteDeckSlotBaseArray = null;	// デッキスロットアイコン背景
	
	[SerializeField]
	private ItemIconSetter itemIcon = null;	// アイテムアイコン
	
	//--------------------------------------------------
	
	[SerializeField]
	private GameObject groupFriendBond = null;	// グループ：絆値・クラスポイント・フレンドポイント・フレンド絆
	
	[SerializeField]
	private MenuNumberSprite numberSpriteClassPoint = null;	// 数値：クラスポイント
	
	[SerializeField]
	private MenuNumberSprite numberSpriteFriendPoint = null;	// 数値：フレンドポイント
	
	[SerializeField]
	private MenuNumberSprite numberSpriteFriendBond = null;	// 数値：フレンド絆
	
	//--------------------------------------------------
	
	private bool isSelect = false;	// このレコードを選択中か
	/// <summary>
	/// Stays Max until Init runs; Init picks the background colour by it, and SetupClassFriendPoint
	/// reads it for the friend flag, so Max there would index past the colour array.
	/// </summary>
	internal DispType dispType = DispType.Max;	// 表示タイプ
	
	internal MissionGuestData infoFriend = null;	// フレンド情報
	
	private readonly string FaceIconBoy  = "IconBoy";			// アイコン画像に指定する画像名(男性)
	private readonly string FaceIconGirl = "IconGirl";			// アイコン画像に指定する画像名(女性)
	
	
	//==================================================
	// プロパティ
	//==================================================
	
	internal bool Select
	{
		// Setting the value also shows or hides the selection background, so the flag and the
		// sprite change together.
		set
		{
			isSelect = value;
			spriteSelect.gameObject.SetActive(isSelect);
		}
		get
		{
			return isSelect;
		}
	}
	
	internal bool SelectSe
	{
		// true sets the button type to Ok and false sets it to Cancel; if this object has no
		// MenuButtonSetterSimple the value is dropped, and there is no getter.
		set
		{
			MenuButtonSetterSimple buttonSetter = this.gameObject.GetComponent<MenuButtonSetterSimple>();
			
			if( buttonSetter != null )
			{
				MenuButtonSetterSimple.ButtonType type = MenuButtonSetterSimple.ButtonType.Ok;
				
				if( value == false ) type = MenuButtonSetterSimple.ButtonType.Cancel;
				
				buttonSetter.SetType(type);
			}
		}
	}
	
	internal static MenuRecordMemberCandidate Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<MenuRecordMemberCandidate>(parent, PREFAB_NAME);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	internal void Init(MissionGuestData infoFriend, DispType dispType, GameObject clickEventTarget)
	{
		// infoFriend must carry user data, because every argument below is read from it; the
		// object name pads the user id, e.g. 42 gives "Company 042".
		this.infoFriend = infoFriend;
		
		Init( 
			string.Format("Company {0:000}", this.infoFriend.user.id),	// name
			dispType,
			this.infoFriend.user.char_name,	// charName
			(Sex)this.infoFriend.user.sex,	// Sex
			this.infoFriend.user.deck_name,	// deckName
			this.infoFriend.user.deck_strength,	// deckStrength
			this.infoFriend.user.deck_slot_kinds,	// deckSlotKinds
			this.infoFriend.user.level,	// level
			this.infoFriend.user.class_id,		// classId
			this.infoFriend.user.job_id,		// jobId
			this.infoFriend.user.job_level,		// jobLevel
			this.infoFriend.user.weapon_id	,	// weaponId
			clickEventTarget);
	}
	/// <summary>
	/// Sets the whole row from the passed values; the bonus numbers start at 0 and the bonus icons
	/// start hidden until SetupClassFriendPoint runs.
	/// </summary>
	private void Init(string objName, DispType dispType, string name, Sex sex, string deckName, int deckStrength, List<AbilitySlotType> deckSlotKinds, int level, SchoolClass classId, System.Nullable<Job> jobId, System.Nullable<int> jobLevel, int weaponId, GameObject clickEventTarget)
	{
		base.Init(clickEventTarget);
		
		this.dispType = dispType;
		
		MenuUtility.SetLocalPositionXYZ(gameObject, 0.0f, 0.0f, 0.0f);
		
		gameObject.name = objName;
		
		Select = false;
		
		// バックグラウンド色
		this.spriteBase.color = baseSpriteColor[(int)dispType];
		
		// クラスアイコン
		MenuUtility.ChangeSpriteTexture(this.spriteClass, "ClassIcon" + (int)classId);
		
		// 表情アイコン名
		if(sex == Sex.Man)
		{
			MenuUtility.ChangeSpriteTexture(this.spriteFaceIcon, FaceIconBoy);
			// The boy and girl face icons sit at different x offsets, -15 and -10.
			MenuUtility.SetLocalPositionX(this.spriteFaceIcon.gameObject, -15.0f);
		}
		else
		{
			MenuUtility.ChangeSpriteTexture(this.spriteFaceIcon, FaceIconGirl);
			MenuUtility.SetLocalPositionX(this.spriteFaceIcon.gameObject, -10.0f);
		}
		
		// ネーム
		labelName.text = name;
		
		// レベル
		numberSpriteLv.Value = level;
		
		// With a job, the job icon is set, and the level number replaces the hyphen only when
		// jobLevel is also set; otherwise these objects keep their current state. With no job, the
		// icon and number are hidden and the hyphen is shown.
		if(jobId != null)
		{
			string jobIconName = MenuUtility.GetJobIconName((Job)jobId);
			MenuUtility.ChangeSpriteTexture(this.spriteIconJob, jobIconName);
			
			if(jobLevel != null)
			{
				numberSpriteJobLv.gameObject.SetActive(true);
				numberSpriteJobLv.Value = (int)jobLevel;
				objHyphenJobLv.SetActive(false);
			}
		}
		else
		{
			this.spriteIconJob.gameObject.SetActive(false);
			numberSpriteJobLv.gameObject.SetActive(false);
			objHyphenJobLv.SetActive(true);
		}
		
		// デッキ名
		labelDeckName.text = deckName;
		
		// デッキ評価
		numberSpriteDeckStrength.Value = deckStrength;
		
		// デッキスロット種類
		for(int i = 0; i < spriteDeckSlotTypeArray.Length; i++)
		{
			// Slot kinds are read from index 1 on, so deckSlotKinds needs one element more than
			// spriteDeckSlotTypeArray; e.g. 4 sprites read kinds[1] to kinds[4].
			AbilitySlotType type = deckSlotKinds[i+1];
			
			// 画像名 スロットタイプ
			string spriteStr = GetDeckSlotTypeSpriteName(type);
			
			// アイコンの画像フレームを変更
			MenuUtility.ChangeSpriteTexture(this.spriteDeckSlotTypeArray[i], spriteStr);
		}
		
		// アイテム(武器)
		this.itemIcon.ReqSet(weaponId);
		
		// クラスポイント
		numberSpriteClassPoint.Value = 0;
		
		// フレンドポイント
		numberSpriteFriendPoint.Value = 0;
		
		// フレンド絆
		numberSpriteFriendBond.Value = 0;
		
		// The friend, team and level-gap icons start hidden; SetupClassFriendPoint turns on the
		// ones that apply.
		this.spriteIconFriend.gameObject.SetActive(false);
		this.spriteIconTeam.gameObject.SetActive(false);
		this.spriteIconLevelGap.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Must follow Init, because it reads dispType and infoFriend. The icons and all three bonus
	/// totals come from one set of flags: friend only for the Friend type, team from the guest
	/// data, and level gap when the player's level is at least LEVEL_GAP_DELTA above the guest's.
	/// </summary>
	internal void SetupClassFriendPoint(MissionData missionData)
	{
		bool isFriend      = (dispType == DispType.Friend);		// フレンドかどうか
		bool isTeamMember  = infoFriend.isTeamMember;			// チームメンバーかどうか
		
		// E.g. player level 50, guest level 40 and a delta of 10 give a gap of 10, which reaches
		// 10, so the level-gap bonus applies; a guest above the player's level gives a negative
		// gap.
		int levelGap = GameManager.UserData.ReferenceValue.level - infoFriend.user.level;
		bool isLevelGap = levelGap >= Database<GameConstantDatabase, GameConstantData>.Get("LEVEL_GAP_DELTA").IntValue;	// ＬＶ差ボーナスかどうか
		
		// フレンド・チームメンバー・ＬＶ差ボーナスアイコンの表示切替
		this.spriteIconFriend.gameObject.SetActive(isFriend);
		this.spriteIconTeam.gameObject.SetActive(isTeamMember);
		this.spriteIconLevelGap.gameObject.SetActive(isLevelGap);
		
		SetupClassPoint(missionData.friend_sender_class_point, missionData.team_sender_class_point, missionData.lv_gap_sender_class_point, isFriend, isTeamMember, isLevelGap);
		SetupFriendPoint(missionData.friend_sender_friend_point, missionData.team_sender_friend_point, missionData.lv_gap_sender_friend_point, isFriend, isTeamMember, isLevelGap);
		SetupFriendBond(missionData.friend_sender_bond_point,  missionData.team_sender_bond_point,   missionData.lv_gap_sender_bond_point,  isFriend, isTeamMember, isLevelGap);
	}
	/// <summary>
	/// Works like the mission overload, but reads the bonus amounts from raid level data.
	/// </summary>
	internal void SetupClassFriendPoint(RaidLevelData raidLevelData)
	{
		bool isFriend      = (dispType == DispType.Friend);		// フレンドかどうか
		bool isTeamMember  = infoFriend.isTeamMember;			// チームメンバーかどうか
		
		int levelGap = GameManager.UserData.ReferenceValue.level - infoFriend.user.level;
		bool isLevelGap = levelGap >= Database<GameConstantDatabase, GameConstantData>.Get("LEVEL_GAP_DELTA").IntValue;	// ＬＶ差ボーナスかどうか
		
		// フレンド・チームメンバー・ＬＶ差ボーナスアイコンの表示切替
		this.spriteIconFriend.gameObject.SetActive(isFriend);
		this.spriteIconTeam.gameObject.SetActive(isTeamMember);
		this.spriteIconLevelGap.gameObject.SetActive(isLevelGap);
		
		SetupClassPoint(raidLevelData.friend_sender_class_point, raidLevelData.team_sender_class_point, raidLevelData.lv_gap_sender_class_point, isFriend, isTeamMember, isLevelGap);
		SetupFriendPoint(raidLevelData.friend_sender_friend_point, raidLevelData.team_sender_friend_point, raidLevelData.lv_gap_sender_friend_point, isFriend, isTeamMember, isLevelGap);
		SetupFriendBond(raidLevelData.friend_sender_bond_point,  raidLevelData.team_sender_bond_point,   raidLevelData.lv_gap_sender_bond_point,  isFriend, isTeamMember, isLevelGap);
	}
	/// <summary>
	/// Adds the amount for each flag that is set, e.g. friend 5, team 3 and gap 2 with the friend
	/// and gap flags set gives 7; with no flag set the result is 0.
	/// </summary>
	private void SetupClassPoint(int friendClassPoint, int teamClassPoint, int levelGapClassPoint, bool isFriend, bool isTeamMember, bool isLevelGap)
	{
		int value = 0;
		
		if(isFriend)     value += friendClassPoint;		// フレンドポイント
		if(isTeamMember) value += teamClassPoint;		// チームポイント
		if(isLevelGap)	 value += levelGapClassPoint;	// ＬＶ差ボーナスポイント
		
		numberSpriteClassPoint.Value = value;
	}
	/// <summary>
	/// Same sum as SetupClassPoint, for friend points.
	/// </summary>
	private void SetupFriendPoint(int friendFriendPoint, int teamFriendPoint, int levelGapFriendPoint, bool isFriend, bool isTeamMember, bool isLevelGap)
	{
		int value = 0;

		if(isFriend)     value += friendFriendPoint;		// フレンドポイント
		if(isTeamMember) value += teamFriendPoint;		// チームポイント
		if(isLevelGap)	 value += levelGapFriendPoint;	// ＬＶ差ボーナスポイント
		
		numberSpriteFriendPoint.Value = value;
	}
	/// <summary>
	/// Same sum again, for friend bond points.
	/// </summary>
	private void SetupFriendBond(int friendBondPoint, int teamBondPoint, int levelGapBondPoint, bool isFriend, bool isTeamMember, bool isLevelGap)
	{
		int value = 0;
		
		if(isFriend)     value += friendBondPoint;		// フレンドポイント
		if(isTeamMember) value += teamBondPoint;		// チームポイント
		if(isLevelGap)	 value += levelGapBondPoint;	// ＬＶ差ボーナスポイント
		
		numberSpriteFriendBond.Value = value;
	}
	
	/// <summary>
	/// The sprite name is the prefix followed by the slot type's GetName text.
	/// </summary>
	private string GetDeckSlotTypeSpriteName(AbilitySlotType type)
	{
		return "DeckSlotType" + type.GetName();
	}

	internal void SetMask(bool isEnable)
	{
		spriteMask.gameObject.SetActive(isEnable);
	}
	
	/// <summary>
	/// ボーナス・ステータスの表示切替
	/// </summary>
	internal void ChangeDisp(DispChangeType dispChangeType)
	{
		// Any other value, such as Max, leaves both objects as they are.
		switch(dispChangeType)
		{
		case DispChangeType.Bonus:	// ボーナス
			this.objectBonus.SetActive(true);
			this.objectStyle.SetActive(false);
			break;
		case DispChangeType.Style:	// ステータス
			this.objectBonus.SetActive(false);
			this.objectStyle.SetActive(true);
			break;
		}
	}
	
	/// <summary>
	/// Sends OnClickMenuRecordMemberCandidate with this record to the target's scripts; with no
	/// target nothing is sent.
	/// </summary>
	internal void OnClick()
	{
		if(clickEventTarget != null)
		{
			clickEventTarget.SendMessage("OnClickMenuRecordMemberCandidate", this);	// このボタンのOnClickMenuRecordMemberCandidateメソッドを送る
		}
	}
}
