/*
 * Fills one member row of a raid team list from RaidTeamMemberData. Init sets the icons, name,
 * levels and a shortened comment, and decides from the click target and the user id whether the
 * like button and touch are offered. RenewDisp and RenewButtonLike later dim the like button when
 * LikeEnableCheck refuses it, and the two click handlers pass events to the target object.
 */
using System;
using System.Collections;
using UnityEngine;

//========================================
// メニュー：小隊編成メンバーレコード
//========================================
[Serializable]
internal sealed class MenuRecordPlatoonMember :
	MenuRecordBase
{
	//==================================================
	// 値
	//==================================================
	
	// プレハブ名
	internal static readonly string PREFAB_NAME = "Menu/Common/MenuRecordPlatoonMember/MenuRecordPlatoonMember";
	
	//==================================================
	// 変数(SerializeField)
	//==================================================

	[SerializeField]
	private MenuButtonSetterSimple buttonPanel = null;	// パネル：メンバー
	
	[SerializeField]
	private UISprite spriteBase = null;	// バックグラウンド
	
	[SerializeField]
	private UISprite spriteIconFace = null;	// アイコン：顔
	
	[SerializeField]
	private UISprite spriteIconJob = null;	// アイコン：職
	
	[SerializeField]
	private UISprite spriteClass = null;	// アイコン：クラス
	
	[SerializeField]
	private UILabel labelName = null;	// ネーム
	
	[SerializeField]
	private MenuNumberSprite numberLv = null;	// 数値：レベル
	
	[SerializeField]
	private MenuNumberSprite numberJobLv = null;	// 数値：ジョブレベル
	
	[SerializeField]
	private UILabel labelComment = null;	// ラベル：コメント

	[SerializeField]
	private GameObject groupComment = null;			// グループ:コメント
	
	[SerializeField]
	private UISprite spriteButtonLike = null;	// スプライト：いいねボタン
	
	//--------------------------------------------------
	
	internal RaidTeamMemberData data = null;	// メンバーデータ
	
	internal static MenuRecordPlatoonMember Create(GameObject parent = null)
	{
		return MenuUtility.CreateFromPrefab<MenuRecordPlatoonMember>(parent, PREFAB_NAME);
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	internal void Init(RaidTeamMemberData data)
	{
		this.Init(data, null);
	}
	internal void Init(RaidTeamMemberData data, GameObject clickEventTarget)
	{
		base.Init(clickEventTarget);
		
		this.data = data;
		
		// The row counts as the player's own when its user id equals the current user's id; this
		// decides the background, the like button and where the levels come from.
		bool isMyself = (this.data.user_id == GameManager.UserData.ReferenceValue.id);
		
		string str;
		
		//　背景
		str = "PlatoonRecordBaseOther";	// 背景：自分でないとき
		if(isMyself) str = "PlatoonRecordBaseMyself";	// 自分のとき
		
		MenuUtility.ChangeSpriteTexture(this.spriteBase, str);
		
		// 顔アイコン
		str = "IconBoy";
		// Only Woman gets the girl icon; any other value shows the boy icon.
		if(data.sex == Sex.Woman) str = "IconGirl";
		
		MenuUtility.ChangeSpriteTexture(this.spriteIconFace, str);
		
		// 職アイコン
		str = MenuUtility.GetJobIconName(data.job_id);
		MenuUtility.ChangeSpriteTexture(this.spriteIconJob, str);
		
		// クラスアイコン
		str = "ClassIcon" + this.data.class_id;
		MenuUtility.ChangeSpriteTexture(this.spriteClass, str);
		
		// プレイヤー名
		this.labelName.text = this.data.char_name;
		
		// LV
		this.numberLv.Value = data.level;
		
		// JOB_LV
		this.numberJobLv.Value = data.job_level;
		
		// コメント
		string buf = data.comment;

		// コメントを一定文字数で切る
		if(buf.Length > 15)
		{
			// Comments longer than 15 characters keep only the first 15, e.g. a 20-character
			// comment loses its last 5, and no ellipsis is added.
			buf = buf.Substring(0, 15);
		}
		
		this.labelComment.text = buf;
		this.labelComment.gameObject.SetActive(true);
		
		// The shift is relative to the group's current position, so each Init call moves it
		// another 144 units left.
		this.groupComment.transform.localPosition = this.groupComment.transform.localPosition + new Vector3(-144.0f, 0.0f, 0.0f);
		
		// いいねボタン
		if(clickEventTarget == null)
		{
			// Without a click target the like button is never shown; with one, it appears only on
			// other players' rows.
			this.spriteButtonLike.gameObject.SetActive(false);
		}
		else
		{
			this.spriteButtonLike.gameObject.SetActive(!isMyself);
		}

		// 自分のときは最新のレベルを表示
		if(isMyself)
		{
			// For the player's own row, the levels set above from the member data are overwritten
			// here.
			numberLv.Value = GameManager.UserData.Value.level;
			numberJobLv.Value = GameManager.UserData.Value.job_level;
		}
		
		// Touch is enabled only when a click target exists.
		buttonPanel.SetTouch( this.clickEventTarget != null );
	}
	
	internal void RenewButtonLike()
	{
		float colorRGB = 1.0f;
		
		// A negative result from LikeEnableCheck dims the button to half brightness; otherwise it
		// is drawn at full colour.
		if(MenuUtility.LikeEnableCheck(this) < 0)
		{
			colorRGB = 0.5f;
		}
		
		MenuUtility.SetColorRGB(this.spriteButtonLike, colorRGB, colorRGB, colorRGB);
	}
	internal void RenewDisp()
	{
		MenuContentBase content = MenuUtility.GetNowMenuContent();
		
		// The like button is refreshed only while a current menu content exists.
		if(content != null)
		{
			RenewButtonLike();
		}
	}

	internal void OnClick()
	{
		_Log.W("MenuRecordPlatoonMember.OnClick() S");
		
		if(clickEventTarget != null)
		{
			clickEventTarget.SendMessage("OnClickMenuRecordPlatoonMember", this);	// 親にマネジャーにクリックしたことを伝える
		}
		
		_Log.W("MenuRecordPlatoonMember.OnClick() E");
	}
	/// <summary>
	/// As an iterator, this body runs only when the enumerator is advanced, e.g. when it is started
	/// as a coroutine; it sends the message on the first step and then ends.
	/// </summary>
	internal IEnumerator OnClickButtonLike()
	{
		_Log.W("MenuRecordPlatoonMember.OnClickButtonLike() S");
		
		if(clickEventTarget != null)
		{
			clickEventTarget.SendMessage("OnClickMenuRecordPlatoonMemberButtonLike", this);	// 親にマネジャーにクリックしたことを伝える
		}
		
		_Log.W("MenuRecordPlatoonMember.OnClickButtonLike() E");
		
		yield break;
	}
}
