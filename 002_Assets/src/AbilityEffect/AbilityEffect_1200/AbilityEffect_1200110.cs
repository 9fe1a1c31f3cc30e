/*
 * Runs a tail spin. The user does not turn toward the target. At frame 28, enemies in range of the
 * user's position take physical damage. At frame 30, an effect is spawned at the user's position
 * and rotation under the mission controller's parent. The damage belongs to the Attack state, but
 * the effect is checked outside the switch, so it still appears after the state has moved to
 * WaitEnd. The process ends once the animation is no longer current.
 */
using System.Collections;

/// <summary>
/// しっぽ回転
/// </summary>
class AbilityEffect_1200110 : AbilityEffect_ProcessBase
{
	enum State
	{
		Attack,   // 攻撃
		WaitEnd,  // 終了待ち
	}

  private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability1;

  private UnityEngine.GameObject rootEffectPrefab = null;
  private bool isPlayEffect = false;

  internal override void OnDestroy()
  {
    rootEffectPrefab = null;

    base.OnDestroy();
  }

  protected override IEnumerator LoadResources()
  {
    yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("MARDUK_TAIL_ATTACK",
      res => { rootEffectPrefab = res; }));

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

    // 効果音.
    SoundUtility.PlaySE(userEnemy.gameObject, "COMBAT_M_MARDUK_ATTACK");

    isPlayEffect = false;

    // This class never sets it back to true, so the user keeps its facing throughout the spin.
    IsTargetLook = false;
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

    // アニメが終わっていたら終了待ちに移動する.
    if (isCurrentAnimation == false) {
      ProcessState = (int)State.WaitEnd;
      IsTargetLook = false;
    }

    if (isPlayEffect == false && isCurrentAnimation == true && userEnemy.IsPassedCurrentAnimationFrame(30)) {
      // If the prefab is missing, isPlayEffect stays false and the check repeats on later frames
      // without producing an effect.
      if (rootEffectPrefab != null) {
        Utility.Instantiate(missionController.transform.parent.gameObject, rootEffectPrefab, userEnemy.Position, userEnemy.Rotation);
        isPlayEffect = true;
      }
    }

    switch ((State)ProcessState) {
    case State.Attack:
      // Damage at frame 28 lands just before the effect at frame 30 appears.
      if (userEnemy.IsPassedCurrentAnimationFrame(28)) {
        // 物理攻撃.
        AbilityEffect.EffectParam effectParam = new AbilityEffect.EffectParam(AbilityEffect.EffectType.PhysicalDamage, AbilityEffect.EffectTargetType.EnemyRange);
        effectParam.effectPos = userEnemy.Position;

        EffectOnTarget(effectParam);

        // 効果音.
        SoundUtility.PlaySE(userEnemy.gameObject, "COMBAT_M_MARDUK_ATTACK_HIT");

        ProcessState = (int)State.WaitEnd;
      }
      break;
    case State.WaitEnd:
      if (isCurrentAnimation == false) {
        SetProcessEnd();
      }
      break;
    }
  }
}
