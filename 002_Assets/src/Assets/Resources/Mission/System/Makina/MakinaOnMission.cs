/*
 * An Animator-driven character whose AnimationController reads layer 0 on each call. It clears
 * each trigger bool once the matching state has been entered. In the normal attack, it counts
 * calls to set a sound flag. During Breaking Attack, it cancels the pivot's offset. Two coroutines
 * drive presentation: SlowMotion switches time scale and camera effects after a real-time wait.
 * BreakingAttackCamera moves the mission camera with iTween and tweens its field of view, and that
 * tween calls UpdateFieldOfView on each update.
 */
using UnityEngine;
using System.Collections;

internal class MakinaOnMission : PlayerCharacterOnMission
{
	// 攻撃開始のフレーム
	int animationFrame;
	
	// AttackAnimation中に登録可能な広範囲攻撃モーションのSEフラグ
	bool animationSE;
	
	internal override void InitializeCharacter()
	{
		// ステータスの初期化その他
		base.InitializeCharacter();
	}
	
	// アニメーションの再生と切り替え
	internal override void AnimationController()
	{
		if (animator != null)
		{
			// Without an animator, stateInfo keeps the value read on an earlier call.
			stateInfo	= animator.GetCurrentAnimatorStateInfo(0);
		}

		// 通常攻撃のアニメーション
		if(stateInfo.IsName("Base Layer.Normal Attack") == true)
		{
			// 通常攻撃開始
			if(animator.GetBool("attack") == true)
			{
				// The attack bool is still true only on the first call after entering the state.
				// The counters are reset there, and the bool is cleared so that later calls take
				// the else branch.
				animationFrame	= 0;
				animationSE		= false;
				
				// アニメーションフラグ解除
				animator.SetBool("attack", false);
			}
			// 通常攻撃終了
			else
			{
				float time = stateInfo.normalizedTime;
				
				// 範囲攻撃モーション直前SE
				if(animationSE == false)
				{
					animationFrame++;
					// The counter grows once per call. On the 12th call after the reset, it passes
					// 11, animationSE becomes true, and counting stops.
					if(animationFrame > 11)
					{
						animationSE = true;
						Debug.Log(time);
					}
				}
			}
		}
		
		// アニメーションフラグ解除
		if(stateInfo.IsName("Base Layer.run1") == true && animator.GetBool("run"))
		{
			// アニメーション終了
			animator.SetBool("run", false);
		}
		if(stateInfo.IsName("Base Layer.Phantoma Bomb 1") == true && animator.GetBool("limit break"))
		{
			// アニメーション終了
			animator.SetBool("limit break", false);
		}
		if(stateInfo.IsName("Base Layer.Phantoma Bomb 3") == true && animator.GetBool("limit break 2"))
		{
			// アニメーション終了
			animator.SetBool("limit break 2", false);
		}
		// The idle and ability bools are cleared on every call while their states play, without
		// first checking whether they are set.
		if(stateInfo.IsName("Base Layer.idle1") == true)
		{
			// アニメーション終了
			animator.SetBool("idle", false);
		}
		if(stateInfo.IsName("Base Layer.Prepare Ability") == true)
		{
			// アニメーション終了
			animator.SetBool("prepare ability", false);
		}
		if(stateInfo.IsName("Base Layer.Invoke Ability") == true)
		{
			// アニメーション終了
			animator.SetBool("invoke ability", false);
		}
		
		// 突撃アニメーション中はRoot分離
		if(stateInfo.IsName("Base Layer.Breaking Attack") == true)
		{
			// Pivot以下の座標
			newPos = animationPivot.localPosition;
			
			// Root分離せずに維持できる可動域のため、座標を逆に動かす
			transformParent.localPosition = new Vector3(-newPos.x, -newPos.y, -newPos.z);
			
			// アニメーションフラグ解除
			animator.SetBool("breaking attack", false);
		}
		else if(outFromRoot) outFromRoot = false;
		
		// Pivotの座標を次フレーム用に取っておく
		prevPos = newPos;
	}
	
	// スローモーション生成
	internal IEnumerator SlowMotion(float wait, bool OnOff)
	{
		// The wait uses real time, so the delay is unaffected by the current time scale.
		yield return StartCoroutine(GetRealTime.WaitForSecondsByRealTime(wait));
		if(OnOff) MissionController.Instance.ChangeTimeScale(0.1f);
		else MissionController.Instance.ChangeTimeScale(1.0f);
		
		MissionCamera C = MissionCamera.Instance;
		// The same OnOff flag switches the 0.1 time scale, grayscale and motion blur together, so
		// one call with false restores all three.
		C.GrayscaleEffectOnOff(OnOff);
		C.MotionBlurOnOff(OnOff);
		
		yield return true;
	}
	
	// 突撃カメラ移動
	internal IEnumerator BreakingAttackCamera(float targetDistance, float targetHeight, Vector3 offset, float fov, float moveTime)
	{
		if(targetEnemy == null) yield break;
		
		GameObject camObj = missionCamera.gameObject;
		
		// 画面の残し方
		Vector3 targetPos = transform.position + (targetEnemy.transform.position - transform.position) * targetDistance + Vector3.up * targetHeight;
		// The point is converted to local space so that the offset is added along this character's
		// axes before it is converted back.
		Vector3 movePos = transform.InverseTransformPoint(targetPos);
		
		missionCamera.targetPos = targetPos;
		missionCamera.currentState = MissionCamera.CameraState.BreakingAttack;
		
		// 突撃カメラ移動
		movePos = transform.TransformPoint(movePos + offset);
		// ignoretimescale keeps the camera moving at normal speed while SlowMotion has slowed
		// time.
		iTween.MoveTo(camObj, iTween.Hash("position", movePos, "time", moveTime, "easetype", "easeInOutQuad", "ignoretimescale", true));
		
		// ズームを戻す
		iTween.ValueTo(camObj,
			iTween.Hash("from", missionCamera.thisCamera.fieldOfView, "to", fov, "time", 0.3f, "easetype", "easeInOutQuad",
				"onupdate", "UpdateFieldOfView", "onupdatetarget" , this.gameObject, "ignoretimescale", true)
		);
		
		yield return true;
	}
	
	// 視野角変更イベント
	internal void UpdateFieldOfView(float newValue)
	{
		// iTween calls this on each update of the 0.3 second tween and passes the interpolated
		// field of view.
		missionCamera.thisCamera.fieldOfView = newValue;
	}
}
