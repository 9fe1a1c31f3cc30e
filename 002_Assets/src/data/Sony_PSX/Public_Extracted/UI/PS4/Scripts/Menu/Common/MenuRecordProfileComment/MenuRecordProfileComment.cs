/*
 * Shows one profile comment row: a title and a one-line comment chosen by a Mode. Init stores the
 * profile and mode, then RenewUserProfileData maps the mode to a title text key and the matching
 * comment. The comment is cut to one line and gets "..." when it was shortened. Title and Comment
 * read or overwrite the labels directly, and OnClickButtonEdit forwards an edit click to the
 * target object.
 */
using System;
using UnityEngine;

//========================================
// メニュー：プロフィールコメントレコード
//========================================
[Serializable]
internal sealed class MenuRecordProfileComment :
	MenuRecordBase
{
	/// <summary>
	/// Each mode picks one title key and one comment text in RenewUserProfileData; Max matches
	/// none, so both stay empty.
	/// </summary>
	internal enum Mode : int
	{
		MissionStart = 0,
		MissionFriendDead,
		MissionThanks,
		MissionPinch,
		MissionEnd,
		VisitGreeting,
		VisitGuildRoom,
		Thanks,
		RaidJobAbilitySupport,
		
		Max,
	}
	
	//==================================================
	// 変数(SerializeField)
	//==================================================
	
	// タイトル
	[SerializeField]
	internal UILabel labelTitle = null;
	
	// コメント
	[SerializeField]
	internal UILabel labelComment = null;
	
	// このレコードが持つ任務空間中データ
	internal UserProfileData userProfileData = null;

	// モード
	private MenuRecordProfileComment.Mode nowMode = MenuRecordProfileComment.Mode.Max;
	
	/// <summary>
	/// Width passed to the font wrap; the comment is cut to what fits on one line of this width.
	/// </summary>
	private readonly int LabelCommentWidth = 650;	// ラベルの幅
	
	//==================================================
	// プロパティ
	//==================================================
	
	// モード
	internal MenuRecordProfileComment.Mode NowMode
	{
		get { return this.nowMode; }
	}
	
	// タイトル
	internal string Title
	{
		set { this.labelTitle.text = value; }
		get { return this.labelTitle.text; }
	}
	
	// コメント
	internal string Comment
	{
		set { this.labelComment.text = value; }
		get { return this.labelComment.text; }
	}
	
	// ========== ========== ========== ========== ==========
	/// <summary>
	/// 初期化
	/// </summary>
	internal void Init(UserProfileData userProfileData, MenuRecordProfileComment.Mode mode, GameObject clickEventTarget)
	{
		// The mode is stored before RenewUserProfileData runs, because that method picks its texts
		// by nowMode.
		base.Init(clickEventTarget);
		
		this.userProfileData  = userProfileData;
		this.nowMode = mode;
		RenewUserProfileData(userProfileData);
		RenewActive();
	}
	
	// ========== ========== ========== ========== ==========
	/// <summary>
	/// 表示状態を更新
	/// </summary>
	internal void RenewActive()
	{
	}
	
	// ========== ========== ========== ========== ==========
	/// <summary>
	/// ユーザープロフィールを更新
	/// </summary>
	internal void RenewUserProfileData(UserProfileData userProfileData)
	{
		// The argument is used only in this method; the userProfileData field keeps whatever Init
		// stored.
		string titleMsg   = string.Empty;
		string commentMsg = string.Empty;
		
		// The two visit modes read the current user's own texts from GameManager and ignore the
		// passed profile; the other modes read the profile, which must then be non-null.
		if     (this.nowMode == MenuRecordProfileComment.Mode.MissionStart)       { titleMsg = "C_MENU_RECORD_PROFILE_COMMENT_TITLE_MISSION_START";        commentMsg = userProfileData.mission_start_text;			  }
		else if(this.nowMode == MenuRecordProfileComment.Mode.MissionFriendDead)   { titleMsg = "C_MENU_RECORD_PROFILE_COMMENT_TITLE_MISSION_FRIEND_DEAD";   commentMsg = userProfileData.mission_praise_text;		  	  }
		else if(this.nowMode == MenuRecordProfileComment.Mode.MissionThanks)	   { titleMsg = "C_MENU_RECORD_PROFILE_COMMENT_TITLE_MISSION_THANKS";         commentMsg = userProfileData.mission_encouragement_text;	  	  }
		else if(this.nowMode == MenuRecordProfileComment.Mode.MissionPinch)		   { titleMsg = "C_MENU_RECORD_PROFILE_COMMENT_TITLE_MISSION_PINCH";          commentMsg = userProfileData.mission_pinch_text;			  	  }
		else if(this.nowMode == MenuRecordProfileComment.Mode.MissionEnd)		   { titleMsg = "C_MENU_RECORD_PROFILE_COMMENT_TITLE_MISSION_END";            commentMsg = userProfileData.mission_end_text;			  	  }
		else if(this.nowMode == MenuRecordProfileComment.Mode.VisitGreeting)	   { titleMsg = "C_MENU_RECORD_PROFILE_COMMENT_TITLE_VISIT_GREETING";         commentMsg = GameManager.UserData.ReferenceValue.visit_greeting_text;	      }
		else if(this.nowMode == MenuRecordProfileComment.Mode.VisitGuildRoom)	   { titleMsg = "C_MENU_RECORD_PROFILE_COMMENT_TITLE_VISIT_GUILD_ROOM";       commentMsg = GameManager.UserData.ReferenceValue.visit_guild_room_text;	  }
		else if(this.nowMode == MenuRecordProfileComment.Mode.Thanks)	   		   { titleMsg = "C_MENU_RECORD_PROFILE_COMMENT_TITLE_THANKS";       	 	commentMsg = userProfileData.thanks_text;	  		  }
		else if(this.nowMode == MenuRecordProfileComment.Mode.RaidJobAbilitySupport){ titleMsg = "C_MENU_RECORD_PROFILE_COMMENT_TITLE_RAID_JOB_ABILITY_SUPPORT";  commentMsg = userProfileData.raid_job_ability_support_text;  }
		
		this.labelTitle.text = MenuUtility.GetText(titleMsg);

		string str = null;  
		// Wraps the text to at most one line at LabelCommentWidth and keeps that line in str; if
		// text was dropped, the shorter str gets "..." appended, e.g. a 50-character comment whose
		// first line holds 30 shows those 30 plus "...".
		labelComment.font.WrapText(commentMsg, ref str, LabelCommentWidth, 999999, 1, false, labelComment.symbolStyle);
		if (commentMsg.Length > str.Length)
		{
			str += "...";
		}
		labelComment.text = str;
	}
	
	// ========== ========== ========== ========== ==========
	/// <summary>
	/// 編集ボタンを押した際の処理
	/// </summary>
	internal void OnClickButtonEdit()
	{
		Debug.Log("MenuRecordProfileComment.OnClickButtonEdit() S");
		
		// Sends OnClickMenuRecordProfileCommentButtonEdit with this record to the target's
		// scripts; with no target nothing is sent.
		if(clickEventTarget != null)
		{
			clickEventTarget.SendMessage("OnClickMenuRecordProfileCommentButtonEdit", this);	// 親にマネジャーにクリックしたことを伝える
		}
		
		Debug.Log("MenuRecordProfileComment.OnClickButtonEdit() E");
	}
}
