/*
 * Fills one row of the party formation list. Create instantiates the prefab under a parent, then
 * one public Init overload turns an empty slot, the player's user data, a guest candidate or a
 * bond record into a DispType, name, sex, levels and NPC, and passes them to the private Init.
 * That Init takes the background sprite and colour from the two static arrays by DispType, sets
 * the face icon, name, level, job level or hyphen, and bond labels, then shows the level group or
 * the bond group. The candidate and bond overloads keep their source records in public fields, and
 * OnClick forwards the click to the target object.
 */
using System;
using UnityEngine;

//========================================
// メニュー：編成メンバーレコード
//========================================
[Serializable]
internal sealed class MenuRecordMember :
	MenuRecordBase
{
	/// <summary>
	/// Values index baseSpriteName and baseSpriteColor, so the order here must match those arrays'
	/// six entries; Max has no entry and only counts the types.
	/// </summary>
	internal enum DispType : int
	{
		Empty = 0,
		Own,
		Friend,
		Guest,
		TeamMember,
		BondMember,
		
		Max,
	}
	
	//==================================================
	// 値
	//==================================================

	// プレハブ名
	internal static readonly string PREFAB_NAME = "Menu/Common/MenuRecordMember/MenuRecordMember";

	// バックグラウンド画像名
	internal static readonly string[]	baseSpriteName = new string[]
	{
		"MemberBaseEmpty",	// 区分なし(何も表示なし時)
		"MemberBase",		// 区分なし(自分)
		"MemberBase",		// 区分なし(フレンド)
		"MemberBase",		// 区分なし(ゲスト)
		"MemberBase",		// 区分なし(パーティーメンバー)
		"BaseBondMember",	// 絆
	};
	
	// バックグラウンド画像色
	internal static readonly Color[] baseSpriteColor = new Color[]
	{
		new Color(1.0f, 1.0f, 1.0f, 1.0f),					// 区分なし(何も表示なし時)
		new Color(1.0f, 1.0f, 1.0f, 1.0f),					// 区分なし(自分)			白
		new Color(196f/255f, 169f/255f, 83f/255f, 1.0f),	// 区分あり(フレンド)		金
		new Color(46f/255f, 166f/255f, 218f/255f, 1.0f),	// 区分あり(ゲスト)		青
		new Color(46f/255f, 166f/255f, 218f/255f, 1.0f),	// 区分あり(パーティーメンバー)		青
		new Color(1.0f, 1.0f, 1.0f, 1.0f)					// 絆
	};
	
	
	//==================================================
	// 変数(SerializeField)
	//==================================================
	
	[SerializeField]
	private UIPanel panel = null;	// パネル

	[SerializeField]
	private UISprite spriteBase = null;	// バックグラウンド

	[SerializeField]
	private GameObject groupParams = null;	// グループ(レベル)
	
	[SerializeField]
	private GameObject groupBondParams = null;	// グループ(絆)
	
	[SerializeField]
	private UILabel			labelName = null;			// ネーム
	
	[SerializeField]
	private MenuNumberSprite	numberSpriteLv = null;		// 数値：レベル
	
	[SerializeField]
	private MenuNumberSprite	numberSpriteJobLv = null;	// 数値：ジョブレベル

	[SerializeField]
	private GameObject	objHyphenJobLv = null;	// ジョブレベル非表示位置用オブジェクト

	[SerializeField]
	private UISprite spriteFaceIcon = null;		// 表情アイコン
	
	[SerializeField]
	private NpcIconSetter bondMemberIcon = null;	// 絆メンバーアイコン
	
	[SerializeField]
	private UILabel labelBondName = null;			// 絆ネーム
	
	[SerializeField]
	private UILabel labelBondWeaponName = null;	// 使用武器名
	
	//--------------------------------------------------
	
	internal MenuRecordMemberCandidate recordCandidate = null;	// 参照するレコード
	internal MissionGuestData infoFriend = null;				// フレンド情報	※1人分しかセットされない。
	internal MenuRecordMemberBond  recordBond = null;			// 参照するレコード
	
	private readonly string FaceIconBoy  = "IconBoyS";			// アイコン画像に指定する画像名(男性)	※しっかりしたサイズがほしいので、S付き
	private readonly string FaceIconGirl = "IconGirlS";			// アイコン画像に指定する画像名(女性)	※しっかりしたサイズがほしいので、S付き
	
	
	internal static MenuRecordMember Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<MenuRecordMember>(parent, PREFAB_NAME);
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	internal override void Init(GameObject clickEventTarget)
	{
		// The empty record goes through the shared Init with a blank name, zero level and no NPC,
		// so it gets the empty background and neither the level group nor the bond group is shown.
		Init(string.Empty, DispType.Empty, 0, 0, GlobalDefinition.INVALID_ID, null, clickEventTarget);
		gameObject.name = "Empty";
	}
	internal void Init(UserData userData, GameObject clickEventTarget)
	{
		Init(userData.char_name, DispType.Own, (Sex)userData.sex, userData.level, userData.job_level, null, clickEventTarget);
		gameObject.name = "Player";
	}
	/// <summary>
	/// Both the candidate and its friend data are kept for the click receiver; the candidate's
	/// DispType maps onto this class's enum, and Friend or any unmatched value stays Friend.
	/// </summary>
	internal void Init(MenuRecordMemberCandidate recordCandidate, GameObject clickEventTarget)
	{
		this.recordCandidate = recordCandidate;
		this.infoFriend      = recordCandidate.infoFriend;
		
		DispType dispType = DispType.Friend;
		switch(recordCandidate.dispType)
		{
		case MenuRecordMemberCandidate.DispType.Guest:	      dispType = DispType.Guest;       break;
		case MenuRecordMemberCandidate.DispType.TeamMember:	  dispType = DispType.TeamMember;  break;
		}
		
		Init(infoFriend.user.char_name, dispType, infoFriend.user.sex, infoFriend.user.level, infoFriend.user.job_level, null, clickEventTarget);
		gameObject.name = string.Format("Company {0:000}", infoFriend.user.id);
	}
	/// <summary>
	/// A bond record may have no NPC: the name then stays empty, no icon request is made and the
	/// object is named "BondMember Empty".
	/// </summary>
	internal void Init(MenuRecordMemberBond recordBond, GameObject clickEventTarget)
	{
		this.recordBond = recordBond;

		string npcName = string.Empty;
		
		if(recordBond.npcData != null) npcName = recordBond.npcData.name_short;
		
		Init(npcName, DispType.BondMember, 0, 0, GlobalDefinition.INVALID_ID, recordBond.npcData, clickEventTarget);
		
		if(recordBond.npcData != null)	gameObject.name = string.Format("BondMember {0:000}", recordBond.npcData.id);
		else							gameObject.name = string.Format("BondMember Empty");
	}
	/// <summary>
	/// Every public Init ends here; dispType indexes both static arrays, so Max or any value beyond
	/// BondMember would be out of range.
	/// </summary>
	private void Init(string name, DispType dispType, Sex sex, int level, System.Nullable<int> jobLevel, NpcData npcData, GameObject clickEventTarget)
	{
		base.Init(clickEventTarget);
		
		MenuUtility.SetLocalPositionXYZ(gameObject, 0.0f, 0.0f, 0.0f);
		
		// Only the player's own row raises the panel depth; for other types the depth is not set
		// here.
		if(dispType == DispType.Own)	panel.depth = 1;
		
		MenuUtility.ChangeSpriteTexture(this.spriteBase, baseSpriteName[(int)dispType]);
		spriteBase.color = baseSpriteColor[(int)dispType];
		// Empty and bond backgrounds draw at depth 0, the coloured ones at 1.
		spriteBase.depth = (dispType == DispType.Empty || dispType == DispType.BondMember) ? 0 : 1;
		
		// Any value other than Man gets the girl icon.
		if(sex == Sex.Man)	MenuUtility.ChangeSpriteTexture(this.spriteFaceIcon, FaceIconBoy);
		else				MenuUtility.ChangeSpriteTexture(this.spriteFaceIcon, FaceIconGirl);
		
		this.labelName.text = name;
		
		this.numberSpriteLv.Value = level;
		
		// A job level shows the number and hides the hyphen placeholder; null shows the hyphen in
		// its place.
		if(jobLevel != null)
		{
			numberSpriteJobLv.gameObject.SetActive(true);
			numberSpriteJobLv.Value = (int)jobLevel;
			objHyphenJobLv.SetActive(false);
		}
		else
		{
			numberSpriteJobLv.gameObject.SetActive(false);
			objHyphenJobLv.SetActive(true);
		}
		
		if(npcData != null) bondMemberIcon.ReqSet(npcData);
		// The bond name and weapon text are filled for every type but are visible only in the bond
		// group; with no NPC the weapon name is passed as empty.
		labelBondName.text = name;
		
		string npcWeaponName = string.Empty;
		
		if(npcData != null)	npcWeaponName = npcData.weapon_category.GetNameText();
		
		labelBondWeaponName.text = MenuUtility.GetText("C_MENU_MISSIONSELECT_BOND_WEAPON_NAME", npcWeaponName);
		
		// 表示切替
		groupParams.SetActive(dispType != DispType.Empty && dispType != DispType.BondMember);
		groupBondParams.SetActive(dispType == DispType.BondMember);
	}

	/// <summary>
	/// SendMessage calls OnClickMenuRecordMember with this record on the scripts of the target
	/// object; with no target nothing is sent.
	/// </summary>
	internal void OnClick()
	{
		if(clickEventTarget != null)
		{
			clickEventTarget.SendMessage("OnClickMenuRecordMember", this);	// このボタンのOnClickMenuRecordMemberメソッドを送る
		}
	}
}
