/*
 * Confirmation step of character creation: MoveIn fills the result dialog with localized text for
 * the chosen body type, name, voice and, on first creation, weapon, widens the confirm window on
 * wide screens, then shows both dialogs and moves the avatar to the Check anchor. MoveIn and
 * MoveOut share one flag that the tween end callbacks clear, and both wait on it. Back and next
 * are always allowed and validation always passes.
 */
using UnityEngine;
using System.Collections;

internal class CharacterMakeContentConfirming : CharacterMakeContentStepBase
{
	[SerializeField]
	private MenuTween _confirmDialog = null;
	[SerializeField]
	private MenuTween _resultDialog = null;
	
	private bool _isMoving = false;

	private void Awake()
	{
	}
	
	private void LateUpdate()
	{
		PinchDragUpdate();
	}
	
	internal override IEnumerator MoveIn()
	{
		CharacterMakeInfo info = rootContent.charaInfo;

		// Stays empty for a category other than the three listed.
		string strweapon = string.Empty;
		switch (info.weapon) {
		case WeaponCategory.Sword:
			strweapon = "C_MENU_CHRMAKE_WEAPON_TYPE_0";
			break;
		case WeaponCategory.Spear:
			strweapon = "C_MENU_CHRMAKE_WEAPON_TYPE_1";
			break;
		case WeaponCategory.MagicalGun:
			strweapon = "C_MENU_CHRMAKE_WEAPON_TYPE_2";
			break;
		}

		// Voice 2 maps to suffix 1, voice 3 to suffix 2, and any other value to suffix 0; for
		// example a female voice 3 yields C_MENU_CHRMAKE_VOICE_WOMAN_2.
		string voice_idnt = "C_MENU_CHRMAKE_VOICE_MAN_";
		string shape_idnt = "C_MENU_CHRMAKE_MALE";
		switch (info.voice) {
		default:
			voice_idnt += "0";
			break;
		case 2:
			voice_idnt += "1";
			break;
		case 3:
			voice_idnt += "2";
			break;
		}
		// For a woman the male keys are replaced outright and the suffix is chosen again with the
		// same mapping.
		if (info.sex == Sex.Woman) {
			voice_idnt = "C_MENU_CHRMAKE_VOICE_WOMAN_";
			shape_idnt = "C_MENU_CHRMAKE_FEMALE";
			switch (info.voice) {
			default:
				voice_idnt += "0";
				break;
			case 2:
				voice_idnt += "1";
				break;
			case 3:
				voice_idnt += "2";
				break;
			}
		}
		
		Transform trns = _resultDialog.gameObject.transform;
		//'case for very first creation
		if (rootContent.IsFirstCharacterMakeMode()) {
			// First creation shows five labels, adding the weapon and the confirmation message.
			UILabel lb;
			lb = trns.FindChild("Label0").gameObject.GetComponent<UILabel>();
			lb.text = MenuUtility.GetText("C_MENU_CHARAMAKE_SHAPE", MenuUtility.GetText(shape_idnt));
			lb = trns.FindChild("Label1").gameObject.GetComponent<UILabel>();
			lb.text = MenuUtility.GetText("C_MENU_CHARAMAKE_NAME", rootContent._inputNameStep.GetUserName());
			lb = trns.FindChild("Label2").gameObject.GetComponent<UILabel>();
			lb.text = MenuUtility.GetText("C_MENU_CHARAMAKE_VOICE", MenuUtility.GetText(voice_idnt));
			lb = trns.FindChild("Label3").gameObject.GetComponent<UILabel>();
			lb.text = MenuUtility.GetText("C_MENU_CHARAMAKE_WEAPON", MenuUtility.GetText(strweapon));
			lb = trns.FindChild("Label4").gameObject.GetComponent<UILabel>();
			lb.text = MenuUtility.GetText("C_MENU_CHRMAKE_CONFIRM_MESSAGE");
		} else {
			// Otherwise only shape, name and voice are filled, and the background is shrunk to
			// height 250 at y 50; the height check keeps this from being applied again.
			UISlicedSprite __bg = trns.FindChild("Background").gameObject.GetComponent<UISlicedSprite>();
			UILabel lb;
			lb = trns.FindChild("Label0").gameObject.GetComponent<UILabel>();
			lb.text = MenuUtility.GetText("C_MENU_CHARAMAKE_SHAPE", MenuUtility.GetText(shape_idnt));
			lb = trns.FindChild("Label1").gameObject.GetComponent<UILabel>();
			lb.text = MenuUtility.GetText("C_MENU_CHARAMAKE_NAME", rootContent._inputNameStep.GetUserName());
			lb = trns.FindChild("Label2").gameObject.GetComponent<UILabel>();
			lb.text = MenuUtility.GetText("C_MENU_CHARAMAKE_VOICE", MenuUtility.GetText(voice_idnt));

			if (__bg.height != 250)
			{
				__bg.height = 250;
				__bg.transform.localPosition = new Vector3(__bg.transform.localPosition.x, 50, __bg.transform.localPosition.z);
			}
		}
		
		UISprite spr = _confirmDialog.transform.FindChild("Sprite (uiCharaMakeSettingWindow)").gameObject.GetComponent<UISprite>();
		UIWidget wid = spr.GetComponent<UIWidget>();
		// The window keeps its own width unless the screen is wider than 960 pixels, in which case
		// it spans the screen; e.g. 1280 gives 1280, while 800 keeps the existing width.
		int w = wid.width;
		if (Screen.width > 960)
		{
			w = Screen.width;
		}
		wid.width = w;
		
		// Raised before both tweens are requested, so the loop waits until the first end callback
		// from either dialog clears it.
		_isMoving = true;
		_confirmDialog.ReqDispIn();
		_resultDialog.ReqDispIn();
		MoveAvater("Check");
		while (_isMoving)
		{
			yield return 0;
		}
	}

	internal override IEnumerator MoveOut()
	{
		_isMoving = true;
		_resultDialog.ReqDispOut();
		_confirmDialog.ReqDispOut();
		while (_isMoving)
		{
			yield return 0;
		}
	}

	private void OnMenuTweenEndIn(GameObject obj)
	{
		_isMoving = false;
	}
	private void OnMenuTweenEndOut(GameObject obj)
	{
		_isMoving = false;
	}

	internal override bool IsEnabledBack()
	{
		return true;
	}
	
	internal override bool IsEnabledNext()
	{
		return true;
	}

	/// <summary>
	/// No checks are needed here, so validation is reported as passed immediately.
	/// </summary>
	internal override IEnumerator ChangeStepValidation()
	{
		rootContent.SetChangeStepValidation(true);
		yield break;
	}
}
