/*
 * Runs the weapon step of character creation. MoveIn disables the child colliders, shows the
 * description for the stored weapon, staggers the buttons in, opens the dialog and moves the
 * avatar. Once a tween callback clears _isMoving, it enables the avatar's weapon and waits for
 * UpdateAvatar. EndMove turns input back on and highlights the button for the stored category,
 * only after a MoveIn. A tap reads the category from the button's CharacterMakeContentWeaponType,
 * stores and sends it, refreshes the description and plays the avatar's weapon action, while
 * Update voices that action each frame through ActionSoundUpdate.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using RAIN.Core;
using RAIN.Action;
using RAIN.BehaviorTrees;
using RAIN.Navigation;
using RAIN.Navigation.Waypoints;
using RAIN.Navigation.NavMesh;
using RAIN.Navigation.Graph;
using RAIN.Navigation.Targets;
using RAIN.Navigation.ObstacleRVO;
using RAIN.Navigation.Processing;
using RAIN.Navigation.Pathfinding;
using RAIN.Serialization;
//=============================
// #nullable tweak begin
#pragma warning disable 109
// #nullable tweak end
//-----------------------------


class CharacterMakeContentSelectWeapon : CharacterMakeContentStepBase
{
	/// <summary>
	/// Slid in by MoveIn and out by MoveOut; UpdateDescription resizes its background child.
	/// </summary>
	[SerializeField]
	MenuTween _descriptionDialog;

	/// <summary>
	/// UpdateDescription replaces this label's text with the description of the current weapon.
	/// </summary>
	[SerializeField]
	UILabelSetter _descriptionLabel;

	/// <summary>
	/// Tweened in and out with a 0.1 s stagger per index. Awake sets a starting point one screen
	/// height below each button.
	/// </summary>
	[SerializeField]
	TweenPosButton[] _weaponButtons;

	/// <summary>アニメーション再生中</summary>
	bool _isMoving;

	/// <summary>前回のOnMoveInの結果。 イベント発火防止用</summary>
	bool _flagMoveIn;

	/// <summary>
	/// アニメーションの位置の調整
	/// </summary>
	void Awake()
	{
		for (int i = 0; i < _weaponButtons.Length; ++i) {
			TweenPosButton ba = _weaponButtons[i];
			ba.Init(new Vector2(ba.transform.localPosition.x, (-Screen.currentResolution.height) + ba.transform.localPosition.y));
		}
	}

	/// <summary>
	/// ピンチイン、アウトなどの制御
	/// </summary>
	void LateUpdate()
	{
		PinchDragUpdate();
	}
	
	/// <summary>
	/// ステップ遷移時のInアニメーション
	/// </summary>
	/// <returns>The in.</returns>
	internal override IEnumerator MoveIn()
	{
		_flagMoveIn = true;

		BoxCollider[] buttons = gameObject.GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider button in buttons) {
			button.enabled = false;
		}

		PinchInit();

		// Runs before the buttons move, so a weapon value other than Sword, Spear or MagicalGun
		// throws here and the step never opens.
		UpdateDescription(rootContent.charaInfo.weapon);

		for(int i = 0; i < _weaponButtons.Length; ++i) {
			TweenPosButton button = _weaponButtons[i];
			button.OnMove(true, i * 0.1f);
			StartCoroutine(PlayDelayButtonInSE(i * 0.1f));
		}
		// The wait loop below ends when OnCompleteMoveIn or OnCompleteMoveOut clears this flag.
		_isMoving = true;
		_descriptionDialog.ReqDispIn();						// 説明ウィンドウの位置を移動

		MoveAvater("Weapon");

		while (_isMoving) {
			yield return 0;
		}

		// The weapon is shown only after the slide has finished. The coroutine then waits for the
		// avatar update before MoveIn completes.
		rootContent.currentAvatar.EnableWeapon();
		yield return StartCoroutine(rootContent.currentAvatar.UpdateAvatar());
		yield break;
	}

	/// <summary>
	/// ステップ遷移時のOutアニメーション
	/// </summary>
	/// <returns>The out.</returns>
	internal override IEnumerator MoveOut()
	{
		_flagMoveIn = false;

		BoxCollider[] buttons = gameObject.GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider button in buttons) {
			button.enabled = false;
		}

		for(int i = 0; i < _weaponButtons.Length; ++i) {
			TweenPosButton button = _weaponButtons[i];
			button.OnMove(false, (_weaponButtons.Length - i - 1) * 0.1f);
			StartCoroutine(PlayDelayButtonInSE((_weaponButtons.Length - i - 1) * 0.1f));
		}

		_isMoving = true;
		_descriptionDialog.ReqDispOut();					// 説明ウィンドウの位置を移動

		while (_isMoving) {
			yield return 0;
		}
	}

	/// <summary>
	/// ボタンアニメーションの音再生
	/// </summary>
	/// <returns>The button in SE.</returns>
	IEnumerator PlayDelayButtonInSE(float delay)
	{
		yield return new WaitForSeconds(delay);
	}

	/// <summary>
	/// ボタンアニメーション終了
	/// </summary>
	void EndMove()
	{
		if (_flagMoveIn == false) {
			return;
		}

		// ボタンの有効化
		BoxCollider[] buttons = gameObject.GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider button in buttons) {
			button.enabled = true;
		}

		// 現在選択されている武器種別は表示を変更する
		CharacterMakeInfo info = rootContent.charaInfo;
		Transform weaponAnchor = gameObject.transform.FindChild("SelectorAnchor");
		if (weaponAnchor == null) {
			return;
		}
		
		string name = string.Empty;
		// Only these three categories map to a button name; any other category leaves name empty.
		if (info.weapon == WeaponCategory.Sword) {
			name = "Type_01";
		} else if (info.weapon == WeaponCategory.Spear) {
			name = "Type_02";
		} else if (info.weapon == WeaponCategory.MagicalGun) {
			name = "Type_03";
		}

		weaponAnchor = weaponAnchor.FindChild(name);
		if (weaponAnchor != null) {
			Transform labelTransform = weaponAnchor.FindChild("Label");
			if (labelTransform != null) {
				ButtonSelectEffectSet(3, labelTransform.gameObject, 0f, 0f);
			}
		}
	}

	/// <summary>
	/// 武器タイプボタンタッチ後の反応
	/// </summary>
	/// <param name="obj">Object.</param>
	void OnTapWeaponType(SimpleOnClickCall obj)
	{
		// Taps are dropped while the root content is still updating the avatar.
		if (rootContent.isUpdatingAvater) {
			return;
		}
        CharacterMakeInfo info = rootContent.charaInfo;
		info.weapon = obj.GetComponent<CharacterMakeContentWeaponType>().weaponType;

		SoundUtility.PlaySE("MENU_SYSTEM_CHARACTER_MAKE_SELECT");
		
		// The weapon is already stored on info at this point, so the description and the action
		// below both see the new weapon.
		UpdateSetting(info, true);
		
		UpdateDescription(info.weapon);

		// タッチ演出
		Transform labelTransform = obj.gameObject.transform.FindChild("Label");
		if (labelTransform != null) {
			ButtonEffectSet(3, labelTransform.gameObject, 0f, 0f);
			ButtonSelectEffectSet(3, labelTransform.gameObject, 0f, 0f);
		}

		// ActionSoundUpdate, run from Update, plays a voice once the body animator is in one of
		// the action1 states.
		rootContent.currentAvatar.PlayAnimationCurrentWeaponAction();
	}

	/// <summary>
	/// 選択した武器についての説明を更新
	/// </summary>
	void UpdateDescription(WeaponCategory type)
	{
		UILabel label = _descriptionLabel.GetComponent<UILabel>();
		GameObject spriteObj = _descriptionDialog.transform.FindChild("Sprite (uiCharaMakeSettingWindow)").gameObject;
		UISprite spriteBase = spriteObj.GetComponent<UISprite>();
		string textId = string.Empty;
		
		switch (type) {
		case WeaponCategory.Sword:
			textId = "C_MENU_CHARAMAKE_WEAPON_DISC_SWORD";
			break;
		case WeaponCategory.Spear:
			textId = "C_MENU_CHARAMAKE_WEAPON_DISC_SPEAR";
			break;
		case WeaponCategory.MagicalGun:
			textId = "C_MENU_CHARAMAKE_WEAPON_DISC_MAGICGUN";
			break;
		default:
			// Any category other than these three throws before the label or width is touched.
			throw new SystemException("Invalid Weapon Type! type = " + type.ToString());
		}

        label.text = MenuUtility.GetText(textId);
		
		UIWidget spriteBaseWidget = spriteBase.GetComponent<UIWidget>();
		var tmpWidth = spriteBaseWidget.width;
		// Screens wider than 960 pixels get a full-width background. Narrower screens keep the
		// width set in the scene.
		if (Screen.width > 960) {
			tmpWidth = Screen.width;
		}
		spriteBaseWidget.width = tmpWidth;
	}

	void Update()
	{
		// Checks each frame whether an attack animation has reached the point where its voice
		// plays.
		ActionSoundUpdate();
	}
			
			private void OnCompleteMoveIn(GameObject obj) {
		_isMoving = false;
	}
	private void OnCompleteMoveOut(GameObject obj) {
		_isMoving = false;
	}

	private void OnCompleteTweenEndIn(GameObject obj) {
	}
	private void OnCompleteTweenEndOut(GameObject obj) {
	}
	internal override bool IsEnabledBack() {
		return true;
	}
	internal override bool IsEnabledNext() {
		return true;
	}
	internal override IEnumerator ChangeStepValidation() {
		rootContent.SetChangeStepValidation(true);
		yield break;
	}
}
