/*
 * Fires a machine-gun volley across a start, loop and end animation, then queues a reload
 * animation. ProcessStart requests Ability1_Start and reads the shot count from
 * ability.VARIABLE_1, with a fixed 0.2 second interval. Each update checks which of the four
 * animations is current and faces the target only during start or loop. Shot fires one round per
 * interval while the loop plays. Reload waits for Idle before queuing the reload animation.
 * WaitEnd ends the process once none of the four animations is current.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 機関銃射撃
/// </summary>
internal class AbilityEffect_2200510 : AbilityEffect_ProcessBase
{
	internal enum State
	{
		Shot = 0,
		Reload = 1,
		WaitEnd = 2,
	}
	
	private GameObject shotEffectPrefab = null;
	private GameObject bulletEffectPrefab = null;
	private GameObject hitEffectPrefab = null;
	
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
	private readonly EnemyCommonData.Animation AnimationStartId = EnemyCommonData.Animation.Ability1_Start;
	/// <summary>
	/// Only the start animation is requested at the outset. Nothing here requests the loop, so Shot
	/// waits until Ability1_Loop becomes current.
	/// </summary>
	private readonly EnemyCommonData.Animation AnimationLoopId  = EnemyCommonData.Animation.Ability1_Loop;
	private readonly EnemyCommonData.Animation AnimationEndId   = EnemyCommonData.Animation.Ability1_End;
	private readonly EnemyCommonData.Animation AnimationReloadId   = EnemyCommonData.Animation.BheiReload_Start;
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AbilityEffect_2200510() : base()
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
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "BHEI_MACHINGUN_SHOT_L", ( GameObject res ) => { shotEffectPrefab = res; } ) );
		
		// 基底クラスから実装されてくる場合があるので、何もしない場合でも return true をしておく
		yield return true;
	}
	
	/// <summary>
	/// リソースリリース
	/// </summary>
	protected override void ReleaseResources()
	{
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
		
		User.RequestPlayAnimation(this.AnimationStartId);
		
		// ひとまず開始ステートに設定
		ProcessState = (int)State.Shot;
		
		// 連射数取得
		shotCount = ability.VARIABLE_1;
		
		// 射撃数（一発目は撃ったのでショットモーションから発射する）
		currentShotCount = 0;
		
		// 射撃間隔
		shotIntervalTime = 0.2f;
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
		
		// These flags are checked once at the top of the update. A request made later in the same
		// update is not reflected in them until the next update.
		bool animeStart		= chara.IsCurrentAnimation(AnimationStartId) == isPlaying;
		bool animeLoop		= chara.IsCurrentAnimation(AnimationLoopId) == isPlaying;
		bool animeEnd		= chara.IsCurrentAnimation(AnimationEndId) == isPlaying;
		bool animeReload	= chara.IsCurrentAnimation(AnimationReloadId) == isPlaying;
		
		// アニメに反映
		if( animeStart || animeLoop)
		{
			IsTargetLook = true;
		}
		else
		{
			IsTargetLook = false;
		}
		
		// 処理ステート
		switch( (State) ProcessState )
		{
			case State.Shot:
				// Example: with shotCount 5 and a 0.2 second interval, rounds fire at about 0.2,
				// 0.4, 0.6, 0.8 and 1.0 seconds of loop play. After that the end animation is
				// requested.
				if(animeLoop)
				{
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
						
						SoundUtility.PlaySE( chara.gameObject, "COMBAT_M_BHEI_MG_ACTION2_SHOT" );
						
						// 射撃数分射撃したら終了ステートへ
						if( currentShotCount >= shotCount )
						{
							// Moving to Reload instead of WaitEnd keeps the process alive through
							// the end animation, so the reload can be queued afterwards.
							chara.RequestPlayAnimation( AnimationEndId );
							ProcessState = (int)State.Reload;
						}
					}
				}
				// If the loop ends or is replaced before the count is reached, shooting stops and
				// the reload is skipped. On the update that requests the end animation, animeLoop
				// is still true, so this test does not fire then.
				if( !animeStart && !animeLoop )
				{
					ProcessState = (int)State.WaitEnd;
				}
				break;
				
				
				// 半分プレイヤーのよくにアニメが途中までで終了してしまうのでそれを防ぐ
			case State.Reload:
				// エフェクト削除
				if( shotEffectObject != null)
				{
					// The muzzle effect is removed as soon as Reload is entered, while the end
					// animation may still be playing.
					Destroy( shotEffectObject );
				}
				
				// 完全な待機モーションだったらリロードを入れ始める
				if( chara.IsCurrentAnimation( EnemyCommonData.Animation.Idle ) )
				{
					// The reload starts only once the user is back in Idle, that is, after the end
					// animation is over.
					chara.RequestPlayAnimation( AnimationReloadId );
					ProcessState = (int)State.WaitEnd;
				}
				// 攻撃終了後戻すアニメや攻撃に入らなかった時用
				if( !animeEnd && !animeReload && !chara.IsCurrentAnimation( EnemyCommonData.Animation.Idle ) )
				{
					// This is reached when the user is in some animation other than end, reload or
					// Idle, for example if the end animation was overridden. The process then
					// stops waiting for Idle.
					ProcessState = (int)State.WaitEnd;
				}
				
				break;
				
			case State.WaitEnd:
				if(shotEffectObject != null)
				{
					Destroy( shotEffectObject );
				}
				// Ending needs all four flags false, so the process keeps waiting while the queued
				// reload animation is current.
				if( !animeStart && !animeLoop && !animeEnd && !animeReload )
				{
					this.SetProcessEnd();
				}
				break;
		}
	}
}
