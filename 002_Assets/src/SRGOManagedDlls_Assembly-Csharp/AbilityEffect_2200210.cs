/*
 * Fires a single enemy rifle shot with visual effects and damage. LoadResources fetches three
 * effect prefabs one after another, through callbacks that fill the prefab fields. ProcessStart
 * plays Ability1 and a sound. ProcessUpdate faces the target until frame 26; on that frame it
 * spawns a muzzle effect, a bullet trail and a hit effect and applies physical damage once.
 * WaitEnd ends the process when Ability1 is no longer current.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// アサルトライフル攻撃
/// </summary>
internal class AbilityEffect_2200210 : AbilityEffect_ProcessBase
{
	internal enum State
	{
		Shot = 0,
		WaitEnd = 1,
	}

	/// <summary>
	/// These are filled by the LoadResources callbacks and stay null if a load returns nothing.
	/// Every use below checks for null, so a missing prefab drops only its visual, never the
	/// damage.
	/// </summary>
	private GameObject shotEffectPrefab = null;
	private GameObject bulletEffectPrefab = null;
	private GameObject hitEffectPrefab = null;

	private GameObject shotEffectObject = null;
	
	// 使用アニメーションID
	private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability1;
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AbilityEffect_2200210() : base()
	{
	}

	/// <summary>
	/// Clears the three prefab references before handing over to the base cleanup.
	/// </summary>
	internal override void OnDestroy()
	{
		shotEffectPrefab = null;
		bulletEffectPrefab = null;
		hitEffectPrefab = null;

		base.OnDestroy();
	}

	/// <summary>
	// リソースロード
	/// </summary>
	/// <returns>ロード完了</returns>
	protected override IEnumerator LoadResources()
	{
		// Each load is awaited before the next starts, so the prefabs are set in this order:
		// bullet, hit, then muzzle.
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "BHEI_GUN_BULLET", ( GameObject res ) => { bulletEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "BHEI_MACHINGUN_HIT_S", ( GameObject res ) => { hitEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "BHEI_GUN_SHOT_L", ( GameObject res ) => { shotEffectPrefab = res; } ) );

		// 基底クラスから実装されてくる場合があるので、何もしない場合でも return true をしておく
		yield return true;
	}

	/// <summary>
	/// リソースリリース
	/// </summary>
	protected override void ReleaseResources()
	{
	}
	/// <summary>
	/// 処理開始
	/// </summary>
	protected override void ProcessStart()
	{
		EnemyCommonData User = this.User as EnemyCommonData;

		User.RequestPlayAnimation(this.AnimationId);

		// ひとまず開始ステートに設定
		ProcessState = (int)State.Shot;

		SoundUtility.PlaySE( User.gameObject, "COMBAT_E_BHEI_BAYONET_SHOT_SLIDE" );
	}
	/// <summary>
	/// 処理終了
	/// </summary>
	protected override void ProcessEnd()
	{
	}

	/// <summary>
	/// 更新
	/// </summary>
	protected override void ProcessUpdate()
	{
		bool isPlaying = true;

		// The bullet and hit effects use Base's parent object as their first Instantiate argument,
		// while the muzzle effect uses the launcher's object.
		var Base = MissionController.Instance;
		
		var chara = this.User as EnemyCommonData;

		// 発射のアニメは彼女の方向を向きながら行います。
		// 振りが大きいので、明らかに気の向きが変わってる状態を避けるため、
		if( chara.IsCurrentAnimation(AnimationId) == isPlaying )
		{
			// 発射フレームの前までは向く
			if(!chara.IsPassedCurrentAnimationFrame(26))
			{
				IsTargetLook = true;	
			}
			else
			{
				IsTargetLook = false;
			}
		}

		// This is placed after the facing check, so once Ability1 stops being current, facing is
		// forced off and the Shot case can no longer fire.
		if(chara.IsCurrentAnimation(AnimationId) != isPlaying)
		{
			ProcessState = (int)State.WaitEnd;
			IsTargetLook = false;
		}
		// 処理ステート
		switch( (State) ProcessState )
		{
			// しょっとー
			case State.Shot:
				if( chara.IsPassedCurrentAnimationFrame(26) )
				{
					Transform launcherTransform = chara.attackMagicLauncher;
					
					if( shotEffectPrefab != null)
					{
						shotEffectObject = Utility.Instantiate( launcherTransform.gameObject, shotEffectPrefab );
						// The Euler angles (0, 270, 0) turn the muzzle effect 270 degrees about
						// the Y axis, relative to its local frame.
						shotEffectObject.transform.localRotation = Quaternion.Euler( new Vector3( 0f, 270f, 0f ) );
					}
					
					SoundUtility.PlaySE( chara.gameObject, "COMBAT_E_BHEI_BAYONET_SHOT_SHOOT" );

					if( bulletEffectPrefab != null )
					{
						GameObject sObj = Utility.Instantiate( Base.transform.parent.gameObject, bulletEffectPrefab, launcherTransform.position, Quaternion.identity );
						var bt = sObj.GetComponent<BulletTrail>();
						// TransformPoint maps the local point (0, 0, 25) to world space. The
						// trail's end point therefore lies 25 units ahead along the launcher's
						// forward axis and follows its rotation and scale.
						bt.pos = launcherTransform.TransformPoint( Vector3.forward * 25f);
						bt.launched = true;
					}

					if( hitEffectPrefab != null )
					{
						// The hit position comes from GetRandomPos, called with the target's
						// abilityHitEffectRoot and 0.3.
						GameObject sObj = Utility.Instantiate( Base.transform.parent.gameObject, hitEffectPrefab, GetRandomPos(Target.abilityHitEffectRoot, 0.3f), Quaternion.identity );
						SoundUtility.PlaySE( sObj, "COMBAT_E_BHEI_BAYONET_SHOT_HIT" );
					}

					// Damage is applied even when all three prefabs are missing. The state change
					// below keeps it to one hit per use.
					EffectOnTarget( new EffectParam( EffectType.PhysicalDamage, EffectTargetType.Target ) );
					
					// 終了ステートへ
					ProcessState = (int)State.WaitEnd;
				}
				break;
			// 終了
			case State.WaitEnd:
				if( chara.IsCurrentAnimation(AnimationId) != isPlaying)
				{
					this.SetProcessEnd();
				}
				break;
		}
	}
}
