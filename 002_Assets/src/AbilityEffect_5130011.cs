/*
 * Drives an enemy's ranged shot as a three-state machine that the base class advances on each
 * ProcessUpdate call. LoadResources fetches the shot, projectile and hit prefabs by key, one after
 * another. ProcessStart requests the ability animation and enters Shot. At animation frame 38 the
 * shot and projectile effects are spawned and the state moves to FlyTowardTarget, which steps the
 * projectile toward the target until it is close enough to apply elemental damage. WaitEnd ends
 * the process once the animation has stopped and at least one second has passed in that state.
 * ReleaseResources destroys any effect objects that are still alive.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// メガジャッグの通常アビリティの効果
/// </summary>
internal class AbilityEffect_5130011 : AbilityEffect_ProcessBase
{
   // アニメーションID
   private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability3;

   // 着弾時の弾のレーディウス
   private readonly float ProjectileRadius = 0.5f;

   // プレハブへの参照
   private GameObject shotEffectPrefab; // ショットエフェクト
   /// <summary>
   /// Filled by a callback in LoadResources; if it stays null, no projectile object is created when
   /// the shot fires.
   /// </summary>
   private GameObject projectileEffectPrefab; // 飛来物エフェクト
   private GameObject hitEffectPrefab; // ヒットエフェクト

   // エフェクトオブジェクト
   private GameObject shotEffectObject; // ショットエフェクト
   /// <summary>
   /// Kept as a field so ReleaseResources can destroy it if the process is torn down mid-flight; on
   /// a normal impact it is destroyed in FlyTowardTarget.
   /// </summary>
   private GameObject projectileEffectObject; // 飛来物エフェクト

   /// <summary>
   /// 執行中处理状态
   /// </summary>
   internal enum State
   {
       Shot, // ショット
       FlyTowardTarget, // 対象に向かって飛ぶ
       WaitEnd // 終了待ち
   }

   /// <summary>
   /// 析构时的处理
   /// </summary>
   internal override void OnDestroy()
   {
       // 参照へのnullの代入
       shotEffectPrefab = null;
       projectileEffectPrefab = null;
       hitEffectPrefab = null;

       // 基底クラスの処理を実行
       base.OnDestroy();
   }

   /// <summary>
   /// 资源读取处理
   /// </summary>
   /// <returns>读取结束等待</returns>
   protected override IEnumerator LoadResources()
   {
       // プレハブの取得
       yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(
           "BOMB_AERO_BALL_INVOKE",
           (res) => { shotEffectPrefab = res; }));
       yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(
           "BOMB_AERO_BALL_PROJECTILE",
           (res) => { projectileEffectPrefab = res; }));
       yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(
           "BOMB_AERO_BALL_HIT",
           (res) => { hitEffectPrefab = res; }));
       // Reached only after all three prefab loads have finished, because each StartCoroutine is
       // awaited before the next one starts.
       yield return true;
   }

   /// <summary>
   /// 资源破坏处理
   /// </summary>
   protected override void ReleaseResources()
   {
       // エフェクトオブジェクトの削除
       if (shotEffectObject != null)
       {
           Destroy(shotEffectObject);
       }
       // Unity's overloaded equality treats a destroyed object as null, so a projectile already
       // destroyed on impact is not destroyed twice here.
       if (projectileEffectObject != null)
       {
           Destroy(projectileEffectObject);
       }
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
       ProcessState = (int)State.Shot;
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
       // The initial true is overwritten at once; every state decision in this update uses the
       // live animation check below.
       var isCurrentAnimation = true;

       // ミッションの取得
       MissionController mission = MissionController.Instance;
       // 攻撃者の取得
       EnemyCommonData enemy = User as EnemyCommonData;

       // 現在の敵モデルの再生されているのが指定アニメーションかを調べる
       isCurrentAnimation = (enemy.IsCurrentAnimation(AnimationId) == true);
       // 指定アニメーションの時は一部のフレームの間だけ振り向かせる
       if (isCurrentAnimation)
       {
           // The enemy turns toward the target only before frame 38, the same frame that releases
           // the shot, so its aim is fixed once the projectile leaves. When the animation is not
           // current, IsTargetLook keeps its previous value here.
           if (enemy.IsPassedCurrentAnimationFrame(38) == false)
           {
               IsTargetLook = true;
           }
           else
           {
               IsTargetLook = false;
           }
       }

       switch ((State)ProcessState)
       {
           case State.Shot:
               // ショット
               if (isCurrentAnimation == false)
               {
                   // 飛来物エフェクト再生終了待ちへ
                   ProcessState = (int)State.WaitEnd;
                   // If the animation ends or is replaced before frame 38, no shot is fired and no
                   // damage is applied; the process only waits out WaitEnd.
                   IsTargetLook = false;
               }
               else
               {
                   // Checked on every update while in Shot; the switch to FlyTowardTarget at the
                   // end of this block makes the spawn run only once.
                   if (enemy.IsPassedCurrentAnimationFrame(38))
                   {
                       // ショットを作成して、対象に向かって飛ばす
                       var shotLauncher = User.attackMagicLauncher;
                       // 效果音を鸣らす
                       SoundUtility.PlaySE(shotLauncher.gameObject, "COMBAT_BOMB_SHOT");
                       // ショットエフェクト発生
                       if (shotEffectPrefab != null)
                       {
                           shotEffectObject = Utility.Instantiate(
                               shotLauncher.gameObject,
                               shotEffectPrefab);
                       }
                       // 飛来物エフェクト発生
                       if (projectileEffectPrefab != null)
                       {
                           // Parented under the mission's parent object rather than the launcher,
                           // so the projectile starts at the launcher position but is not carried
                           // along by the enemy's later motion.
                           projectileEffectObject = Utility.Instantiate(
                               mission.transform.parent.gameObject,
                               projectileEffectPrefab,
                               shotLauncher.position,
                               Quaternion.identity);
                       }

                       // 攻撃キャンセル処理から少しの間だけ攻撃キャンセルを禁止する
                       IsCheckContinueFlag = false;

                       // 飛来物移動へ
                       ProcessState = (int)State.FlyTowardTarget;
                   }
               }
               break;

           case State.FlyTowardTarget:
               // 飛来物移動
               // 飛来物をターゲットに向かって移動させる
               var targetPosition = Target.abilityHitEffectRoot.position;
               // The target point is read again on every update, so the shot follows a target that
               // moves; the returned remaining distance drives the impact test below.
               float remainingDistance = FlyMoveTowardTarget(
                   projectileEffectObject,
                   targetPosition,
                   ProjectileSpeed,
                   false);

               // 残り距離が0なら、着弾
               if (remainingDistance < ProjectileRadius + Target.GetModelRadius())
               {
                   // Impact comes when the remaining distance drops below ProjectileRadius plus
                   // the target's model radius; for example, with a model radius of 1.2 the hit
                   // fires once less than 1.7 units remain.
                   if (projectileEffectObject != null)
                   {
                       // ヒットエフェクトを出す
                       var effectPos = projectileEffectObject.transform.position;
                       string seName = "COMBAT_BOMB_SHOT_HIT";
                       FlyHit(effectPos, hitEffectPrefab, seName);

                       // Damage is applied only here, once, as elemental damage to the single
                       // target.
                       EffectOnTarget(new EffectParam(EffectType.ElementDamage, EffectTargetType.Target));

                       // The projectile is destroyed only after its position has been read for the
                       // hit effect.
                       Destroy(projectileEffectObject);
                   }

                   // 終了待ちへ
                   ProcessState = (int)State.WaitEnd;
               }
               break;

           case State.WaitEnd:
               // モーション終了待ち
               // モーションの再生が終わったら実行終了
               if (isCurrentAnimation == false && ProcessStateElapsedTime >= 1.0f)
               {
                   // Both conditions must hold. ProcessStateElapsedTime is the base class's timer
                   // for the current state, so even after an early jump from Shot the process
                   // lingers at least 1.0 second.
                   SetProcessEnd();
               }
               break;
       }
   }
}
