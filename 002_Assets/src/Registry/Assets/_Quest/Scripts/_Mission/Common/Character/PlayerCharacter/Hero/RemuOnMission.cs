/*
 * Gives this hero its own per-frame animation upkeep plus coroutines for a scripted Breaking
 * Attack: timed grayscale and motion-blur damage pulses, switching slow motion on or off, and
 * moving and zooming the mission camera toward the target. AnimationController clears start flags
 * once their states play and turns pivot motion in two states into real movement, each with its
 * own stop distance. The camera tweens and waits ignore time scale, so they keep their pace while
 * SlowMotion has the game at 0.1 speed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;

using UnityEngine;

/// <summary>
/// キャラクター「レム」のミッション用クラス。
/// </summary>
class RemuOnMission : PlayerCharacterOnMission
{

	internal override void InitializeCharacter()
	{
		base.InitializeCharacter();
	}


	/// <summary>
	/// Same flag-clearing pattern as other characters, matched to this model's state names such as
	/// run1 and idle1.
	/// </summary>
	internal override void AnimationController()
	{
		if( animator != null ){
			stateInfo = animator.GetCurrentAnimatorStateInfo( 0 );
		}
		
		// 攻撃開始用パラメータをfalseに戻す。
		if( stateInfo.IsName( "Base Layer.Normal Attack" ) && animator.GetBool( "attack" ) )
		{
			animator.SetBool( "attack", false );
		}
		
		// 走る動作開始用パラメータをfalseに戻す。
		if( stateInfo.IsName( "Base Layer.run1" ) && animator.GetBool( "run" ) )
		{
			animator.SetBool( "run", false );
		}
		
		// アイドル動作開始用パラメータをfalseに戻す。
		if( stateInfo.IsName( "Base Layer.idle1" ) )
		{
			animator.SetBool( "idle", false );
		}

		// 技
		if( stateInfo.IsName( "Base Layer.Prepare Ability" ) )
		{
			animator.SetBool( "prepare ability", false );
		}

		if( stateInfo.IsName( "Base Layer.Invoke Ability" ) )
		{
			animator.SetBool( "invoke ability", false );
		}

		// キャラクターを前に移動させる。
		if( stateInfo.IsName( "Base Layer.Breaking Attack" ) )
		{
			newPos = animationPivot.localPosition;
			transformParent.localPosition = new Vector3( -newPos.x, -newPos.y, -newPos.z );
			animator.SetBool( "breaking attack", false );
			outFromRoot = true;
			if( newPos.z > prevPos.z )
			{
				var toTargetDistance = GetDistanceToTarget();
				// ある程度近づいたら動かさないようにする。
				if( toTargetDistance > 0.75f )
				{
					transform.position = transform.TransformPoint( newPos - prevPos );
				}
			}
		}else
		// キャラクターを前に移動させる2。
		if( stateInfo.IsName( "Base Layer.action2" ) )
		{
			// action2 reuses the Breaking Attack pivot handling but lets the character get closer,
			// stopping at 0.55 units, and clears no flag.
			newPos = animationPivot.localPosition;
			transformParent.localPosition = new Vector3( -newPos.x, -newPos.y, -newPos.z );
			outFromRoot = true;
			if( newPos.z > prevPos.z )
			{
				var toTargetDistance = GetDistanceToTarget();
				// ある程度近づいたら動かさないようにする。
				if( toTargetDistance > 0.55f )
				{
					transform.position = transform.TransformPoint( newPos - prevPos );
				}
			}
		}
		else
		if( outFromRoot )
		{
			outFromRoot = false;
		}

		prevPos = newPos;
	}

	/// <summary>
	/// Each pulse is awaited before the next starts, so the three run in sequence rather than
	/// together.
	/// </summary>
	internal IEnumerator BreakingAttackDamageEffect()
	{
		yield return StartCoroutine( ApplyDamageEffect( 0.9f, 0.2f, gray:true, motBlur:true ) );
		yield return StartCoroutine( ApplyDamageEffect( 1.5f, 0.2f, gray:true, motBlur:true ) );
		yield return StartCoroutine( ApplyDamageEffect( 1.9f, 0.1f, gray:true, motBlur:true ) );

		yield return true;
	}


	/// <summary>
	/// The delay counts real time, so a pending switch still fires on schedule while the game runs
	/// at 0.1 speed; both camera effects follow the same on/off flag.
	/// </summary>
	internal IEnumerator SlowMotion( float wait, bool OnOff )
	{
		yield return StartCoroutine( GetRealTime.WaitForSecondsByRealTime( wait ) );

		if( OnOff )
		{
			MissionController.Instance.ChangeTimeScale( 0.1f );
		}
		else
		{
			MissionController.Instance.ChangeTimeScale( 1 );
		}
		
		var cam = MissionCamera.Instance;
		cam.GrayscaleEffectOnOff( OnOff );
		cam.MotionBlurOnOff( OnOff );
		
		yield return true;
	}

	
	internal IEnumerator BreakingAttackCamera( float targetDistance, float targetHeight, Vector3 offset, float fov, float moveTime )
	{
		var camObj = missionCamera.gameObject;

		// targetDistance is a fraction of the way to the enemy: self at the origin, enemy at
		// (0,0,10), fraction 0.5 and height 1 give (0,1,5).
		var targetPos = transform.position + (targetEnemy.transform.position - transform.position)*targetDistance + Vector3.up * targetHeight;
		// Converting to local space lets offset be added relative to the character's facing before
		// converting back to world space.
		var movePos = transform.InverseTransformPoint( targetPos );
		missionCamera.targetPos = targetPos;
		missionCamera.currentState = MissionCamera.CameraState.BreakingAttack;
		
		movePos = transform.TransformPoint( movePos + offset );
		iTween.MoveTo( camObj, iTween.Hash(
							"position",	movePos,
							"time",		moveTime,
							"easetype",	iTween.EaseType.easeOutSine,
							"ignoretimescale", true
						));

		// カメラズーム（視野角を動かす）
		iTween.ValueTo( camObj, iTween.Hash(
							"from", 		missionCamera.thisCamera.fieldOfView,
							"to",			fov,
							"time",			0.3f,
							"easetype",		iTween.EaseType.easeOutSine,
							"onupdate",		"UpdateFieldOfView",
							"onupdatetarget", gameObject,
							"ignoretimescale", true
						));

		// Returns after moveTime real seconds, matching the move tween; the fixed 0.3-second zoom
		// finishes earlier whenever moveTime is longer.
		yield return StartCoroutine( GetRealTime.WaitForSecondsByRealTime( moveTime ) );

		yield return true;
		
	}


	/// <summary>
	/// Called by the zoom tween on each update with the interpolated field of view.
	/// </summary>
	internal void UpdateFieldOfView( float newValue )
	{
		missionCamera.thisCamera.fieldOfView = newValue;
	}



}
