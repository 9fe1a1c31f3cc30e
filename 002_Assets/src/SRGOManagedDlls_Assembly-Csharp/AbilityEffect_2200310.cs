/*
 * Fires a timed burst of rifle shots during the Ability1 animation. ProcessStart reads the shot
 * count from ability.VARIABLE_1 and derives a shot interval from it. In the Shot state,
 * ProcessUpdate waits until frame 10, then adds up Time.deltaTime and fires a shot each time the
 * interval is reached. Each shot spawns a bullet trail and a hit effect and deals damage. The
 * burst stops at the shot count or at frame 45, whichever comes first. WaitEnd then removes the
 * muzzle effect and ends the process once Ability1 is no longer current.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// アサルトライフル3連
/// </summary>
internal class AbilityEffect_2200310 : AbilityEffect_ProcessBase
{
	internal enum State
	{
		Shot = 0,
		WaitEnd = 1,
	}
	
	private GameObject shotEffectPrefab = null;
	private GameObject bulletEffectPrefab = null;
	private GameObject hitEffectPrefab = null;
	
	/// <summary>
	/// This is created once when shooting starts and reused for the whole burst. It is destroyed in
	/// WaitEnd or in ReleaseResources.
	/// </summary>
	private GameObject shotEffectObject = null;
	
	// 連射数
	private int shotCount = 0;
	// 現在の射撃数
	private int currentShotCount = 0;
	
	// 発射間隔
	private float shotIntervalTime = 0f;
	// 発射間隔時間
	private float shotIntervalElapsedTime = 0f;
	
	// 使用アニメーションID
	private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability1;
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AbilityEffect_2200310() : base()
	{
	}
	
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
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "BHEI_GUN_BULLET", ( GameObject res ) => { bulletEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "BHEI_MACHINGUN_HIT_S", ( GameObject res ) => { hitEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "BHEI_MACHINGUN_SHOT_S", ( GameObject res ) => { shotEffectPrefab = res; } ) );
		
		// 基底クラスから実装されてくる場合があるので、何もしない場合でも return true をしておく
		yield return true;
	}
	
	/// <summary>
	/// リソースリリース
	/// </summary>
	protected override void ReleaseResources()
	{
		// Removes the muzzle effect if it still exists when resources are released.
		if(shotEffectObject != null)
		{
			Destroy(shotEffectObject);
		}
	}
	/// <summary>
	/// 処理開始
	/// </summary>
	protected override void ProcessStart()
	{
		EnemyCommonData User = this.User as EnemyCommonData;
		// With shotCount 3, the interval set below is 1.16 / 4 = 0.29 seconds. With 0 it is 1.16
		// seconds, and one shot still fires, because the count is tested only after a shot.
		User.RequestPlayAnimation(this.AnimationId);
		
		// ひとまず開始ステートに設定
		ProcessState = (int)State.Shot;
		
		// 連射数取得
		shotCount = ability.VARIABLE_1;
		
		// 射撃数（一発目は撃ったのでショットモーションから発射する）
		currentShotCount = 0;
		
		// 射撃間隔（射撃モーションのフレーム数から射撃間隔を計算）
		shotIntervalTime = 1.16f/((float)shotCount + 1);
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
		
		var Base = MissionController.Instance;
		
		var chara = this.User as EnemyCommonData;
		
		// 発射のアニメは彼女の方向を向きながら行います。
		// 振りが大きいので、明らかに気の向きが変わってる状態を避けるため、
		if( chara.IsCurrentAnimation(AnimationId) == isPlaying )
		{
			// 射撃終了モーション開始フレームの前までは向く
			if(!chara.IsPassedCurrentAnimationFrame(45))
			{
				IsTargetLook = true;	
			}
			else
			{
				IsTargetLook = false;
			}
		}
		
		// This runs after the facing check, so an interrupted Ability1 overrides it. Facing goes
		// off and the burst stops, even partway through.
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
				// モーションが終ったら攻撃終了
				if( chara.IsPassedCurrentAnimationFrame(45) )
				{
					// Frame 45 caps the burst. If count times interval is longer than the span
					// from frame 10 to frame 45, the remaining shots are not fired.
					ProcessState = (int)State.WaitEnd;
				}
				// モーションが射撃開始モーションを超えてたら
				else if(chara.IsPassedCurrentAnimationFrame(10))
				{
					// From frame 10 on, each update adds its deltaTime. The first shot therefore
					// comes one full interval after frame 10, not at frame 10 itself.
					Transform launcherTransform = chara.attackMagicLauncher;
					
					// 射撃エフェクトを出す（リチャージ用エフェクト）
					if( shotEffectPrefab != null && shotEffectObject == null)
					{
						shotEffectObject = Utility.Instantiate( launcherTransform.gameObject, shotEffectPrefab );
						shotEffectObject.transform.localRotation = Quaternion.Euler( new Vector3( 0f, 270f, 0f ) );
					}
					
					// 射撃間隔計算
					shotIntervalElapsedTime += Time.deltaTime;

					// 射撃間隔時間以上になったら射撃する
					if(shotIntervalElapsedTime >= shotIntervalTime)
					{
						// The elapsed time is reset to zero rather than reduced by the interval.
						// So at most one shot fires per update and any extra time is dropped. For
						// example, a 0.35 second frame against a 0.29 second interval fires once
						// and carries nothing over.
						SoundUtility.PlaySE( shotEffectObject, "COMBAT_E_BHEI_BAYONET_SHOT_SHOOT_02" );
						
						// 弾エフェクトを生成（発射される弾）
						if( bulletEffectPrefab != null )
						{
							GameObject sObj = Utility.Instantiate( Base.transform.parent.gameObject, bulletEffectPrefab, launcherTransform.position, Quaternion.identity );
							var bt = sObj.GetComponent<BulletTrail>();
							bt.pos = launcherTransform.TransformPoint( Vector3.forward * 25f);
							bt.launched = true;
						}
						
						// 着弾エフェクト
						if( hitEffectPrefab != null )
						{
							GameObject sObj = Utility.Instantiate( Base.transform.parent.gameObject, hitEffectPrefab, GetRandomPos(Target.abilityHitEffectRoot, 0.3f), Quaternion.identity );
							SoundUtility.PlaySE( sObj, "COMBAT_E_BHEI_BAYONET_SHOT_HIT" );
						}
						
						// 攻撃（与ダメージ）
						EffectOnTarget( new EffectParam( EffectType.PhysicalDamage, EffectTargetType.Target ) );
						
						// 射撃間隔用の射撃数を増やす
						currentShotCount++;
						
						// 射撃間隔計測0から再開
						shotIntervalElapsedTime = 0f;
						
						// 射撃数分射撃したら終了ステートへ
						if( currentShotCount >= shotCount )
						{
							
							// Reaching the count ends shooting early, but WaitEnd still waits for
							// Ability1 to finish before ending the process.
							ProcessState = (int)State.WaitEnd;
						}
					}
				}
				break;
				
			case State.WaitEnd:
				// The muzzle effect is removed as soon as shooting stops, whether by count, by
				// frame 45 or by an interrupted animation.
				if(shotEffectObject != null)
				{
					Destroy( shotEffectObject );
				}
				if( chara.IsCurrentAnimation(AnimationId) != isPlaying)
				{
					this.SetProcessEnd();
				}
				break;
		}
	}
}
