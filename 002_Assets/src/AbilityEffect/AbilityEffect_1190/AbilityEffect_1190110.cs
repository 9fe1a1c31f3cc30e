/*
 * Runs a stomp. ProcessStart starts the animation and registers a camera shake at frame 21, and
 * ProcessUpdate keeps the user facing the target until frame 17. At frame 21, the point midway
 * between the two leg transforms, dropped to the ground, becomes both the spawn point of the
 * ground effect and the centre of physical damage to enemies in range. The process ends only when
 * the animation is no longer current and ProcessStateElapsedTime has reached 0.7.
 */
using System.Collections;

/// <summary>
/// 地面衝撃波
/// </summary>
class AbilityEffect_1190110 : AbilityEffect_ProcessBase
{
	enum State
	{
		Attack,   // 攻撃
		WaitEnd,  // 終了待ち
	}

  private static readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability1;

  private readonly CameraShakeData[] cameraShakeDataArray = new CameraShakeData[] {
    new CameraShakeData((int)AnimationId, 21, new UnityEngine.Vector3(0.05f, 0.05f, 0.05f), 0.1f),
  };

  private UnityEngine.GameObject groundEffectPrefab = null;

  /// <summary>
  /// Drops the prefab reference before the base teardown runs.
  /// </summary>
  internal override void OnDestroy()
  {
    groundEffectPrefab = null;

    base.OnDestroy();
  }

  protected override IEnumerator LoadResources()
  {
    yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DRAGON4LEG_GROUND_IMPACT",
      res => { groundEffectPrefab = res; }));

    yield return true;
  }

  protected override void ReleaseResources()
  {
  }

  // 開始処理.
  protected override void ProcessStart()
  {
    EnemyCommonData userEnemy = User as EnemyCommonData;

    userEnemy.RequestPlayAnimation(AnimationId);

    ProcessState = (int)State.Attack;

    SetCameraShakeData(cameraShakeDataArray);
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
    // The user must be an m_dragon_4leg1, because its leg transforms locate the impact point.
    m_dragon_4leg1 dragon = userEnemy as m_dragon_4leg1;

    bool isCurrentAnimation = (userEnemy.IsCurrentAnimation(AnimationId) == true);

    if (isCurrentAnimation == true) {
      // 17フレームまではターゲットを向く.
      if (userEnemy.IsPassedCurrentAnimationFrame(17) == false) {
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

    switch ((State)ProcessState) {
    case State.Attack:
      if (userEnemy.IsPassedCurrentAnimationFrame(21) == true) {
        // For example, a right leg at (2, 1, 4) and a left leg at (0, 1, 2) average to (1, 1, 3),
        // and clearing y gives (1, 0, 3).
        UnityEngine.Vector3 position = (dragon.transformRightLeg.position + dragon.transformLeftLeg.position) / 2.0f;
        position.y = 0.0f;

        // エフェクト発生.
        if (groundEffectPrefab != null) {
          Utility.Instantiate(missionController.transform.parent.gameObject, groundEffectPrefab, position, userEnemy.Rotation);
        }

        // SE発生.
        SoundUtility.PlaySE(userEnemy.gameObject, "COMBAT_M_BAKURAI_FUMITSUKE");
        SoundUtility.PlaySE(userEnemy.gameObject, "COMBAT_M_BAKURAI_FUMITSUKE_HIT");

        // 物理攻撃.
        AbilityEffect.EffectParam effectParam = new AbilityEffect.EffectParam(AbilityEffect.EffectType.PhysicalDamage, AbilityEffect.EffectTargetType.EnemyRange);
        effectParam.effectPos = position;

        EffectOnTarget(effectParam);

        ProcessState = (int)State.WaitEnd;
      }
      break;
    case State.WaitEnd:
      // アニメが終了して0.7秒経ったら終了.
      if (isCurrentAnimation == false && ProcessStateElapsedTime >= 0.7f ) {
        SetProcessEnd();
      }
      break;
    }
  }
}
