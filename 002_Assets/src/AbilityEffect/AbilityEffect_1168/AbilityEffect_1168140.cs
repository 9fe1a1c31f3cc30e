/*
 * Runs a single-target melee strike. The user faces the target until frame 25. Between frames 40
 * and 50, the target takes physical damage if it is within 2.5 units of the weapon transform,
 * measured horizontally. A hit moves the state to WaitEnd, so at most one hit lands. A miss leaves
 * the state in Attack until the animation ends, and no damage is dealt. The process ends once the
 * animation is no longer current.
 */
using System.Collections;

/// <summary>
/// アイアンジャイアント近接攻撃
/// </summary>
class AbilityEffect_1168140 : AbilityEffect_ProcessBase
{
  enum State
  {
    Attack,   // 攻撃
    WaitEnd,  // 終了待ち
  }

	private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.NormalAttack;

  // 開始処理.
  protected override void ProcessStart()
  {
    EnemyCommonData userEnemy = User as EnemyCommonData;

    userEnemy.RequestPlayAnimation(AnimationId);

    ProcessState = (int)State.Attack;

    // 効果音.
    SoundUtility.PlaySE(userEnemy.gameObject, "COMBAT_M_IRON_GIANT_ACTION_1");

    // ランダムでしゃべる.
    SoundUtility.PlayRandomNpcVoice("IRON_GIANT_ATTACK");
  }

  protected override IEnumerator LoadResources()
  {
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

    switch ((State)ProcessState) {
    case State.Attack:
      // The hit window runs only from frame 40 until frame 50 is passed; nothing is checked
      // outside it.
      if (userEnemy.IsPassedCurrentAnimationFrame(40) == true
        && userEnemy.IsPassedCurrentAnimationFrame(50) == false) {
        UnityEngine.Vector3 distanceFromHandToTarget = Target.Position - userEnemy.transformWeapon.position;
        // Height is dropped so only horizontal distance counts. For example, weapon at (0, 2, 0)
        // and target at (2, 0, 1.5) give (2, 0, 1.5), with magnitude 2.5, which still hits.
        distanceFromHandToTarget.y = 0.0f;
        float distanceSize = distanceFromHandToTarget.magnitude;

        if (distanceSize <= 2.5f) {
          EffectOnTarget(new AbilityEffect.EffectParam(AbilityEffect.EffectType.PhysicalDamage, AbilityEffect.EffectTargetType.Target));

          // 効果音.
          SoundUtility.PlaySE(userEnemy.gameObject, "COMBAT_M_IRON_GIANT_ACTION_1_HIT");

          ProcessState = (int)State.WaitEnd;
        }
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
