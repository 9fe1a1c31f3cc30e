/*
 * Runs a ground-slam area attack. ProcessStart starts the animation, registers two camera shakes
 * and plays sounds. ProcessUpdate keeps the user facing the target until frame 25, then at frame
 * 66 deals physical damage to enemies in range. A ground effect is also spawned at frame 66,
 * outside the state switch. It is placed on the floor below the user and parented under the
 * mission controller's parent rather than under the user.
 */
using System.Collections;

/// <summary>
/// アイアンジャイアント地面衝撃波
/// </summary>
class AbilityEffect_1168130 : AbilityEffect_ProcessBase
{
  enum State
  {
    Attack,   // 攻撃
    WaitEnd,  // 終了待ち
  }

  private static readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability3;

  /// <summary>
  /// Both shake entries are keyed to this animation's id, at frames 33 and 66; the second one lines
  /// up with the impact frame in ProcessUpdate.
  /// </summary>
  private readonly CameraShakeData[] cameraShakeDataArray = new CameraShakeData[] {
    new CameraShakeData((int)AnimationId, 33, new UnityEngine.Vector3(0.05f, 0.05f, 0.05f), 0.1f),
    new CameraShakeData((int)AnimationId, 66, new UnityEngine.Vector3(0.1f, 0.1f, 0.05f), 0.3f),
  };

  private bool isPlayEffect = false;
  private UnityEngine.GameObject groundEffectPrefab = null;

  // 開始処理.
  protected override void ProcessStart()
  {
    EnemyCommonData userEnemy = User as EnemyCommonData;

    userEnemy.RequestPlayAnimation(AnimationId);

    ProcessState = (int)State.Attack;

    SetCameraShakeData(cameraShakeDataArray);

    isPlayEffect = false;

    // 効果音.
    SoundUtility.PlaySE(userEnemy.gameObject, "COMBAT_M_IRON_GIANT_ACTION_2");

    // ランダムでしゃべる.
    SoundUtility.PlayRandomNpcVoice("IRON_GIANT_ATTACK");
  }

  protected override IEnumerator LoadResources()
  {
    yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("IRONGIANT_IMPACT",
      res => { groundEffectPrefab = res; }));

    yield return true;
  }

  protected override void ReleaseResources()
  {
  }

  // 終了処理.
  protected override void ProcessEnd()
  {
  }

  // 更新処理.
  protected override void ProcessUpdate()
  {
    MissionController missionController = MissionController.Instance;
    EnemyCommonData userEnemy = User as EnemyCommonData;

    bool isCurrentAnimation = (userEnemy.IsCurrentAnimation(AnimationId) == true);

    if (isCurrentAnimation == true) {
      // 25フレームまではターゲットを向く.
      if (userEnemy.IsPassedCurrentAnimationFrame(25) == false) {
        IsTargetLook = true;
      } else {
        IsTargetLook = false;
      }
    }

    // アニメが終わっていたら終了待ちに移動する.
    if (isCurrentAnimation == false) {
      ProcessState = (int)State.WaitEnd;
      IsTargetLook = false;
    }

    if (isPlayEffect == false && isCurrentAnimation == true && userEnemy.IsPassedCurrentAnimationFrame(66)) {
      // エフェクト発生位置.
      UnityEngine.Vector3 position = userEnemy.Position;
      // Zeroing y puts the effect on the ground plane; for example, a user at (4, 2.5, 7) gives
      // (4, 0, 7).
      position.y = 0.0f;

      // If the prefab is missing, isPlayEffect stays false, so this check repeats on each later
      // frame without spawning anything.
      if (groundEffectPrefab != null) {
        Utility.Instantiate(missionController.transform.parent.gameObject, groundEffectPrefab, position, userEnemy.Rotation);
        isPlayEffect = true;
      }
    }

    switch ((State)ProcessState) {
    case State.Attack:
      if (userEnemy.IsPassedCurrentAnimationFrame(66)) {
        // 衝撃.
        AbilityEffect.EffectParam effectParam = new AbilityEffect.EffectParam(AbilityEffect.EffectType.PhysicalDamage, AbilityEffect.EffectTargetType.EnemyRange);
        // The damage range is centred on the weapon transform, not on the user position used for
        // the visual effect.
        effectParam.effectPos = userEnemy.transformWeapon.position;

        EffectOnTarget(effectParam);
        // 効果音.
        SoundUtility.PlaySE(userEnemy.gameObject, "COMBAT_M_IRON_GIANT_ACTION_2_HIT");
        // 終了待ちへ.
        ProcessState = (int)State.WaitEnd;
      }
      break;
    case State.WaitEnd:
      // ここに終了処理.
      if (isCurrentAnimation == false) {
        SetProcessEnd();
      }
      break;
    }
  }
}
