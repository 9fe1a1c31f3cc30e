/*
 * Fills one bond-rank row for an NPC from a prefab. The public Init looks up the NPC's current
 * bond value and the attack and defense stored for that bond. The private Init then sets the class
 * icon, NPC icon, name, bond, defense, attack and weapon labels. Call Create first, then Init.
 */
using System;
using UnityEngine;

//========================================
// メニュー：編成メンバー絆ランクレコード
//========================================
[Serializable]
internal sealed class MenuRecordMemberBond :
	MenuRecordBase
{
	//==================================================
	// 値
	//==================================================

	// プレハブ名
	internal static readonly string PREFAB_NAME = "Menu/Common/MenuRecordMember/MenuRecordMemberBond";
	
	//==================================================
	// 変数(SerializeField)
	//==================================================

	[SerializeField]
	private UISprite		 spriteClass = null;		// クラスアイコン
	
	[SerializeField]
	private NpcIconSetter	 bondMemberIcon = null;		// 絆メンバーアイコン
	
	[SerializeField]
	private UILabel			 labelName = null;			// ネーム
	
	[SerializeField]
	private UILabel			 labelBondValue = null;		// 絆値
	
	[SerializeField]
	private UILabel			 labelDefenseValue = null;	// 防御値
	
	[SerializeField]
	private UILabel			 labelAttackValue	= null;	// 攻撃値
	
	[SerializeField]
	private UILabel			 labelWeaponName = null;	// 使用武器名

	//--------------------------------------------------

	internal NpcData	npcData		= null;	// 絆メンバー情報
	internal int		bondValue	= 0;	// 絆値
	
	internal static MenuRecordMemberBond Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<MenuRecordMemberBond>(parent, PREFAB_NAME);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	internal void Init(NpcData npcData, GameObject clickEventTarget)
	{
		// npcData must not be null, because its id is read right away for the status lookup.
		this.npcData = npcData;
		
		var npcStatusData = GameManager.NpcStatuses.GetListItemAtType(npcData.id);
		
		int bond  = npcStatusData.bond;
		int def   = 0;
		int atk   = 0;
		
		// With no database row for this id and bond, attack and defense stay 0 and are shown as 0.
		FriendNpcData friendNpcData = FriendNpcDatabase.GetFromIdBond(npcData.id, bond);
		
		if(friendNpcData != null)
		{
			atk = friendNpcData.attack;
			def = friendNpcData.defense;
		}
				
		// The object name carries the NPC id padded to three digits, e.g. id 7 gives "Bond 007".
		Init(string.Format("Bond {0:000}", this.npcData.id), npcData, bond, def, atk, clickEventTarget);
	}
	private void Init(string objName, NpcData npcData, int bondValue, int defenseValue, int attackValue, GameObject clickEventTarget)
	{
		base.Init(clickEventTarget);
		
		MenuUtility.SetLocalPositionXYZ(gameObject, 0.0f, 0.0f, 0.0f);
		
		gameObject.name = objName;
		
		// 画像設定
		MenuUtility.ChangeSpriteTexture(this.spriteClass, "ClassIcon" + (int)npcData.class_id);
		
		// NPCアイコン設定
		
		bondMemberIcon.ReqSet(npcData);
		
		// 名前
		labelName.text = npcData.name_short;
		// 絆ポイント
		labelBondValue.text = MenuUtility.GetText("C_MENU_MISSIONSELECT_BOND_BOND_VALUE", bondValue);
		// Only the bond value is kept in a field; defense and attack exist only as label text.
		this.bondValue = bondValue;
		
		// 防御値
		labelDefenseValue.text = MenuUtility.GetText("C_MENU_MISSIONSELECT_BOND_DEFENSE_VALUE", defenseValue);
		// 攻撃値
		labelAttackValue.text = MenuUtility.GetText("C_MENU_MISSIONSELECT_BOND_ATTACK_VALUE", attackValue);
		
		string npcWeaponName = string.Empty;
		
		if(npcData != null)	npcWeaponName = npcData.weapon_category.GetNameText();
		
		labelWeaponName.text = MenuUtility.GetText("C_MENU_MISSIONSELECT_BOND_WEAPON_NAME", npcWeaponName);
	}
}
