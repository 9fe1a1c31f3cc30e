/*
 * Sets up one reward row in the summary screen's item list, filling the heading, item name and
 * count labels; the count is formatted through the C_MENU_COMMON_MULTIPLY_NUM text key.
 */
using System;
using UnityEngine;

[Serializable]
internal sealed class AllResultRecordItem : MenuRecordBase
{
	[SerializeField]
	private UILabel itemReward;

	[SerializeField]
	private UILabel itemName;

	[SerializeField]
	private UILabel itemNum;

	internal static readonly string PREFAB_NAME = "Menu/AdditionalContent/AllResultAdditionalContent/_Parts/AllResultRecordItem";

	/// <summary>
	/// Builds a row from the PREFAB_NAME resource under parent.
	/// </summary>
	internal static AllResultRecordItem Create( GameObject parent )
	{
		return MenuUtility.CreateFromPrefab<AllResultRecordItem>( parent, PREFAB_NAME );
	}

	internal void Init(string reward, string name, int num)
	{
		this.itemReward.text = reward;
		this.itemName.text = name;

		this.itemNum.text = MenuUtility.GetText( "C_MENU_COMMON_MULTIPLY_NUM", num );
	}
}
