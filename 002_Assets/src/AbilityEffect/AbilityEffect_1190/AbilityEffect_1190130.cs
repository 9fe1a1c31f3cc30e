/*
 * Runs a line of lightning strikes toward the target. At frame 10, a warning effect is attached to
 * attackMagicLauncher, the direction to the target is fixed, and the state moves from Ready to
 * Attack. From frame 20, one Thunderbolt is created every ThunderboltIntervalTime, each further
 * along that direction, until ability.VARIABLE_1 have been created. Each Thunderbolt keeps its own
 * timer and, after 0.5, deals element damage to enemies in range of its point. The sight display
 * is shown at frame 38 and hidden at frame 56, or by ProcessEnd if it is still showing. The
 * process ends when every Thunderbolt has finished and the animation has stopped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 雷撃
/// </summary>
class AbilityEffect_1190130 : AbilityEffect_ProcessBase
{
	enum State
	{
    Ready,    // 準備.
		Attack,   // 攻撃
		WaitEnd,  // 終了待ち
	}

  private static readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability3;

  // 雷撃予兆開始フレーム.
  private static readonly int ThunderboltReadyStartFrame = 10;
  // 雷撃出現開始フレーム.
  private static readonly int ThunderboltStartFrame = 20;
  // 雷撃同士の時間差.
  private static readonly float ThunderboltIntervalTime = 0.233f;

  private UnityEngine.GameObject thunderboltReadyEffectPrefab = null;
  private UnityEngine.GameObject thunderboltEffectPrefab = null;

  private bool isShowBreakingSight = false;
  private bool isHideBreakingSight = false;

  /// <summary>
  /// Counts the bolts created so far; it also sets how far along the line the next one lands.
  /// </summary>
  private int thunderboltShotNum = 0;
  /// <summary>
  /// Time since the last bolt was created, compared against ThunderboltIntervalTime.
  /// </summary>
  private float thunderboltShotElapsedTime = 0.0f;
  /// <summary>
  /// Holds every bolt created in this run; all of them are updated each frame and must finish
  /// before the process ends.
  /// </summary>
  List<Thunderbolt> thunderboltList = new List<Thunderbolt>();
  /// <summary>
  /// The direction is fixed once, at frame 10, so later target movement does not bend the line.
  /// </summary>
  Vector3 thunderboltShotDir = Vector3.zero;

  internal override void OnDestroy()
  {
    thunderboltReadyEffectPrefab = null;
    thunderboltEffectPrefab = null;

    base.OnDestroy();
  }

  protected override IEnumerator LoadResources()
  {
    yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DRAGON4LEG_THUNDER_READY",
      res => { thunderboltReadyEffectPrefab = res; }));

    yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DRAGON4LEG_THUNDER",
      res => { thunderboltEffectPrefab = res; }));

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

    ProcessState = (int)State.Ready;

    // 最初だけターゲットを向く.
    IsTargetLook = true;
  }

  // 終了処理.
  protected override void ProcessEnd()
  {
    // Hides the sight display only when ProcessUpdate has shown it but not yet hidden it, for
    // example when the process ends between frames 38 and 56.
    if (isShowBreakingSight == true && isHideBreakingSight == false) {
      EnemyCommonData userEnemy = User as EnemyCommonData;

      BreakingSightManager.Instance.HideBreakingSight(userEnemy);
    }
  }

  // 更新処理.
  protected override void ProcessUpdate()
  {
    EnemyCommonData userEnemy = User as EnemyCommonData;

    bool isCurrentAnimation = (userEnemy.IsCurrentAnimation(AnimationId) == true);

    // Once the animation stops, the state is forced to WaitEnd. Bolts not yet created are skipped,
    // while bolts already created still finish.
    if (isCurrentAnimation == false) {
      ProcessState = (int)State.WaitEnd;
      IsTargetLook = false;
    }

    // 20フレーム以降はターゲット方向を向かない.
    if (isCurrentAnimation == true && userEnemy.IsPassedCurrentAnimationFrame(ThunderboltStartFrame) == true) {
      IsTargetLook = false;
    }

    // 演出.
    if (isCurrentAnimation == true) {
      // 予兆が消え始めたら看破演出開始.
      if (isShowBreakingSight == false && userEnemy.IsPassedCurrentAnimationFrame(38)) {
        BreakingSightManager.Instance.ShowAddHocEffectSight(userEnemy);
        isShowBreakingSight = true;
      }
      // 予兆が思ったより長いので看破演出終了.
      if (isHideBreakingSight == false && userEnemy.IsPassedCurrentAnimationFrame(56)) { // ※(56は動画参照)
        BreakingSightManager.Instance.HideBreakingSight(userEnemy);
        isHideBreakingSight = true;
      }
    }

    // Bolts tick before the switch and in every state, so bolts created during Attack keep
    // counting down after the state moves to WaitEnd.
    foreach (var thunderbolt in thunderboltList) {
      thunderbolt.Update(Time.deltaTime);
    }

    switch ((State)ProcessState) {
    case State.Ready:
      if (userEnemy.IsPassedCurrentAnimationFrame(ThunderboltReadyStartFrame) == true) {
        // 予兆エフェクト.
        if (thunderboltReadyEffectPrefab != null) {
          Transform attackMagicLauncher = userEnemy.attackMagicLauncher;
          Utility.Instantiate(attackMagicLauncher.gameObject, thunderboltReadyEffectPrefab);
        }

        // 雷撃初期化.
        thunderboltShotNum = 0;
        // Starting the timer at the full interval makes the first bolt fire on the first Attack
        // update past frame 20, instead of one interval later.
        thunderboltShotElapsedTime = ThunderboltIntervalTime;
        thunderboltShotDir = Target.Position - userEnemy.Position;
        // Normalizing makes bolt spacing independent of the distance to the target.
        thunderboltShotDir.Normalize();

        ProcessState = (int)State.Attack;
      }
      break;

    case State.Attack:
      if (userEnemy.IsPassedCurrentAnimationFrame(ThunderboltStartFrame) == true) {
        thunderboltShotElapsedTime += Time.deltaTime;

        if (thunderboltShotElapsedTime >= ThunderboltIntervalTime) {
          // 雷撃.
          float deltaPointDistance = ability.VARIABLE_2;
          // Bolt n lands at model radius + VARIABLE_2 × (n + 1) from the user. With radius 3 and
          // VARIABLE_2 of 2, bolts land at 5, 7, 9 and so on.
          Vector3 thunderboltShotPos = userEnemy.Position + (thunderboltShotDir * (userEnemy.GetModelRadius() + deltaPointDistance + (deltaPointDistance * thunderboltShotNum)));
          thunderboltList.Add(new Thunderbolt(thunderboltShotPos, thunderboltEffectPrefab,
            thunderbolt => {
              SoundUtility.PlaySE(thunderbolt.GetEffectObject(), "COMBAT_M_BAKURAI_THUNDER_HIT");

              AbilityEffect.EffectParam elementParam = new AbilityEffect.EffectParam(AbilityEffect.EffectType.ElementDamage, AbilityEffect.EffectTargetType.EnemyRange);
              elementParam.effectPos = thunderbolt.GetShotPos();

              EffectOnTarget(elementParam);
            }));

          thunderboltShotNum++;
          // Resetting to zero rather than subtracting the interval drops any overshoot, so bolts
          // are spaced at least one interval apart in time.
          thunderboltShotElapsedTime = 0.0f;

          // The count is checked after a bolt is created, so at least one bolt fires even when
          // VARIABLE_1 is zero or less.
          if (thunderboltShotNum >= ability.VARIABLE_1) {
            ProcessState = (int)State.WaitEnd;
          }
        }
      }
      break;
    case State.WaitEnd:
      // 雷撃終わってアニメが終わっていたら終了.
      bool isThunderboltEnd = true;
      // A single unfinished bolt keeps the process waiting in WaitEnd.
      foreach (var thunderbolt in thunderboltList) {
        if (thunderbolt.IsEnd() == false) {
          isThunderboltEnd = false;
        }
      }

      if (isThunderboltEnd == true && isCurrentAnimation == false) {
        SetProcessEnd();
      }
      break;
    }
  }

  /// <summary>
  /// Represents one delayed strike. The constructor spawns its effect under the mission
  /// controller's parent and plays a sound. Update adds time until the total reaches 0.5, then
  /// calls endCallback once and marks the strike ended.
  /// </summary>
  private class Thunderbolt
  {
    private float timer = 0.0f;
    private bool isEnd = false;
    private Action<Thunderbolt> endCallback;
    private GameObject effectObject;

    private Vector3 shotPos = Vector3.zero;

    internal Thunderbolt(Vector3 shotPos, GameObject shotEffectPrefab, Action<Thunderbolt> endCallback)
    {
      this.shotPos = shotPos;

      this.endCallback = endCallback;

      // With no prefab, no effect object is created, but the timer and callback still run, so
      // damage is still dealt.
      if (shotEffectPrefab != null) {
        MissionController missionController = MissionController.Instance;
        Vector3 position = shotPos;
        effectObject = Utility.Instantiate(missionController.transform.parent.gameObject, shotEffectPrefab,
          position, Quaternion.identity);

        SoundUtility.PlaySE(effectObject, "COMBAT_M_BAKURAI_THUNDER");
      }

      timer = 0.0f;
      isEnd = false;
    }

    internal void Update(float deltaTime)
    {
      if (isEnd == false) {
        timer += deltaTime;

        // Time is summed from the deltaTime the owner passes in, which here is Time.deltaTime on
        // every frame.
        if (timer >= 0.5f) {
          if (endCallback != null) {
            endCallback(this);
          }

          isEnd = true;
        }
      }
    }

    internal Vector3 GetShotPos()
    {
      return shotPos;
    }

    internal bool IsEnd()
    {
      return isEnd;
    }

    internal GameObject GetEffectObject()
    {
      return effectObject;
    }
  }
}
