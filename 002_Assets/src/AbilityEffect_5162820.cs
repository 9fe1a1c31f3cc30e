/*
 * Performs a close-range physical hit as a two-state machine. ProcessStart requests the attack
 * animation, enters Attack and plays the attack sound. Each update keeps the enemy turned toward
 * the target until frame 27. After that frame, damage is applied once if the target is within 0.5.
 * When the animation stops, the state is forced to WaitEnd and the process ends in that same
 * update.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ゴンザレスの通常アビリティの効果
/// </summary>
internal class AbilityEffect_5162820 : AbilityEffect_ProcessBase
{
   // アニメーションID
   private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.NormalAttack;

   /// <summary>
   /// 執行中处理状态
   /// </summary>
   internal enum State
   {
       Attack, // アタック
       WaitEnd // 終了待ち
   }

   /// <summary>
   /// 资源读取处理
   /// </summary>
   /// <returns>读取结束等待</returns>
   protected override IEnumerator LoadResources()
   {
       yield return true;
   }

   /// <summary>
   /// 资源破坏处理
   /// </summary>
   protected override void ReleaseResources()
   {
   }

   /// <summary>
   /// 执行开始时的处理
   /// </summary>
   protected override void ProcessStart()
   {
       // 选手角色请求玩家动作表现
       EnemyCommonData enemy = User as EnemyCommonData;
       enemy.RequestPlayAnimation(AnimationId);
       // 状态移动
       ProcessState = (int)State.Attack;
       // SE
       SoundUtility.PlaySE(enemy.gameObject, "COMBAT_M_KYAPPA_01_ATTACK");
   }

   /// <summary>
   /// 执行结束时的处理
   /// </summary>
   protected override void ProcessEnd()
   {
   }

   /// <summary>
   /// 执行中更新的处理
   /// </summary>
   protected override void ProcessUpdate()
   {
       var isCurrentAnimation = true;
       // 攻撃者の取得
       EnemyCommonData enemy = User as EnemyCommonData;

       // 現在の敵モデルの再生されているのが指定アニメーションかを調べる
       isCurrentAnimation = (enemy.IsCurrentAnimation(AnimationId) == true);
       // 指定アニメーションの時は一部のフレームの間だけ振り向かせる
       if (isCurrentAnimation) {
           // Frame 27 is both where turning stops and where the hit window opens.
           if (enemy.IsPassedCurrentAnimationFrame(27) == false) {
               IsTargetLook = true;
           }
           else
           {
               IsTargetLook = false;
           }
       }

       // アニメーションが終了したら強制的に次の状態にする
       if (isCurrentAnimation == false)
       {
           // Forced before the switch, so the WaitEnd case below ends the process in this same
           // update.
           ProcessState = (int)State.WaitEnd;
           IsTargetLook = false;
       }

       switch ((State)ProcessState)
       {
           case State.Attack:
               // 攻撃
               if (enemy.IsPassedCurrentAnimationFrame(27))
               {
                   // ターゲットとの距離を取得
                   float distance = enemy.GetTargetDistanceExRadius();
                   // If the target is farther than 0.5, the state stays Attack and the check
                   // repeats on each update; a target that stays at 0.8 until the animation ends
                   // takes no damage.
                   if (distance <= 0.5f)
                   {
                       // ターゲットにアビリティ効果を適用する
                       EffectOnTarget(new EffectParam(EffectType.PhysicalDamage, EffectTargetType.Target));
                       // Setting WaitEnd right after the hit keeps the damage from being applied
                       // more than once.
                       SoundUtility.PlaySE(enemy.gameObject, "COMBAT_M_KYAPPA_01_ATTACK_HIT");
                       // 攻撃だけして終了
                       ProcessState = (int)State.WaitEnd;
                   }
               }
               break;

           case State.WaitEnd:
               // モーション終了待ち
               if (isCurrentAnimation == false)
               {
                   SetProcessEnd();
               }
               break;
       }
   }
}
