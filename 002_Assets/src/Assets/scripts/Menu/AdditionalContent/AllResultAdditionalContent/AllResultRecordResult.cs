/*
 * Sets up one statistics row in the summary screen, writing its name and value text and showing
 * the back bar only on even indexes, so rows 0, 2 and 4 are striped while 1 and 3 are plain.
 */
using System;
using UnityEngine;

[Serializable]
internal sealed class AllResultRecordResult : MenuRecordBase
{
	[SerializeField]
	private UILabel resultName;

	[SerializeField]
	private UILabel resultNum;

	[SerializeField]
	private UISprite backBar;

	internal static readonly string PREFAB_NAME = "Menu/AdditionalContent/AllResultAdditionalContent/_Parts/AllResultRecordResult";

	internal static AllResultRecordResult Create( GameObject parent )
	{
		return MenuUtility.CreateFromPrefab<AllResultRecordResult>( parent, PREFAB_NAME );
	}

	internal void Init(string name, string num, int index)
	{
		this.resultName.text = name;
		this.resultNum.text  = num;

		this.backBar.gameObject.SetActive(index%2==0);
	}
}
