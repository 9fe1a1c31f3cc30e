/*
 * Runs an enemy jump slam. ProcessStart plays the clip and registers the camera shake data.
 * ProcessUpdate spawns a jump effect at the enemy's ground position after frame 15. Once frame 45
 * is passed, it spawns a landing effect there and applies physical damage to enemies in range of
 * the enemy's own position, then waits for the clip to finish.
 */
using System.Collections;
using RAIN.Action;
using RAIN.Core;
using RAIN.Representation;
using UnityEngine;

////////////////////////////////////////////////////////////////////////////////

class AbilityEffect_1203120 : AbilityEffect_ProcessBase
{///{
	/// <summary>
	/// ステートの種類
	/// </summary>
	internal enum State
	{
		Attack = 0,		//! 攻撃
		WaitEnd,		//! 処理終了待ち
	}

	//! エフェクトPrefab
	GameObject jumpEffectPrefab = null;
	GameObject landEffectPrefab = null;

	/// <summary>
	/// isPlayEffect limits the jump effect to one spawn per use; ProcessStart resets it.
	/// </summary>
	bool isPlayEffect = false;
	bool isPlaySE = false;

	//! アニメーションID
	static readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability2;

	//! カメラシェイクデータの配列
	readonly CameraShakeData[] cameraShakeDataArray = new CameraShakeData[]
	{
		new CameraShakeData((int)AnimationId, 15, new Vector3(0.05f, 0.05f, 0.05f), 0.2f),
		new CameraShakeData((int)AnimationId, 45, new Vector3(0.1f, 0.1f, 0.1f), 0.5f),
	};
///}

///{
	internal override void OnDestroy()
	{///{
		jumpEffectPrefab = null;
		landEffectPrefab = null;
		base.OnDestroy();
	}///}

	/// <summary>
	/// リソース読み込み
	/// </summary>
	protected override IEnumerator LoadResources()
	{///{
		yield return StartCoroutine (AbilityEffectDefinition.GetEffectPrefabCoroutine ("SCORPION_JUMP_UP", (res) => { jumpEffectPrefab = res; }));
		yield return StartCoroutine (AbilityEffectDefinition.GetEffectPrefabCoroutine ("SCORPION_JUMP_HIT", (res) => { landEffectPrefab = res; }));
		yield return true;
	}///}

	/// <summary>
	/// リソース解放
	/// </summary>
	protected override void ReleaseResources()
	{///{
	}///}

	/// <summary>
	/// 処理開始
	/// </summary>
	protected override void ProcessStart()
	{///{
		// アニメーション再生開始
		EnemyCommonData enemy = User as EnemyCommonData;
		enemy.RequestPlayAnimation(AnimationId);

		ProcessState = (int)State.Attack;

		// カメラシェイク
		SetCameraShakeData(cameraShakeDataArray);

		isPlayEffect = false;
		isPlaySE = false;
	}///}

	/// <summary>
	/// 処理終了
	/// </summary>
	protected override void ProcessEnd()
	{///{
	}///}

	/// <summary>
	/// 処理の更新
	/// </summary>
	protected override void ProcessUpdate()
	{///{
		bool flag = true;
		MissionController mission = MissionController.Instance;
		EnemyCommonData thisEnemy = User as EnemyCommonData;

		// アニメーション中か
		bool animation = thisEnemy.IsCurrentAnimation(AnimationId) == flag;
		if (animation)
		{///
			// The enemy turns toward the target until frame 28 and then holds its facing for the
			// rest of the jump.
			if (!thisEnemy.IsPassedCurrentAnimationFrame(28))
			{
				IsTargetLook = true;	// ターゲットを向き続ける
			}
			else
			{
				IsTargetLook = false;	// ターゲットを向き続けない
			}
		}///

		// If the clip stops before frame 45, the state is forced to WaitEnd here, before the
		// switch, so the landing damage is never applied.
		if(animation == false)
		{
			ProcessState = (int)State.WaitEnd;
			IsTargetLook = false;
		}

		//エフェクト再生
		if(!isPlayEffect && animation && thisEnemy.IsPassedCurrentAnimationFrame(15))
		{
			if(jumpEffectPrefab != null)
			{
				// Both effects are placed at the enemy's position projected to ground level and
				// rotated like the enemy.
				Vector3 pos = thisEnemy.Position;
				pos.y = 0;
				Utility.Instantiate (mission.transform.parent.gameObject, jumpEffectPrefab, pos, thisEnemy.Rotation);

				isPlayEffect = true;
			}
		}
		if(!isPlaySE && animation && thisEnemy.IsPassedCurrentAnimationFrame(8))
		{
			isPlaySE = true;
		}

		switch ((State)ProcessState)
		{///{
		case State.Attack:
			// The landing runs only once, because moving to WaitEnd right after it keeps the
			// damage from repeating on later updates.
			if (thisEnemy.IsPassedCurrentAnimationFrame(45))
			{
				if(landEffectPrefab != null)
				{
					Vector3 pos = thisEnemy.Position;
					pos.y = 0;
					Utility.Instantiate (mission.transform.parent.gameObject, landEffectPrefab, pos, thisEnemy.Rotation);
				}

				// Damage is area-based around the enemy's own position, not aimed at the single
				// target.
				var eff = new EffectParam (EffectType.PhysicalDamage, EffectTargetType.EnemyRange);
				eff.effectPos = thisEnemy.Position;
				EffectOnTarget (eff);
				ProcessState = (int)State.WaitEnd;
			}
			break;

		case State.WaitEnd:
			{///{
				// アニメーション終了ならば終了
				if (!animation)
				{
					SetProcessEnd();
				}
			}///}
			break;
		}///}
	}///}
}
