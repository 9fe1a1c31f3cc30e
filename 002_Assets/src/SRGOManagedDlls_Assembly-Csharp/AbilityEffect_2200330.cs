/*
 * Throws a smoke bomb that blinds enemies around the target. ProcessStart plays Ability2 and a
 * random NPC voice. ProcessUpdate waits in SmokeBomThrowWait until frame 22, then waits one second
 * in SmokeBom. After that it spawns the smoke effect at the target's position, plays a sound and
 * attaches a Blind debuff through an EnemyRange effect. WaitEnd ends the process once Ability2 is
 * no longer current.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

internal class AbilityEffect_2200330 : AbilityEffect_ProcessBase
{
	internal enum State
	{
		SmokeBomThrowWait = 0,
		SmokeBom = 1,
		WaitEnd = 2
		
	}
	
	/// <summary>
	/// LoadResources fills this. If it is null, the smoke visual is skipped but the debuff still
	/// applies.
	/// </summary>
	private GameObject smokeBomEffectPrefab = null;

	// 使用アニメーションID
	private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability2;
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AbilityEffect_2200330() : base()
	{
	}
	
	internal override void OnDestroy()
	{
		smokeBomEffectPrefab = null;

		base.OnDestroy();
	}

	/// <summary>
	// リソースロード
	/// </summary>
	/// <returns>ロード完了</returns>
	protected override IEnumerator LoadResources()
	{
		// 基底クラスから実装されてくる場合があるので、何もしない場合でも return true をしておく
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "BHEI_SMOKE_BOM", ( GameObject res ) => { smokeBomEffectPrefab = res; } ) );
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
		ProcessState = (int)State.SmokeBomThrowWait;
		
		SoundUtility.PlayRandomNpcVoice( "MILITES_SOLDER_ATTACK" );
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
		
		// アタックアニメは彼女の方向を向きながら行います。
		// 振りが大きいので、明らかに気の向きが変わってる状態を避けるため、
		if( chara.IsCurrentAnimation(AnimationId) == isPlaying )
		{
			// 発射フレームの前までは向く
			if(!chara.IsPassedCurrentAnimationFrame(20))
			{
				IsTargetLook = true;	
			}
			else
			{
				IsTargetLook = false;
			}
		}
		
		// 処理ステート
		switch( (State) ProcessState )
		{
			// Unlike in the other files, the animation-stopped test lives only in this case. So
			// interrupting Ability2 after frame 22 does not cancel the bomb.
			case State.SmokeBomThrowWait:
				
				if(chara.IsCurrentAnimation(AnimationId) != isPlaying)
				{
					ProcessState = (int)State.WaitEnd;
					IsTargetLook = false;
				}
				else if(chara.IsPassedCurrentAnimationFrame(22))
				{
					ProcessState = (int)State.SmokeBom;
					// Cleared at the throw frame, before the one-second wait begins.
					IsCheckContinueFlag = false;
				}
				break;
				
			// スモークボム
			case State.SmokeBom:
				
				if( this.ProcessStateElapsedTime >= 1f )
				{
					if( smokeBomEffectPrefab != null)
					{
						Utility.Instantiate( Base.transform.parent.gameObject, smokeBomEffectPrefab, Target.Position, Quaternion.identity );
					}
					SoundUtility.PlaySE( chara.gameObject, "COMBAT_E_BHEI_GUN1_HIT" );
					EffectParam param = new EffectParam( EffectType.None, SubEffectType.BuffAttach, EffectTargetType.EnemyRange, BattleDebuffType.Blind );
					// The smoke prefab and the range effect share Target.Position. It is read when
					// the bomb lands, one second after the throw frame, not at the throw.
					param.effectPos = Target.Position;
					EffectOnTarget( param );
					
					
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
				// This runs only after the debuff step or after an interrupted throw, so the bomb
				// is never cut short here.
				break;
		}
	}
}
