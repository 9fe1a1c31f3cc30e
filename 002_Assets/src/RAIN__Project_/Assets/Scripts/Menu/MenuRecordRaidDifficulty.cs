/*
 * Builds one raid difficulty row from a prefab, fills its labels from a RaidContent for a single
 * difficulty, and passes clicks on to a target object. Create stores the AP rate before Init runs.
 * Init reads that rate to choose between the normal and boosted base sprite and AP text, so Create
 * must come first.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
internal sealed class MenuRecordRaidDifficulty : MenuRecordBase
{
	// 生成用
	internal static readonly string PREFAB_NAME = "Menu/Common/MenuRecordRaidDifficulty/MenuRecordRaidDifficulty";

	[SerializeField]
	private UISprite spriteBaseNormal;

	[SerializeField]
	private UISprite spriteBaseBoosted;

	[SerializeField]
	private UILabel labelDescription;

	[SerializeField]
	private UILabel labelDifficulty;

	[SerializeField]
	private UILabel labelLevel;

	[SerializeField]
	private UILabel labelAct;

	// 難易度(このレコードに対応している難易度)
	private RaidContent.Difficulty myDifficulty = RaidContent.Difficulty.MAX;
	internal RaidContent.Difficulty Difficulty { get { return myDifficulty; } }

	// 掛けられるAPの比率(変動難易度攻略の場合のみ1以上)
	private int rateAct = 1;
	/// <summary>
	/// A rate of exactly 1 counts as single, which is the default and what the one-argument Create
	/// passes. Any other value, including 0 or a negative, selects the boosted layout and text.
	/// </summary>
	internal bool IsSingleAct { get { return (rateAct == 1); } }

    #region -------- 生成
	internal static MenuRecordRaidDifficulty Create(GameObject parent)
	{
		return Create(parent,1);
	}
	
	internal static MenuRecordRaidDifficulty Create(GameObject parent,int actRate)
	{
		MenuRecordRaidDifficulty menuRecordRaidDifficulty = MenuUtility.CreateFromPrefab<MenuRecordRaidDifficulty>(parent,PREFAB_NAME);
		// The rate is stored right after the prefab is created because Init reads rateAct.
		// Changing the rate after Init would leave the base sprite and the AP label out of step
		// with it.
		menuRecordRaidDifficulty.rateAct = actRate;
		return menuRecordRaidDifficulty;
	}
    #endregion

	#region -------- 初期化
	internal void Init(RaidContent content,RaidContent.Difficulty difficulty)
	{
		Init(content,difficulty,null);
	}

	internal void Init(RaidContent content,RaidContent.Difficulty difficulty,GameObject clickEventTarget)
	{
		base.Init(clickEventTarget);

		myDifficulty = difficulty;
	
		RaidData raidData = content.raidData;
		
		if (IsSingleAct)
		{
			spriteBaseNormal.gameObject.SetActive(true);
			spriteBaseBoosted.gameObject.SetActive(false);
		}
		else
		{
			spriteBaseNormal.gameObject.SetActive(false);
			spriteBaseBoosted.gameObject.SetActive(true);
		}

		labelDescription.text = raidData.description;
		Dictionary<RaidContent.Difficulty,string> dictionary = new Dictionary<RaidContent.Difficulty,string>()
													  {
															{RaidContent.Difficulty.LEVEL_LOW,"C_MENU_RAID_LEVEL_LOW"},
															{RaidContent.Difficulty.LEVEL_MIDDLE,"C_MENU_RAID_LEVEL_MIDDLE"},
															{RaidContent.Difficulty.LEVEL_HIGH,"C_MENU_RAID_LEVEL_HIGH"},
															{RaidContent.Difficulty.LEVEL_OVERTOP,"C_MENU_RAID_LEVEL_ULTIMATE"},
												};
		// Only four difficulties have a text key. Any other difficulty, such as MAX, hides the
		// difficulty label, and nothing in Init shows it again on a later call.
		string suffix = string.Empty;
		if(dictionary.ContainsKey(difficulty))
		{
			suffix = dictionary[difficulty];
			labelDifficulty.text = MenuUtility.GetText(suffix);
		}
		else
		{
			labelDifficulty.gameObject.SetActive(false);
		}

		int level = content.GetRaidLevel(difficulty);
		int levelMax = content.GetRaidMaxLevel(difficulty);
		labelLevel.text = MenuUtility.GetText("C_MENU_RAID_LEVEL_CURRENT_AND_MAX",level,levelMax);

		RaidLevelData raidLevelData = content.GetRaidLevelData(difficulty);
		// When level data is missing, the code logs an error and clears the AP label rather than
		// throwing.
		if (raidLevelData != null)
		{
			if (IsSingleAct)
			{
				labelAct.text = MenuUtility.GetText("C_MENU_RAID_IN_ACT_COST",raidLevelData.action_point);
			}
			else
			{
				// The boosted text gets both the base AP cost and the rate. For example, a cost of
				// 10 with rate 3 passes 10 and 3 into the format.
				labelAct.text = MenuUtility.GetText("C_MENU_RAID_IN_ACT_COST_BOOSTED", raidLevelData.action_point, rateAct);
			}
		}
		else
		{
			Debug.LogError("難易度:" + difficulty + " のraid_levelデータがありません。");
			labelAct.text = string.Empty;
		}
	}
	#endregion

    #region -------- コールバック
	internal void OnClick()
	{
		_Log.W("MenuRecordRaidDifficulty.OnClick() S");

		// With no click target the click does nothing. Otherwise the target receives this row by
		// method name through SendMessage.
		if(clickEventTarget != null)
		{
			clickEventTarget.SendMessage("OnClickMenuRecordRaidDifficulty",this);
		}
		_Log.W("MenuRecordRaidDifficulty.OnClick() E");
	}
    #endregion
}
