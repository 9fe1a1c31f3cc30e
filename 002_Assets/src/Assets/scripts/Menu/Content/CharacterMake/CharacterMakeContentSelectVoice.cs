/*
 * Runs the voice-type step of character creation. MoveIn disables every child BoxCollider,
 * relabels the button sprites for the character's sex, slides the buttons in 0.1 s apart, opens
 * the description dialog and asks the root content to move the avatar. It then yields until a
 * tween completion callback clears _isMoving. EndMove turns input back on and highlights the
 * button of the stored voice, but only after a MoveIn. Tapping a Type_NN button stores that number
 * as charaInfo.voice, sends it to the root content, plays the next sample line for that type and
 * sex, and starts the matching avatar animation; PreloadSound queues every sample cue in both
 * tables plus the base class weapon cues.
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


class CharacterMakeContentSelectVoice : CharacterMakeContentStepBase
{
	/// <summary>音声種別選択ボタンのアニメーション</summary>
	[SerializeField]
	TweenPosButton[] _selectButtons;

	/// <summary>キャラクタボイス種別説明ダイアログ</summary>
	[SerializeField]
	MenuTween _descriptionDialog;

	/// <summary>キャラクタボイス種別説明ラベル</summary>
	[SerializeField]
	UILabelSetter _descriptionLabel;

	/// <summary>アニメーション再生中</summary>
	bool _isMoving;

	/// <summary>前回のOnMoveInの結果。 イベント発火防止用</summary>
	bool _flagMoveIn;

	/// <summary>
	/// Next column to play in each row of man_voice or woman_voice, one counter per voice type,
	/// indexed by voice number minus 1. OnTapVoiceType advances it after each sample, so repeated
	/// taps on one button step through its four cues. Both sexes share these counters.
	/// </summary>
	int[] _voice_idx = new int[3];
																	//  1         2         3         4         5         6         7         
																	//  01234567890123456789012345678901234567890123456789012345678901234567
	readonly string[,] man_voice = new string[,] {
												{"PC__BATTLE_COMPANION_MISSION_START_NORMAL_02","PC_RELATIONSHIP_BESTFRIEND","PC_BATTLE_MISSION_START_EASY","PC_BATTLE_HELP_ENTER"},
												{"PC_RELATIONSHIP_BESTFRIEND","PC_BATTLE_MISSION_END_NORMAL","PC_BATTLE_MISSION_START_NORMAL","PC_BATTLE_SPECIALMOVE_2"},
												{"PC__BATTLE_COMPANION_MISSION_START_HARD_01","PC_LOGIN_NOON","PC_LOGIN_MORNING","PC_BATTLE_MISSION_START_NORMAL"}
												};

	/// <summary>
	/// Same layout as man_voice: row r holds the cues for voice number r + 1. PreloadSound loads
	/// row r under number r + 1, which is the number OnTapVoiceType passes when it plays from that
	/// row.
	/// </summary>
	readonly string[,] woman_voice = new string[,]{
												{"PC_LOGIN_MORNING","PC_BATTLE_MISSION_END_NORMAL","PC_BATTLE_HELP_ENTER","PC_RELATIONSHIP_BESTFRIEND"},
												{"PC_RELATIONSHIP_NORMAL","PC_BATTLE_MISSION_END_NORMAL","PC_BATTLE_MISSION_START_HARD","PC_BATTLE_MISSION_START_NORMAL"},
												{"PC_RELATIONSHIP_NORMAL","PC_LOGIN_MORNING","PC_BATTLE_HELP_EXIT","PC_BATTLE_MISSION_END_NORMAL"}
												};


	/// <summary>
	/// アニメーションの位置の調整
	/// </summary>
	void Awake()
	{
		for (int i = 0; i < _selectButtons.Length; ++i) {
			TweenPosButton ba = _selectButtons[i];
			// Each button gets a point one screen-resolution height below its placed local
			// position, with x unchanged. For example, a button at y = 120 on a 1080-pixel-high
			// display gets y = -960.
			ba.Init(new Vector2(ba.transform.localPosition.x, (-Screen.currentResolution.height) + ba.transform.localPosition.y));
		}
	}

	/// <summary>
	/// ピンチイン、アウトなどの制御
	/// </summary>
	void LateUpdate()
	{
		// Drag rotation and pinch zoom of the avatar are checked every frame while this step is
		// active.
		PinchDragUpdate();
	}

	/// <summary>
	/// ステップ遷移時のInアニメーション
	/// </summary>
	/// <returns>The in.</returns>
	internal override IEnumerator MoveIn()
	{
		// Set before any tween starts, so the wait loop below cannot end before a completion
		// callback arrives. _flagMoveIn tells EndMove that this was an entrance.
		_isMoving = true;
		_flagMoveIn = true;

		// Colliders stay off for the whole slide so taps cannot land mid-animation; EndMove turns
		// them back on.
		BoxCollider[] buttons = gameObject.GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider button in buttons) {
			button.enabled = false;
		}

		PinchInit();

		UpdateButtons();

		// Sprite names are switched by substring replacement against the current charaInfo.sex, so
		// the same button objects serve both sexes.
		for(int i = 0; i < _selectButtons.Length; ++i) {
			TweenPosButton button = _selectButtons[i];
			if (rootContent.charaInfo.sex == Sex.Woman) {
				var sprites = button.GetComponentsInChildren<UISprite>();
				foreach (var sprite in sprites) {
					sprite.spriteName = sprite.spriteName.Replace("Man", "Woman");
				}
			} else {
				var sprites = button.GetComponentsInChildren<UISprite>();
				foreach (var sprite in sprites) {
					sprite.spriteName = sprite.spriteName.Replace("Woman", "Man");
				}
			}
			// Button i starts after i × 0.1 s, so with three buttons the delays are 0, 0.1 and 0.2
			// s.
			button.OnMove(true, i * 0.1f);
			StartCoroutine(this.PlayDelayButtonInSE(i * 0.1f));
		}

		UILabel label = _descriptionLabel.GetComponent<UILabel>();
        label.text = MenuUtility.GetText("C_MENU_CHARAMAKE_DESCRIPTON_VOICE");

		// The background is found by child name. If no child has that name, FindChild returns null
		// and reading .gameObject throws.
		GameObject spriteObj = _descriptionDialog.transform.FindChild("Sprite (uiCharaMakeSettingWindow)").gameObject;
		UISprite spriteBase = spriteObj.GetComponent<UISprite>();
		UIWidget spriteBaseWidget = spriteBase.GetComponent<UIWidget>();
		var tmpWidth = spriteBaseWidget.width;
		// On screens wider than 960 pixels the dialog background is widened to the full screen
		// width. For example, a width of 1280 sets it to 1280, while an 800-pixel screen keeps the
		// width set in the scene.
		if (Screen.width > 960) {
			tmpWidth = Screen.width;
		}
		spriteBaseWidget.width = tmpWidth;
		_descriptionDialog.ReqDispIn();						// 説明ウィンドウの位置を移動

		MoveAvater("Style");

		// Yields each frame until OnCompleteMoveIn or OnCompleteMoveOut sets _isMoving to false.
		// If neither callback fires, MoveIn never finishes.
		while (_isMoving) {
			yield return 0;
		}

		// 「武器なし」にする
		rootContent.currentAvatar.DisableWeapon();
		yield break;
	}

	/// <summary>
	/// ステップ遷移時のOutアニメーション
	/// </summary>
	/// <returns>The out.</returns>
	internal override IEnumerator MoveOut()
	{
		// Clearing _flagMoveIn makes an EndMove that arrives after the exit tween leave the
		// colliders disabled.
		_isMoving = true;
		_flagMoveIn = false;

		BoxCollider[] buttons = gameObject.GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider button in buttons) {
			button.enabled = false;
		}

		for(int i = 0; i < _selectButtons.Length; ++i) {
			TweenPosButton button = _selectButtons[i];
			// Delays run in reverse: the last button leaves first at 0 s, and the first button
			// leaves last at (Length − 1) × 0.1 s.
			button.OnMove(false, (_selectButtons.Length - i - 1) * 0.1f);
			StartCoroutine(this.PlayDelayButtonInSE((_selectButtons.Length - i - 1) * 0.1f));
		}

		_descriptionDialog.ReqDispOut();					// 説明ウィンドウの位置を移動

		while (_isMoving) {
			yield return 0;
		}
		yield break;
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
		// Ignored unless the most recent transition was MoveIn.
		if (_flagMoveIn == false) {
			return;
		}

		// ボタンの有効化
		BoxCollider[] buttons = gameObject.GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider button in buttons) {
			button.enabled = true;
		}

		// 現在選択されている音声種別は表示を変更する
		CharacterMakeInfo info = rootContent.charaInfo;
		Transform anchorCategory = gameObject.transform.FindChild("SelectorAnchor");
		if (anchorCategory == null) {
			return;
		}

		// D2 pads to two digits, so voice 2 gives "Type_02", matching the child names that
		// OnTapVoiceType parses.
		var obj_name = String.Format("Type_{0:D2}", info.voice);
		Debug.Log(obj_name);
		
		anchorCategory = anchorCategory.FindChild(obj_name);
		if (anchorCategory != null) {
			Transform labelTransform = anchorCategory.FindChild("Label");
			if (labelTransform != null) {
				ButtonSelectEffectSet(3, labelTransform.gameObject, 0f, 0f);
			}
		}
	}

	/// <summary>
	/// ボタンアニメーションIn終了
	/// </summary>
	/// <param name="obj">Object.</param>
	void OnCompleteMoveIn(GameObject obj)
	{
		_isMoving = false;
	}

	/// <summary>
	/// ボタンアニメーションOut終了
	/// </summary>
	/// <param name="obj">Object.</param>
	void OnCompleteMoveOut(GameObject obj)
	{
		_isMoving = false;
	}

	/// <summary>
	/// 音声種別ボタンタッチ後の反応
	/// </summary>
	/// <param name="obj">Object.</param>
	void OnTapVoiceType(SimpleOnClickCall obj)
	{
		// Reverses the EndMove name format, so "Type_03" yields 3. int.Parse throws
		// FormatException if the rest of the name is not an integer.
		int which = int.Parse(obj.name.Replace("Type_", string.Empty));
		CharacterMakeInfo info = rootContent.charaInfo;
		info.voice = which;
		UpdateButtons();

		// Passing true asks the root content to refresh the avatar along with the stored setting.
		UpdateSetting(info, true);

		// タッチ演出
		Transform labelTransform = obj.gameObject.transform.FindChild("Label");
		if (labelTransform != null) {
			ButtonEffectSet(3, labelTransform.gameObject, 0f, 0f);
			ButtonSelectEffectSet(3, labelTransform.gameObject, 0f, 0f);
		}

		// 再生
		int voice_type = which - 1;	// １始まりなので調整
		// Any sex other than Sex.Man plays from the woman table. The row is the zero-based voice
		// type and the column comes from the shared counter; StopAndPlay is passed along with the
		// cue.
		if (rootContent.charaInfo.sex == Sex.Man) {
			Debug.Log("type=" + which + " " + man_voice[voice_type, _voice_idx[voice_type]]);
			SoundUtility.PlayPcVoice(rootContent.gameObject, man_voice[voice_type, _voice_idx[voice_type]], SoundManager.PlayAudioMode.StopAndPlay, Sex.Man, which);
		} else {
			Debug.Log("type=" + which + " " + woman_voice[voice_type, _voice_idx[voice_type]]);
			SoundUtility.PlayPcVoice(rootContent.gameObject, woman_voice[voice_type, _voice_idx[voice_type]], SoundManager.PlayAudioMode.StopAndPlay, Sex.Woman, which);
		}

		_voice_idx[voice_type]++;
		// The bit mask wraps the counter to 0..3, matching the four columns: 3 + 1 = 4 and 4 & 3 =
		// 0, so the fifth tap on a button replays its first cue.
		_voice_idx[voice_type] &= 3;

		SoundUtility.PlaySE("MENU_SYSTEM_CHARACTER_MAKE_SELECT");

		// UpdateAvater plays animation id 11 + voice − 1 on the current avatar, so voice 1 gives
		// 11 and voice 3 gives 13. It does not save or reload the avatar.
		StartCoroutine(UpdateAvater());

	}

	/// <summary>
	/// アバター更新はタップ成功時にする
	/// </summary>
	/// <returns>The avater.</returns>
	IEnumerator UpdateAvater()
	{
		// アバターのボイスだけ変えて保存と取得は行わない
		rootContent.currentAvatar.PlayAnimation(CharacterMakeContentAvatar.AnimationType.Empty, 
		                                        (CharacterMakeContentAvatar.AnimationID)(11 + rootContent.charaInfo.voice - 1));
		yield return null;
	}

	/// <summary>
	/// 追加設定へ次へボタンの状態を切り替え
	/// </summary>
	void UpdateButtons()
	{
	}

	/// <summary>
	/// back button enable
	/// </summary>
	/// <returns><c>true</c>, if enabled back was ised, <c>false</c> otherwise.</returns>
	internal override bool IsEnabledBack()
	{
		return true;
	}

	/// <summary>
	/// next button enable
	/// </summary>
	/// <returns><c>true</c>, if enabled back was ised, <c>false</c> otherwise.</returns>
	internal override bool IsEnabledNext()
	{
		return true;
	}

	/// <summary>
	/// 遷移可能かどうかをチェック
	/// </summary>
	/// <returns>The step validation.</returns>
	internal override IEnumerator ChangeStepValidation()
	{
		// Leaving this step is always allowed.
		rootContent.SetChangeStepValidation(true);
		yield break;
	}

	internal override void PreloadSound(string contentsKey)
	{
		base.PreloadSound(contentsKey);

		// Row j is loaded under voice number j + 1, the number OnTapVoiceType passes for that row.
		// Three rows of four columns make 12 requests per table.
		for (int j = 0 ; j < man_voice.GetLength(0) ; j++) {
			for (int k = 0 ; k < man_voice.GetLength(1) ; k++) {
				int no = j + 1;
				string cueName = man_voice[j, k];
				SoundUtility.LoadContentsVoiceCacheAsync(contentsKey, cueName, Sex.Man, no);
			}
		}

		for (int j = 0 ; j < woman_voice.GetLength(0) ; j++) {
			for (int k = 0 ; k < woman_voice.GetLength(1) ; k++) {
				int no = j + 1;
				string cueName = woman_voice[j, k];
				SoundUtility.LoadContentsVoiceCacheAsync(contentsKey, cueName, Sex.Woman, no);
			}
		}
	}
}
