/*
 * Runs an enemy's area melee ability as a two-state machine. ProcessStart requests the animation,
 * shows a breaking sight on the enemy, registers four camera shakes tied to animation frames, and
 * plays a voice line. Each update turns the enemy toward the target until frame 18 and hides the
 * sight once past frame 36. At frame 91 it spawns a hit effect and applies physical damage across
 * the enemy-range area centred on the enemy. When the animation stops, the state is forced to
 * WaitEnd and the process ends; ProcessEnd hides the sight if it is still shown.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// アビリティの効果
/// </summary>
internal class AbilityEffect_5400210 : AbilityEffect_ProcessBase
{
   // アニメーションID
   private static readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability2;

   // プレハブへの参照
   private GameObject hitEffectPrefab; // ヒットエフェクト

   // カメラを揺らす情報
   private readonly CameraShakeData[] cameraShakeDataArray = new[]
   {
       new CameraShakeData((int)AnimationId, 26, new Vector3(0.1F, 0.1F, 0.05F), 0.3F), 	// うなり上げ（振りかぶり開始）
       new CameraShakeData((int)AnimationId, 45, new Vector3(0.1F, 0.1F, 0.05F), 0.3F), 	// 振りかぶり終了
       new CameraShakeData((int)AnimationId, 66, new Vector3(0.15F, 0.15F, 0.05F), 0.5F), 	// 攻撃開始
       new CameraShakeData((int)AnimationId, 91, new Vector3(0.2F, 0.2F, 0.05F), 0.8F), 	// 攻撃命中
   };

    /// <summary>
    /// Ensures HideBreakingSight runs only once, whether it is first reached at frame 36 or in
    /// ProcessEnd.
    /// </summary>
    private bool isDestroyBreakingSight;

   /// <summary>
   /// 執行中处理状态
   /// </summary>
   internal enum State
   {
       Attack, // 攻撃
       WaitEnd // 終了待ち
   }

   /// <summary>
   /// 析构时的处理
   /// </summary>
   internal override void OnDestroy()
   {
       // 参照へのnullの代入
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
           "SNOWGIANT_BLOWFIST_HIT",
           (res) => { hitEffectPrefab = res; }));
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
       // Reset at each start so the sight is shown and hidden again on every use.
       isDestroyBreakingSight = false;
       // ブレイキングサイトの表示開始
       BreakingSightManager.Instance.ShowAddHocEffectSight(enemy);
       // カメラを揺らす情報
       SetCameraShakeData(cameraShakeDataArray);
       // アタックボイス
       SoundUtility.PlaySE(enemy.gameObject, "COMBAT_M_ADAMANTOISE_01_VO_ACTION_7");
   }

   /// <summary>
   /// 执行结束时的处理
   /// </summary>
   protected override void ProcessEnd()
   {
       // 攻撃者の取得
       EnemyCommonData enemy = User as EnemyCommonData;

       if (isDestroyBreakingSight == false)
       {
           // ブレイキングサイトの表示終了
           BreakingSightManager.Instance.HideBreakingSight(enemy);
           isDestroyBreakingSight = true;
       }
   }

   /// <summary>
   /// 执行中更新的处理
   /// </summary>
   protected override void ProcessUpdate()
   {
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
           // Turning stops at frame 18, well before the strike at frame 91, so the direction is
           // fixed during the wind-up.
           if (enemy.IsPassedCurrentAnimationFrame(18) == false)
           {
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
           // Forced before the switch; if the animation stops before frame 91, no hit effect or
           // damage occurs.
           ProcessState = (int)State.WaitEnd;
           IsTargetLook = false;
       }

       // ブレイキングサイトの表示開始を終了
       if (isDestroyBreakingSight == false && enemy.IsPassedCurrentAnimationFrame(36))
       {
           // ブレイキングサイトの表示終了
           BreakingSightManager.Instance.HideBreakingSight(enemy);
           isDestroyBreakingSight = true;
       }

       switch ((State)ProcessState)
       {
           case State.Attack:
               // 攻撃
               if (enemy.IsPassedCurrentAnimationFrame(91))
               {
                   // ヒットエフェクトを出す
                   GameObject hitEffect = Utility.Instantiate(mission.transform.parent.gameObject, hitEffectPrefab);
                   // The hit effect sits at the enemy's position, the same point used as the
                   // centre of the damage area.
                   hitEffect.transform.position = enemy.Position;

                   // ターゲットにアビリティ効果を適用する
                   var effectParam = new EffectParam(EffectType.PhysicalDamage, EffectTargetType.EnemyRange);
                   // With EnemyRange targeting and effectPos set to the enemy, the damage is
                   // resolved around the enemy rather than on the current target alone.
                   effectParam.effectPos = enemy.Position;
                   EffectOnTarget(effectParam);
                   // Setting WaitEnd right after this keeps the hit from being applied again on
                   // later updates.
                   SoundUtility.PlaySE("COMBAT_M_ADAMANTOISE_01_ACTION_7_HIT");

                   // 攻撃だけして終了
                   ProcessState = (int)State.WaitEnd;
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
