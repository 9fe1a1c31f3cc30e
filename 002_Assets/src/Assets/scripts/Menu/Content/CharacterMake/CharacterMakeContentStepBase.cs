/*
 * Base for each character-creation step. It holds the rootContent reference that every helper
 * forwards to, mostly through SendMessage, and each helper only logs when that reference is unset.
 * Subclasses supply the back and next flags and the MoveIn, MoveOut and ChangeStepValidation
 * coroutines. Shared input code lets a step rotate the avatar by dragging with one pointer and
 * scale it by pinching with two touches; PinchInit resets the drag and pinch state when a step is
 * entered. ActionSoundUpdate, called each frame by a step, plays one weapon voice per attack
 * animation and cycles through the cues for the current voice type, and PreloadSound queues all of
 * those cues.
 */
using System;
using System.Collections;

using UnityEngine;

//=============================
// #nullable tweak begin
#pragma warning disable 109
// #nullable tweak end
//-----------------------------

/// <summary>
/// ステップの基底クラス
/// </summary>
abstract class CharacterMakeContentStepBase : MonoBehaviour 
{
	/// <summary>キャラメイクメインの参照.</summary>
	internal CharacterMakeContent rootContent;

	/// <summary>
	/// Body animator, fetched again on every ActionSoundUpdate.
	/// </summary>
	Animator _animator;
	/// <summary>
	/// Current finger spacing in pixels. lastDistance holds the previous frame's value; 0 there
	/// means no earlier sample, so the first pinch frame only records the spacing.
	/// </summary>
	float distance = 0.0f;
	float lastDistance = 0.0f;
	/// <summary>
	/// Set once a voice plays for the running attack and cleared when normalizedTime drops, so each
	/// attack plays its voice once.
	/// </summary>
	bool _voice_flg = false;

	private const float _dragPerRotate = 2f;				// ドラッグによる１ドットの回転角度
	float _dragStartPosX;							// ドラッグ開始点の位置保存用
	Quaternion _dragStartRotation;					// ドラッグ開始時の回転角保存用
	bool _enableRotateAvatar;						// ドラッグ回転の可否
	// ----------------------
	private float avt_zoom = 1.0f;
	/// <summary>
	/// normalizedTime seen on the previous ActionSoundUpdate. Starting at -1 means the first frame
	/// never counts as a restart.
	/// </summary>
	float prev_per = -1;
	/// <summary>
	/// Next column per voice type in the weapon voice tables; it cycles from 0 to 4 over the five
	/// cues in each row.
	/// </summary>
	int[] weapon_voice_idx = new int[3];
																	//  1         2         3         4         5         6         7         
																	//  01234567890123456789012345678901234567890123456789012345678901234567
	readonly string[,] man_weapon_voice = new string[,] {
												{"PC_BATTLE_SHAZAM_1","PC_BATTLE_SHAZAM_2","PC_BATTLE_SHAZAM_3","PC_BATTLE_SHAZAM_4","PC_BATTLE_ATTACK_BIG"},
												{"PC_BATTLE_SHAZAM_1","PC_BATTLE_SHAZAM_2","PC_BATTLE_SHAZAM_3","PC_BATTLE_SHAZAM_4","PC_BATTLE_ATTACK_BIG"},
												{"PC_BATTLE_SHAZAM_1","PC_BATTLE_SHAZAM_2","PC_BATTLE_SHAZAM_3","PC_BATTLE_SHAZAM_4","PC_BATTLE_ATTACK_BIG"}
												};
		
		/// <summary>
		/// Row r is used for voice number r + 1, both when ActionSoundUpdate plays a cue and when
		/// PreloadSound loads it.
		/// </summary>
		readonly string[,] woman_weapon_voice = new string[,]{
												{"PC_BATTLE_SHAZAM_1","PC_BATTLE_SHAZAM_2","PC_BATTLE_SHAZAM_3","PC_BATTLE_SHAZAM_4","PC_BATTLE_ATTACK_BIG"},
												{"PC_BATTLE_SHAZAM_1","PC_BATTLE_SHAZAM_2","PC_BATTLE_SHAZAM_3","PC_BATTLE_SHAZAM_4","PC_BATTLE_ATTACK_BIG"},
												{"PC_BATTLE_SHAZAM_1","PC_BATTLE_SHAZAM_2","PC_BATTLE_SHAZAM_3","PC_BATTLE_SHAZAM_4","PC_BATTLE_ATTACK_BIG"}
												};

										
	/// <summary>
	/// back button enable
	/// </summary>
	/// <returns><c>true</c>, if enabled back was ised, <c>false</c> otherwise.</returns>
	internal abstract bool IsEnabledBack();
	/// <summary>
	/// next button enable
	/// </summary>
	/// <returns><c>true</c>, if enabled back was ised, <c>false</c> otherwise.</returns>
	internal abstract bool IsEnabledNext();

	/// <summary>
	/// ステップ遷移時のInアニメーション
	/// </summary>
	/// <returns></returns>
	internal abstract IEnumerator MoveIn();

	/// <summary>
	/// ステップ遷移時のOutアニメーション
	/// </summary>
	/// <returns></returns>
	internal abstract IEnumerator MoveOut();

	/// <summary>
	/// 遷移可能かどうかをチェック
	/// </summary>
	/// <returns>The step validation.</returns>
	internal abstract IEnumerator ChangeStepValidation();

	/// <summary>
	/// 現在のステップ名を取得
	/// </summary>
	internal virtual string GetTitleSpriteName() 
	{
		return string.Empty;
	}

	/// <summary>
	/// ボタンエフェクトをだす
	/// </summary>
	/// <param name="obj">Object.</param>
	protected void ButtonEffectSet(int type, GameObject obj, float ox, float oy) 
	{
		// Each helper below checks rootContent the same way; when it is unset, the call only
		// writes a log line.
		if(rootContent != null) {
			rootContent.OnButtonEffectSet(type, obj, ox, oy);
		} else {
			Debug.Log("does not have receiver content.");
		}
	}

	/// <summary>
	/// ボタン演出をタップ状態に
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="obj">Object.</param>
	protected void ButtonSelectEffectSet(int type, GameObject obj, float ox, float oy) 
	{
		if(rootContent != null) {
			rootContent.OnButtonSelectEffectSet(type, obj, ox, oy);
		} else {
			Debug.Log("does not have receiver content.");
		}
	}


	/// <summary>
	/// エフェクトを解除する
	/// </summary>
	protected void ButtonEffectOff() 
	{
		if(rootContent != null) {
			// With the default options, SendMessage logs an error when no component on the root
			// content has a method with the given name.
			rootContent.SendMessage("OnButtonEffectOff");
		} else {
			Debug.Log("does not have receiver content.");
		}
	}

	/// <summary>
	/// キャラクタークリエイトのステップを変更する
	/// </summary>
	/// <param name="nextStep">Next step.</param>
	protected void ChangeStep(MakeStep nextStep) 
	{
		if(rootContent != null) {
			rootContent.SendMessage("OnChangeStep", nextStep);
		} else {
			Debug.Log("does not have receiver content.");
		}
	}

	/// <summary>
	/// 前のステップに戻る
	/// </summary>
	protected void BackStep() 
	{
		if(rootContent != null) {
			rootContent.SendMessage("OnBackStep");
		} else {
			Debug.Log("does not have receiver content.");
		}
	}

	/// <summary>
	/// 次のステップに進む
	/// </summary>
	protected void NextStep() 
	{
		if(rootContent != null) {
			rootContent.SendMessage("OnNextStep");
		} else {
			Debug.Log("does not have receiver content.");
		}
	}
	
	/// <summary>
	/// ダイアログを表示する
	/// </summary>
	/// <param name="textId">Text identifier.</param>
	protected void ShowDialog(string textId)
	{
		if(rootContent != null) {
			rootContent.SendMessage("OnShowDialog", textId);
		} else {
			Debug.Log("does not have receiver content.");
		}
	}

	/// <summary>
	/// 設定を更新する
	/// </summary>
	protected void UpdateSetting(CharacterMakeInfo info, bool isUpdateAvater)
	{
		if (rootContent != null) {
			object[] temp = new object[2] { info, isUpdateAvater };
			// SendMessage carries a single argument, so the setting and the avatar flag travel
			// packed in a two-element object array.
			rootContent.SendMessage("OnUpdateSetting", temp);
		} else {
			Debug.Log("does not have receiver content.");
		}
	}

	/// <summary>
	/// キャラ遷移アニメーション呼び出し
	/// </summary>
	protected void MoveAvater(string to)
	{
		if (rootContent != null) {
			rootContent.SendMessage("OnMoveAvater", to);
		} else {
			Debug.Log("does not have receiver content.");
		}
	}

	/// <summary>
	/// 操作の可否
	/// </summary>
	protected void SwitchControl(bool isEnabled)
	{
		if (rootContent != null) {
			rootContent.SendMessage("OnSwitchControl", isEnabled);
		} else {
			Debug.Log("does not have receiver content.");
		}
	}

	/// <summary>
	/// 次のステップに遷移アニメーションが終了
	/// </summary>
	internal virtual void OnEndMoveIn() 
	{
		// ダイアログ処理用.
	}

	/// <summary>
	/// 前のステップに遷移アニメーションが終了
	/// </summary>
	internal virtual void OnEndMoveOut() 
	{
		// ダイアログ処理用.
	}


	/// <summary>
	/// 選択バーの制御
	/// </summary>
	internal virtual void hideSelectGauge(bool visible)
	{
	}

	/// <summary>
	/// 戻る遷移するときの処理
	/// </summary>
	internal virtual void OnChangeStepWithBack()
	{
	}

	/// <summary>
	/// 次へ遷移するときの処理
	/// </summary>
	internal virtual void OnChangeStepWithNext()
	{
	}

	internal virtual void PreloadSound(string contentsKey)
	{
		// Row j is loaded under number j + 1, the voice number ActionSoundUpdate passes when it
		// plays from row j. Three rows of five cells make 15 requests per table.
		for (int j = 0 ; j < man_weapon_voice.GetLength(0) ; j++) {
			for (int k = 0 ; k < man_weapon_voice.GetLength(1) ; k++) {
				int no = j + 1;
				string cueName = man_weapon_voice[j, k];
				SoundUtility.LoadContentsVoiceCacheAsync(contentsKey, cueName, Sex.Man, no);
			}
		}

		for (int j = 0 ; j < woman_weapon_voice.GetLength(0) ; j++) {
			for (int k = 0 ; k < woman_weapon_voice.GetLength(1) ; k++) {
				int no = j + 1;
				string cueName = woman_weapon_voice[j, k];
				SoundUtility.LoadContentsVoiceCacheAsync(contentsKey, cueName, Sex.Woman, no);
			}
		}

	}


	protected void ActionSoundUpdate() 
	{
		// rootContent and its avatar are used here without the null checks the helpers use, so
		// this needs a fully set-up root content.
		AvatarController avatar = rootContent.currentAvatar.avaterController;
		_animator = avatar.GetAnimator(AvatarObjectPart.Body);
		CharacterMakeInfo info = rootContent.charaInfo;

		// No voice plays until the avatar has a body animator.
		if (_animator == null) return;

		int voice_type = info.voice - 1;	// １始まりなので０始まりに調整する

		bool flg = false;

		AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
		float per = stateInfo.normalizedTime;
		int sex = (int)info.sex;

		// Only three base-layer states trigger a voice, each at its own point in the clip. When
		// info.sex as an integer is 2, the woman table plays at 0.4 for sword and spear; otherwise
		// the man table plays at 0.2. Gun plays at 0.1 for both. For example, a man's sword attack
		// at normalizedTime 0.25 plays the voice on that frame.
		if (stateInfo.IsName("Base Layer.action1 sword")) {
			if (sex == 2) {
				if (_voice_flg == false && per >= 0.4f) {	// 女性は攻撃が速いのでsworrdでのズレを更に調整。こんなのばっか
					Debug.Log("type=" + info.voice + " " + woman_weapon_voice[voice_type, weapon_voice_idx[voice_type]]);
					 SoundUtility.PlayPcVoice(woman_weapon_voice[voice_type, weapon_voice_idx[voice_type]], Sex.Woman, info.voice);
					flg = _voice_flg = true;
				}
			} else {
				if (_voice_flg == false && per >= 0.2f) {
					Debug.Log("type=" + info.voice + " " + man_weapon_voice[voice_type, weapon_voice_idx[voice_type]]);
					SoundUtility.PlayPcVoice(man_weapon_voice[voice_type, weapon_voice_idx[voice_type]], Sex.Man, info.voice);
					flg = _voice_flg = true;
				}
			}
		} else if (stateInfo.IsName("Base Layer.action1 spear")) {
			if (sex == 2) {
				if (_voice_flg == false && per >= 0.4f) {	// 女性は攻撃が速いのでsworrdでのズレを更に調整。こんなのばっか。
					Debug.Log("type=" + info.voice + " " + woman_weapon_voice[voice_type, weapon_voice_idx[voice_type]]);
					 SoundUtility.PlayPcVoice(woman_weapon_voice[voice_type, weapon_voice_idx[voice_type]], Sex.Woman, info.voice);
					flg = _voice_flg = true;
				}
			} else {
				if (_voice_flg == false && per >= 0.2f) {
					Debug.Log("type=" + info.voice + " " + man_weapon_voice[voice_type, weapon_voice_idx[voice_type]]);
					SoundUtility.PlayPcVoice(man_weapon_voice[voice_type, weapon_voice_idx[voice_type]], Sex.Man, info.voice);
					flg = _voice_flg = true;
				}
			}
		} else if (stateInfo.IsName("Base Layer.action1 gun")) {
			if (sex == 2) {
				if (_voice_flg == false && per >= 0.1f) {
					Debug.Log("type=" + info.voice + " " + woman_weapon_voice[voice_type, weapon_voice_idx[voice_type]]);
					 SoundUtility.PlayPcVoice(woman_weapon_voice[voice_type, weapon_voice_idx[voice_type]], Sex.Woman, info.voice);
					flg = _voice_flg = true;
				}
			} else {
				if (_voice_flg == false && per >= 0.1f) {
					Debug.Log("type=" + info.voice + " " + man_weapon_voice[voice_type, weapon_voice_idx[voice_type]]);
					SoundUtility.PlayPcVoice(man_weapon_voice[voice_type, weapon_voice_idx[voice_type]], Sex.Man, info.voice);
					flg = _voice_flg = true;
				}
			}
		}

		// The counter advances only on a frame that played a voice. 4 + 1 = 5 and 5 % 5 = 0, so it
		// wraps back to the first cue.
		if (flg == true) {
			weapon_voice_idx[voice_type]++;
			weapon_voice_idx[voice_type] %= 5;
		}
		// normalizedTime keeps growing while a state plays and falls when the animator starts a
		// state over or enters another. That drop re-arms the voice for the next attack.
		if (per < prev_per) {
			_voice_flg = false;
		}
		prev_per = per;

	}

	protected void PinchInit()
	{
		Camera uiCamera = GameObject.Find("Camera(UI)").camera;
		// A rightLimit of -1 means not yet measured. It is taken once from the RightLimit object's
		// screen x in the UI camera and kept on the root content for later steps.
		if (rootContent.rightLimit == -1f) {
			GameObject rightObj = GameObject.Find("RightLimit");
			if (rightObj != null) {
				Vector3 pos = uiCamera.WorldToScreenPoint(rightObj.transform.position);
				rootContent.rightLimit = pos.x;
			}
		}

		// Clearing the drag flag and both pinch distances keeps a gesture from the previous step
		// from rotating or zooming on entry. avt_zoom is not reset, so the step's last zoom
		// carries over.
		_enableRotateAvatar = false;
		distance = 0.0f;
		lastDistance = 0.0f;

	}
	protected void PinchUpdate()
	{
		CharacterMakeInfo info = rootContent.charaInfo;
		float adj = 0.0f;
		// lim.x and lim.y bound the zoom, and lim.z is the extra height reached exactly at zoom
		// lim.y.
		float min = rootContent.lim.x;
		float max = rootContent.lim.y;
		float add_height = 0f;
		if (info.sex == Sex.Man) {
			adj = 1.9f;
		} else {
			adj = 1.7f;
		}

		if (Input.touchCount >= 2) {
					// タッチ２点でズーム（拡大、縮小）
					Touch touch1 = Input.GetTouch(0);
					Vector2 pos1 = touch1.position;
	
					Touch touch2 = Input.GetTouch(1);
					Vector2 pos2 = touch2.position;
		
					distance = Vector2.Distance(pos1, pos2);
					if (lastDistance != 0f) {
						// A change of 80 pixels in finger spacing equals 1.0 of zoom. For example,
						// spreading the fingers 8 pixels adds 0.1, and any change beyond 16 pixels
						// per frame is capped at 0.2.
						var delta = (distance - lastDistance) / 80f;
						
						if (delta < -0.2f) {
							delta = -0.2f; 
						} else if (delta > 0.2f) {
							delta = 0.2f;
						}
	
						avt_zoom = avt_zoom + delta;
	
						// Bounds are checked only in the direction of movement: growing clamps to
						// lim.y and shrinking clamps to lim.x.
						if (delta > 0.0f) {
							if (avt_zoom > max) {
								avt_zoom = max;
							}
						} else if (delta < 0.0f) {
							if (avt_zoom < min) {
								avt_zoom = min;
							}
						}
					}
					lastDistance = distance;
	
		} else {
			lastDistance = distance;
		}


		// Needs a child named Character on the avatar. Scale and height go on that child, not on
		// the avatar root that drag rotation turns.
		Transform tran = rootContent.currentAvatar.transform.FindChild("Character");

		// Scaleの設定
		Vector3 scale = tran.localScale;

		scale.x = scale.y = scale.z = avt_zoom;
		tran.localScale = scale;
		
		// Height works out to adj − adj × zoom + add_height. For a man with lim.y = 2 and lim.z =
		// 0.6 at zoom 1.5, add_height = 0.6 × 0.5 / 1 = 0.3, so y = 1.9 − 2.85 + 0.3 = −0.65. At
		// zoom 1 the height is 0.
		float pre_hei	= adj * (avt_zoom);
        	Vector3 temp_pos = tran.localPosition;

		if (rootContent.lim.y != 0f) {
			if (avt_zoom > 1.0f) {
				var avt_zoom_adj = (avt_zoom-1.0f)/(rootContent.lim.y-1.0f);
				add_height = rootContent.lim.z * avt_zoom_adj;
			}
		}
		temp_pos.y = adj - pre_hei + add_height;

        	tran.localPosition = temp_pos;
	}


	/// <summary>
	/// アバター回転
	/// </summary>
	protected void PinchDragUpdate()
	{
		float mox = Input.mousePosition.x;
		float moy = Input.mousePosition.y;

		float ch = Screen.height - 84f;		// ヘッダ(88)は除外。UI表示がないとデバグってどこまでドラッグできるか分からなかたので－４してる

		// Two touches go to pinch zoom. Because the rotation check below runs after either branch,
		// a drag that is already active keeps rotating during a pinch.
		if (Input.touchCount >= 2) {
			PinchUpdate();
		} else {
			// ドラッグ始点を探す
			if (Input.GetMouseButtonUp(0)) {
				_enableRotateAvatar = false;
				return ;
			} else if (Input.GetMouseButtonDown(0)) {
				// A press starts a drag only between leftLimit and rightLimit, and between y = 200
				// and 84 pixels below the top of the screen. Presses elsewhere leave rotation off.
				if (mox > rootContent.leftLimit && mox < rootContent.rightLimit && moy > 200f & moy < ch) {
					_dragStartPosX = Input.mousePosition.x;
					_dragStartRotation = rootContent.currentAvatar.transform.rotation;
					_enableRotateAvatar = true;
					// Returning here means the press frame itself does not rotate.
					return ;
				}
			}
		}

		if (_enableRotateAvatar) {
			// Rotation is always measured from the start pose at 2 pixels per degree. For example,
			// dragging 100 pixels left makes start x minus current x = 100, which turns the avatar
			// 50 degrees about y.
			float pos = (_dragStartPosX - Input.mousePosition.x);
			if (pos != 0f) {
				rootContent.currentAvatar.transform.rotation = Quaternion.Euler(0f, 
				                                                           _dragStartRotation.eulerAngles.y + pos / _dragPerRotate,
				                                                           0f);
			}
		}
	}

}
