/*
 * Fills one list row with a category title and its value, and shows or hides the row's base sprite
 * according to isBaseDisp.
 */
using UnityEngine;

internal sealed class ProfileAdditionalContentParamCategory : MenuRecordBase
{
	[SerializeField]
	internal UISprite spriteBase;
	[SerializeField]
	internal UILabel labelCategory;
	[SerializeField]
	internal UILabel labelCategoryParam;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	internal void Setup(bool isBaseDisp,
	                    string category,
	                    string categoryParam)
	{
		// isBaseDisp toggles only the background sprite; the two labels stay visible.
		this.spriteBase.gameObject.SetActive (isBaseDisp);
		this.labelCategory.text = category;
		this.labelCategoryParam.text = categoryParam;
	}
} // ProfileAdditionalContentParamCategory
