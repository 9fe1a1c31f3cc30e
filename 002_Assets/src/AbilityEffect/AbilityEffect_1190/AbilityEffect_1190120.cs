/*
 * Runs a charge built from three animations: Start, Loop and End, of which only Start is requested
 * here. The user faces the target only while Start plays. During Loop, a charge sound plays once,
 * and the target takes physical damage the first time GetTargetDistanceExRadius is 0.5 or less.
 * Once neither Start nor Loop is playing, the state moves to WaitEnd, so End deals no damage. The
 * process ends when none of the three animations is current.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// チャージ
/// </summary>
class AbilityEffect_1190120 : AbilityEffect_ProcessBase
{
	enum State
	{
		Attack,   // 攻撃
		WaitEnd,  // 終了待ち
	}

  private readonly EnemyCommonData.Animation AnimationStartId = EnemyCommonData.Animation.Ability2_Start;
  private readonly EnemyCommonData.Animation AnimationLoopId = EnemyCommonData.Animation.Ability2_Loop;
  private readonly EnemyCommonData.Animation AnimationEndId = EnemyCommonData.Animation.Ability2_End;

  /// <summary>
  /// Limits the charge to one hit per run; it is reset in ProcessStart.
  /// </summary>
  private bool isMeleeDamage = false;
  private float attackElapsedTime = 0.0f;

  /// <summary>
  /// Keeps the charge sound to a single play, on the first update where Loop is current.
  /// </summary>
  private bool isPlaySE = false;

  internal override void OnDestroy()
  {
    base.OnDestroy();
  }

  protected override IEnumerator LoadResources()
  {
    yield return true;
  }

  protected override void ReleaseResources()
  {
  }

  // 開始処理.
  protected override void ProcessStart()
  {
    EnemyCommonData userEnemy = User as EnemyCommonData;

    userEnemy.RequestPlayAnimation(AnimationStartId);

    ProcessState = (int)State.Attack;

    isMeleeDamage = false;

    attackElapsedTime = 0.0f;

    isPlaySE = false;
  }

  // 終了処理.
  protected override void ProcessEnd()
  {
  }

  // 更新処理.
  protected override void ProcessUpdate()
  {
    EnemyCommonData userEnemy = User as EnemyCommonData;

    bool isCurrentAnimationStart = (userEnemy.IsCurrentAnimation(AnimationStartId) == true);
    bool isCurrentAnimationLoop = (userEnemy.IsCurrentAnimation(AnimationLoopId) == true);
    bool isCurrentAnimationEnd = (userEnemy.IsCurrentAnimation(AnimationEndId) == true);

    if (isCurrentAnimationStart == true) {
      IsTargetLook = true;
    } else {
      IsTargetLook = false;
    }

    // アニメが終わっていたら終了待ちに移動する.
    if (isCurrentAnimationStart == false
      && isCurrentAnimationLoop == false
      && isCurrentAnimationEnd == false) {
      ProcessState = (int)State.WaitEnd;
      IsTargetLook = false;
    }

    switch ((State)ProcessState) {
    case State.Attack:
      if (isCurrentAnimationLoop == true) {
        if (isPlaySE == false) {
          SoundUtility.PlaySE(userEnemy.gameObject, "COMBAT_M_BAKURAI_TOSSHIN");
          isPlaySE = true;
        }

        attackElapsedTime += userEnemy.attribute.GetSlowSpeed() * userEnemy.attribute.GetHasteSpeed() * Time.deltaTime;

        if (isMeleeDamage == false) {
          // ターゲットとの当たり判定距離.
          float targetDistance = userEnemy.GetTargetDistanceExRadius();

          // The hit test only runs while Loop is current, and after one hit isMeleeDamage stops
          // further tests.
          if (targetDistance <= 0.5f) {
            EffectOnTarget(new AbilityEffect.EffectParam(AbilityEffect.EffectType.PhysicalDamage, AbilityEffect.EffectTargetType.Target));

            // 効果音.
            SoundUtility.PlaySE(userEnemy.gameObject, "COMBAT_M_BAKURAI_TOSSHIN_HIT");

            isMeleeDamage = true;
          }
        }
      }

      // Leaving Attack here, rather than only in the check above, lets End play out in WaitEnd
      // without further hits.
      if (isCurrentAnimationStart == false && isCurrentAnimationLoop == false) {
        ProcessState = (int)State.WaitEnd;
      }
      break;

    case State.WaitEnd:
      // ここに終了処理.
      if (isCurrentAnimationStart == false
        && isCurrentAnimationLoop == false
        && isCurrentAnimationEnd == false) {
        SetProcessEnd();
      }
      break;
    }
  }
}
