/*
 * Runs an area attack centred on the user. The user keeps facing the target until frame 55. An
 * effect is attached to attackMagicLauncher once the animation is past frame 34. At frame 55,
 * enemies in range of the user's position take physical damage and a hit sound plays. Both the
 * effect and the damage happen only inside the Attack state, so if the animation stops early,
 * neither fires. The process then waits until the animation is no longer current.
 */
using System.Collections;

/// <summary>
/// 縮地
/// </summary>
class AbilityEffect_1180110 : AbilityEffect_ProcessBase
{
  enum State
  {
    Attack,   // 攻撃
    WaitEnd,  // 終了待ち
  }

	private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability1;

  private UnityEngine.GameObject rootEffectPrefab = null;
  private bool isPlayEffect = false;

  // 開始処理.
  protected override void ProcessStart()
  {
    EnemyCommonData userEnemy = User as EnemyCommonData;

    userEnemy.RequestPlayAnimation(AnimationId);

    ProcessState = (int)State.Attack;

    isPlayEffect = false;

    // 効果音.
    SoundUtility.PlaySE(userEnemy.gameObject, "COMBAT_M_RURUSUS_ATTACK");
  }

  protected override IEnumerator LoadResources()
  {
    yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("RURUSUS_ZANZOU",
      res => { rootEffectPrefab = res; }));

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
    EnemyCommonData userEnemy = User as EnemyCommonData;

    bool isCurrentAnimation = (userEnemy.IsCurrentAnimation(AnimationId) == true);

    if (isCurrentAnimation == true) {
      // 55フレームまではターゲットを向く.
      if (userEnemy.IsPassedCurrentAnimationFrame(55) == false) {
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
      // isPlayEffect keeps the effect to a single instance per run.
      if (isPlayEffect == false && isCurrentAnimation == true && userEnemy.IsPassedCurrentAnimationFrame(34)) {
        Utility.Instantiate(userEnemy.attackMagicLauncher.gameObject, rootEffectPrefab, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);

        isPlayEffect = true;
      }
      // Frame 55 is also where target facing stops, so the damage is centred on the position the
      // user holds after turning toward the target.
      if (userEnemy.IsPassedCurrentAnimationFrame(55)) {
        // 物理攻撃.
        AbilityEffect.EffectParam effectParam = new AbilityEffect.EffectParam(AbilityEffect.EffectType.PhysicalDamage, AbilityEffect.EffectTargetType.EnemyRange);
        effectParam.effectPos = userEnemy.Position;

        EffectOnTarget(effectParam);

        // 効果音.
        SoundUtility.PlaySE(userEnemy.gameObject, "COMBAT_M_RURUSUS_ATTACK_HIT");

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
