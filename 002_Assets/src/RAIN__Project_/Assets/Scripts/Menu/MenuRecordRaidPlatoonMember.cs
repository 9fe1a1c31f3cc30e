/*
 * Shows one member of a raid platoon. Create clones an existing row, and Init fills its sprites
 * and labels from the member's data and optional job ability status. The local player's own row is
 * drawn differently: it has its own base texture, no like button, and levels read from the current
 * user data. Clicks and the like button are passed to clickEventTarget, and likes go to a
 * RaidContent coroutine on that target. RenewDisp and RenewButtonLike dim the like button when
 * liking is not allowed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
internal sealed class MenuRecordRaidPlatoonMember : MenuRecordBase
{
	[SerializeField]
	private MenuButtonSetterSimple buttonPanel;

	[SerializeField]
	private UISprite spriteBase;

	[SerializeField]
	private UISprite spriteIconFace;

	[SerializeField]
	private UISprite spriteIconJob;

	[SerializeField]
	private UISprite spriteClass;

	[SerializeField]
	private UILabel labelName;

	[SerializeField]
	private MenuNumberSprite numberLv;

	[SerializeField]
	private MenuNumberSprite numberJobLv;

	[SerializeField]
	private GameObject groupJobAbility;

	[SerializeField]
	private UISprite spriteButtonLike;

	[SerializeField]
	private UISprite spriteJobAbility;

	[SerializeField]
	private UILabel labelJobAbility;

	//==============================

	internal RaidTeamMemberData data;

	#region -------- CREATE
	internal static MenuRecordRaidPlatoonMember Create (GameObject parent, MenuRecordRaidPlatoonMember cloneSource)
	{
		// The source's local transform is saved before cloning and set again after reparenting.
		// This way the clone gets the source's local position, rotation and scale under the new
		// parent.
		Vector3 pos = cloneSource.transform.localPosition;
		Quaternion rot = cloneSource.transform.localRotation;
		Vector3 scale = cloneSource.transform.localScale;

		MenuRecordRaidPlatoonMember createInstance = ((GameObject)GameObject.Instantiate(cloneSource.gameObject)).GetComponent<MenuRecordRaidPlatoonMember>();
		Utility.SetParent(parent,createInstance.gameObject);
		Utility.SetLayerRecursively(createInstance.gameObject,parent.layer);
		createInstance.gameObject.transform.localRotation = rot;
		createInstance.gameObject.transform.localScale = scale;
		createInstance.gameObject.transform.localPosition = pos;

		return createInstance;
	}
	#endregion

	internal void Init(RaidTeamMemberData data,RaidJobAbilityStatusData abilityData)
	{
		Init(data,abilityData,null);
	}

	internal void Init(RaidTeamMemberData data,RaidJobAbilityStatusData abilityData,GameObject clickEventTarget)
	{
		//base init
		base.Init(clickEventTarget);

		//store
		this.data = data;
		
		//check myself
		bool myself = this.data.user_id == GameManager.UserData.ReferenceValue.id;

		//base
		string textureName ="PlatoonRecordBaseOther";
		if(myself)
		{
			textureName = "PlatoonRecordBaseMyself";
		}
		
		MenuUtility.ChangeSpriteTexture(spriteBase,textureName);
		
		//face icon
		textureName ="IconBoy";
		// Any sex other than Woman gets the boy icon.
		if (data.sex == Sex.Woman) 
		{
			textureName ="IconGirl";
		}
		
		MenuUtility.ChangeSpriteTexture(spriteIconFace,textureName);
		
		//job icon
		textureName = MenuUtility.GetJobIconName (data.job_id);
		MenuUtility.ChangeSpriteTexture(spriteIconJob,textureName);

		//class
		textureName = "ClassIcon" + this.data.class_id;
		MenuUtility.ChangeSpriteTexture(spriteClass,textureName);

		//name
		labelName.text = this.data.char_name ;

		//lv
		numberLv.Value = data.level;

		//jobLv
		numberJobLv.Value = data.job_level;

		// ジョブアビリティ表示
		if(abilityData != null)
		{
			spriteJobAbility.gameObject.SetActive(true);
			labelJobAbility.gameObject.SetActive(true);
			
			// The ability's display name chooses the icon, and a name not in the switch gives an
			// empty texture name. The label shows the name followed by 発動中, in yellow.
			string name_ = GetJobAbilityName(abilityData);
			textureName = GetJobIconNameFromJobAbilityName(name_);

			MenuUtility.ChangeSpriteTexture(spriteJobAbility,textureName);
			
			labelJobAbility.text = name_ + "発動中";
			labelJobAbility.color = Color.yellow;
		}
		else
		{
			spriteJobAbility.gameObject.SetActive(false);
			labelJobAbility.gameObject.SetActive(false);
		}

		//button like
		spriteButtonLike.gameObject.SetActive(!myself);
		
		// For the own row, both levels are replaced with the current user data, overwriting the
		// member values set above.
		if(myself)
		{
			numberLv.Value = GameManager.UserData.Value.level;
			numberJobLv.Value = GameManager.UserData.Value.job_level;
		}
		
		//button panel
		buttonPanel.SetTouch(this.clickEventTarget != null);
	}

	internal void RenewButtonLike ()
	{
		float br = 1f;
		//check
		if(MenuUtility.LikeEnableCheck(this) < 0)
			br = 0.5f;

		MenuUtility.SetColorRGB (spriteButtonLike, br, br, br);
	}

	internal void RenewDisp()
	{
		MenuContentBase content = MenuUtility.GetNowMenuContent();

		//if now event
		if(content != null)
		{
			RenewButtonLike ();
		}	
	}

	internal static string GetJobAbilityName(RaidJobAbilityStatusData raidJobAbility)
	{
		// Looks up the ability by id in the ability database and returns its name.
		AbilityData abilityData = Database<AbilityDatabase,AbilityData>.Get(raidJobAbility.ability_id);
		return abilityData.name;
	}

	/// <summary>
	/// ジョブアビリティの名前からジョブアイコン名取得
	/// </summary>
	internal static string GetJobIconNameFromJobAbilityName(string raidJobAbilityName)
	{
		string iconName = string.Empty;
		
		// Names must match exactly. Any other name returns an empty string.
		switch (raidJobAbilityName) {
		case "祈る":
			iconName = "JobIconWhiteMage";
			break;
		case "魔力の泉":
			iconName = "JobIconBlackMage";
			break;
		case "かばう":
			iconName = "JobIconPaladin";
			break;
		case "魔法剣":
			iconName = "JobIconMysticKnight";
			break;
		case "あばれる":
			iconName = "JobIconBerserker";
			break;
		default:
			break;
		}
		
		return iconName;
	}

	#region -------- コールバック
	internal void OnClick ()
	{
		_Log.W ("MenuRecordPlatoonMember.OnClick() S");	

		//send event
		if(clickEventTarget != null)
		{
			clickEventTarget.SendMessage("OnClickMenuRecordRaidPlatoonMember",this);
		}
		_Log.W ("MenuRecordPlatoonMember.OnClick() E");	
	}

	internal IEnumerator OnClickButtonLike ()
	{
		_Log.W("MenuRecordRaidPlatoonMember.OnClickButtonLike() S");
		
		if(clickEventTarget != null)
		{
			// A like is handled only when the click target has a RaidContent component. This
			// coroutine waits for that handler to finish before logging the end.
			RaidContent raidContent = clickEventTarget.GetComponent<RaidContent>();
			if(raidContent != null)
			{
				yield return StartCoroutine(raidContent.OnClickMenuRecordRaidPlatoonMemberButtonLike(this));
			}
		}
		_Log.W("MenuRecordRaidPlatoonMember.OnClickButtonLike() E");
	}
	#endregion
}
