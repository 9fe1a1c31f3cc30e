/*
 * Drives the character overlay shown alongside the recovery dialogs. It toggles two optional
 * sprites, raises its panel above the simple dialog's panel depth, and forwards show and hide
 * requests and their completion checks to one MenuTween.
 */
using System;
using UnityEngine;

[Serializable]
internal sealed class ActRecoveryDialogBustShotAria : MonoBehaviour, IMenuDisp
{
	[SerializeField]
	private MenuTween menuTween;

	[SerializeField]
	private UISprite spriteDifferFace;

	[SerializeField]
	private UISprite spriteDifferHand;

	internal MenuTween Tween
	{
		get
		{
			return menuTween;
		}
	}

	/// <summary>
	/// Sets the panel depth to MenuSimpleDialog.PanelDepth + 1, so under NGUI's depth order the
	/// overlay draws over the dialog.
	/// </summary>
	internal void Init(bool dispDifferFace, bool dispDifferHand)
	{
		spriteDifferFace.gameObject.SetActive(dispDifferFace);
		spriteDifferHand.gameObject.SetActive(dispDifferHand);
		UIPanel component = menuTween.gameObject.GetComponent<UIPanel>();
		component.depth = MenuSimpleDialog.PanelDepth + 1;
	}

	internal void End()
	{
	}

	public void ReqDispIn()
	{
		ReqDisp(true);
	}

	public void ReqDispIn(float addDelay)
	{
		ReqDisp(true, addDelay);
	}

	public void ReqDispOut()
	{
		ReqDisp(false);
	}

	public void ReqDispOut(float addDelay)
	{
		ReqDisp(false, addDelay);
	}

	public void ReqDisp(bool blIn)
	{
		ReqDisp(blIn, 0f);
	}

	/// <summary>
	/// The shorter ReqDisp overloads all end here, passing a delay of zero when none is given.
	/// </summary>
	public void ReqDisp(bool blIn, float addDelay)
	{
		menuTween.ReqDisp(blIn, addDelay);
	}

	public bool IsDispInEnd()
	{
		return menuTween.IsDispInEnd();
	}

	public bool IsDispOutEnd()
	{
		return menuTween.IsDispOutEnd();
	}
}
