/*
 * Runs an enemy melee strike. ProcessStart plays the attack clip, registers the camera shake data
 * and clears the per-use flags. ProcessUpdate spawns a ground effect ahead of the enemy after
 * frame 30 and checks for a hit after frame 31 but before frame 40. The hit test measures the
 * target's horizontal distance to either front-foot transform. Damage is applied at most once,
 * because a hit moves straight to WaitEnd.
 */
using System.Collections;
using RAIN.Action;
using RAIN.Core;
using RAIN.Representation;
using UnityEngine;

////////////////////////////////////////////////////////////////////////////////

class AbilityEffect_1203110 : AbilityEffect_ProcessBase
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
	GameObject groundEffectPrefab = null;

	/// <summary>
	/// isPlayEffect limits the ground effect to one spawn per use; ProcessStart resets it.
	/// </summary>
	bool isPlayEffect = false;
	bool isPlaySE = false;

	//! アニメーションID
	static readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability1;

	//! カメラシェイクデータの配列
	readonly CameraShakeData[] cameraShakeDataArray = new CameraShakeData[]
	{
		new CameraShakeData((int)AnimationId, 30, new Vector3(0.05f, 0.05f, 0.05f), 0.8f),
	};
///}

///{
	internal override void OnDestroy()
	{///{
		groundEffectPrefab = null;
		base.OnDestroy();
	}///}

	/// <summary>
	/// リソース読み込み
	/// </summary>
	protected override IEnumerator LoadResources()
	{///{
		yield return StartCoroutine (AbilityEffectDefinition.GetEffectPrefabCoroutine ("SCORPION_SPIKE_HIT", (res) => { groundEffectPrefab = res; }));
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
		m_scorpion1 scorpion = User as m_scorpion1;

		// アニメーション中か
		bool animation = thisEnemy.IsCurrentAnimation(AnimationId) == flag;
		if (animation)
		{///
			if (!thisEnemy.IsPassedCurrentAnimationFrame(28))
			{
				IsTargetLook = true;	// ターゲットを向き続ける
			}
			else
			{
				IsTargetLook = false;	// ターゲットを向き続けない
			}
		}///

		// Whenever the clip is not playing, the state is forced to WaitEnd, which also closes the
		// hit window if the clip stops early.
		if(animation == false)
		{
			ProcessState = (int)State.WaitEnd;
			IsTargetLook = false;
		}

		//エフェクト再生
		if(!isPlayEffect && animation && thisEnemy.IsPassedCurrentAnimationFrame(30))
		{
			if(groundEffectPrefab != null)
			{
				// The effect is placed 8 units times the X scale along the enemy's forward, at
				// ground level; for example, a scale of 1.5 puts it 12 units ahead. The flag is
				// set only when the prefab exists.
				var pos = thisEnemy.Position + thisEnemy.transform.forward*(8*thisEnemy.transform.localScale.x);
				pos.y = 0;
				Utility.Instantiate (mission.transform.parent.gameObject, groundEffectPrefab, pos, thisEnemy.Rotation);

				isPlayEffect = true;
			}
		}
		if(!isPlaySE && animation && thisEnemy.IsPassedCurrentAnimationFrame(33))
		{
			isPlaySE = true;
		}

		switch ((State)ProcessState)
		{///{
		case State.Attack:
			// Each front foot is tested with height ignored. A target within 5 units of either
			// foot takes physical damage.
			if (thisEnemy.IsPassedCurrentAnimationFrame(31)&&!thisEnemy.IsPassedCurrentAnimationFrame(40))
			{
				Vector3 targetRightPos = Target.Position - scorpion.transformRightFrontFootHit.position;
				targetRightPos.y = 0f;
				float dist = targetRightPos.magnitude;

				Vector3 targetLeftPos = Target.Position - scorpion.transformLeftFrontFootHit.position;
				targetLeftPos.y = 0f;
				float dist2 = targetLeftPos.magnitude;
				if(dist <= 5|| dist2 <= 5)
				{
					EffectOnTarget (new EffectParam (EffectType.PhysicalDamage, EffectTargetType.Target));
					ProcessState = (int)State.WaitEnd;
				}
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
