/*
 * Runs a one-shot area slow. ProcessStart starts the animation, shows a temporary sight display
 * and plays a sound, and each ProcessUpdate then moves from PowerUp to WaitEnd. During PowerUp, an
 * effect is attached to attackMagicLauncher2 once the animation is past frame 1. Past frame 84, a
 * Slow debuff is attached to enemies in range of the user's position. The sight display is hidden
 * once ProcessElapsedTime reaches 1.0, or by ProcessEnd if the process ends sooner;
 * isDestroyBreakingSight makes sure it is hidden only once.
 */
using System.Collections;

/// <summary>
/// 威圧
/// </summary>
class AbilityEffect_1168120 : AbilityEffect_ProcessBase
{
  enum State
  {
    PowerUp,  // 威圧
    WaitEnd,  // 終了待ち
  }

	private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability2;

  private bool isDestroyBreakingSight = false;
  private bool isPlayEffect = false;
  private UnityEngine.GameObject rootEffectPrefab = null;

  // 開始処理.
  protected override void ProcessStart()
  {
    EnemyCommonData userEnemy = User as EnemyCommonData;

    userEnemy.RequestPlayAnimation(AnimationId);

    ProcessState = (int)State.PowerUp;

    // 看破を一時表示.
    isDestroyBreakingSight = false;
    BreakingSightManager.Instance.ShowAddHocEffectSight(userEnemy);

    IsTargetLook = false;

    isPlayEffect = false;

    // 効果音.
    SoundUtility.PlaySE(userEnemy.gameObject, "COMBAT_M_IRON_GIANT_ACTION_5");
  }

  protected override IEnumerator LoadResources()
  {
    yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("IRONGIANT_ABILITY",
      res => { rootEffectPrefab = res; }));

    yield return true;
  }

  protected override void ReleaseResources()
  {
  }

  // 終了処理.
  protected override void ProcessEnd()
  {
    if (isDestroyBreakingSight == false) {
      EnemyCommonData userEnemy = User as EnemyCommonData;
      BreakingSightManager.Instance.HideBreakingSight(userEnemy);
    }
  }

  // 更新処理.
  protected override void ProcessUpdate()
  {
    EnemyCommonData userEnemy = User as EnemyCommonData;

    bool isCurrentAnimation = (userEnemy.IsCurrentAnimation(AnimationId) == true);

    // アニメが終わっていたら終了待ちに移動する.
    if (isCurrentAnimation == false) {
      ProcessState = (int)State.WaitEnd;
      IsTargetLook = false;
    }

    // 看破を消す.
    if (isDestroyBreakingSight == false && ProcessElapsedTime >= 1.0f) { // ※(1.0fは動画参照)
      BreakingSightManager.Instance.HideBreakingSight(userEnemy);
      isDestroyBreakingSight = true;
    }

    switch ((State)ProcessState) {
    case State.PowerUp:
      // isPlayEffect limits the effect to one instance per run, even though frame 1 stays passed
      // on every later update.
      if (isPlayEffect == false && isCurrentAnimation == true && userEnemy.IsPassedCurrentAnimationFrame(1)) {
        Utility.Instantiate(userEnemy.attackMagicLauncher2.gameObject, rootEffectPrefab, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
        isPlayEffect = true;
      }
      if (userEnemy.IsPassedCurrentAnimationFrame(84)) {
        // 効果音.
        SoundUtility.PlaySE(userEnemy.gameObject, "COMBAT_SLOWGA");

        // 威圧本体.
        AbilityEffect.EffectParam slowParam = new AbilityEffect.EffectParam(
            AbilityEffect.EffectType.None,
            AbilityEffect.SubEffectType.BuffAttach,
            AbilityEffect.EffectTargetType.EnemyRange,
            BattleDebuffType.Slow);
        // The debuff range is centred on where the user stands at frame 84.
        slowParam.effectPos = userEnemy.Position;

        EffectOnTarget(slowParam);

        ProcessState = (int)State.WaitEnd; // 威圧を終了待ちへ.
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
