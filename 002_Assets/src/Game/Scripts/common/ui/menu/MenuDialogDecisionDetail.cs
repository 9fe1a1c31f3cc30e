/*
 * Dialog that shows one decision option's name as its title and its description as its body.
 * Create loads it from its prefab under a parent, Init fills the labels, and every show, hide and
 * finished check goes to the MenuTween.
 */
using System;
using UnityEngine;

[Serializable]
internal sealed class MenuDialogDecisionDetail : MonoBehaviour, IMenuDisp
{
	[SerializeField] private MenuTween menuTween;
	[SerializeField] private UILabel labelTitle;
	[SerializeField] private UILabel labelText;

	internal static readonly string PREFAB_NAME = "Menu/Common/MenuDialogDecisionDetail/MenuDialogDecisionDetail";
	private DecisionOptionData data;


	internal MenuTween Tween
	{
		get
		{
			return this.menuTween;
		}
	}

	internal static MenuDialogDecisionDetail Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<MenuDialogDecisionDetail>(parent, MenuDialogDecisionDetail.PREFAB_NAME);
	}

	internal void Init(DecisionOptionData data)
	{
		// data must be non-null; it is kept, and its name and description are copied straight into
		// the labels.
		this.data = data;
		this.labelTitle.text = this.data.name;
		this.labelText.text = this.data.description;
	}

	public void ReqDispIn()
	{
		this.ReqDisp(true);
	}

	public void ReqDispIn(float addDelay)
	{
		this.ReqDisp(true, addDelay);
	}

	public void ReqDispOut()
	{
		this.ReqDisp(false);
	}

	public void ReqDispOut(float addDelay)
	{
		this.ReqDisp(false, addDelay);
	}

	public void ReqDisp(bool blIn)
	{
		// Overloads without a delay pass 0, so the tween starts at once.
		this.ReqDisp(blIn, 0f);
	}

	public void ReqDisp(bool blIn, float addDelay)
	{
		this.menuTween.ReqDisp(blIn, addDelay);
	}

	public bool IsDispInEnd()
	{
		return this.menuTween.IsDispInEnd();
	}

	public bool IsDispOutEnd()
	{
		return this.menuTween.IsDispOutEnd();
	}
}
