/*
 * Fires one homing missile at each living enemy in the scene. ProcessStart spawns the hand effect,
 * points the ThunderEffects under the launcher at Target, plays the cast sound and collects the
 * enemy list. The first update in Shot then creates one Missile per listed enemy, each delayed a
 * little more than the one before. Each missile's callback spawns the hit effect, plays the hit
 * sound and damages that missile's target. The process then passes through WaitHit to WaitEnd and
 * ends after endWaitTime.
 */
using System.Linq;
using System.Collections;
using UnityEngine;

internal class AbilityEffect_ProcessMagicMIS : AbilityEffect_ProcessBase
{
    internal enum State
    {
        Shot,
        WaitHit,
        WaitEnd,
    }

    // ミサイルエフェクト
    // ターゲットに向けて飛ぶ演出
    // 着弾エフェクト

    // ミサイル

    protected GameObject handEffectPrefab;      // 手元エフェクト
    protected GameObject missileEffectPrefab;   // ミサイルに使用されるエフェクト
    protected GameObject hitEffectPrefab;       // ヒット時のエフェクト
    protected string shotSE = string.Empty;     // 発射SE
    protected string hitSE = string.Empty;      // ヒットSE
    protected float endWaitTime = 0.25f;            // 終了時のウェイト

    protected GameObject handEffectObject;

    /// <summary>
    /// Enemies that were alive and outside the user's company when the cast started; index i
    /// matches missileObjectArray[i].
    /// </summary>
    private CombatCharacterData[] missileTargetArray;
    /// <summary>
    /// One missile per target slot; a slot stays null if its target was gone at firing time.
    /// </summary>
    private Missile[] missileObjectArray;
    /// <summary>
    /// Launch delay for the next missile, raised by 0.07 for each slot in Shot.
    /// </summary>
    private float shotIntervalTime;

    internal override void OnDestroy()
    {
        handEffectPrefab = null;
        missileEffectPrefab = null;
        hitEffectPrefab = null;

        base.OnDestroy();
    }

    protected override IEnumerator LoadResources()
    {
        // 必要に応じてリソース読み込み

        yield return true;
    }

    protected override void ReleaseResources()
    {
        if (handEffectObject != null)
        {
            UnityEngine.Object.Destroy(handEffectObject);
        }
    }

    protected override void ProcessStart()
    {
        MissionController mission = MissionController.Instance;

        ProcessState = (int)State.Shot;
        IsTargetLook = true;

        Transform launcher = User.attackMagicLauncher;

        handEffectObject = Utility.Instantiate(mission.transform.parent.gameObject, this.handEffectPrefab, launcher.position, User.Rotation);
        // The thunder effects under the launcher are aimed at the primary Target's transform, even
        // though the missiles go to every enemy.
        ThunderEffect[] thunderList = launcher.GetComponentsInChildren<ThunderEffect>();
        foreach (ThunderEffect thunder in thunderList)
        {
            thunder.target = Target.transform;
        }
        // The cast sound plays from the hand effect object rather than from the user.
        SoundUtility.PlaySE(handEffectObject, shotSE);

        //=============
        // 敵

        CombatCharacterData[] characterArray = UnityEngine.Object.FindObjectsOfType(typeof(CombatCharacterData)) as CombatCharacterData[];
        // Keeps only characters that are alive and not in the user's company; the list is fixed
        // here, so characters that appear later are not targeted.
        var characterList = characterArray.Where(theTarget => !theTarget.IsDead() && !User.IsCompany(theTarget));
        characterArray = characterList.ToArray();
        int length = characterArray.Length;
        this.missileTargetArray = characterArray;
        // An empty enemy list gives zero-length arrays, so Shot fires nothing and moves on.
        this.missileObjectArray = new Missile[length];
        this.shotIntervalTime = 0f;
        //=============
    }

    protected override void ProcessEnd()
    {
    }

    protected override void ProcessUpdate()
    {
        // Captured by the hit callbacks as the parent for hit effects.
        MissionController mission = MissionController.Instance;

        if (User.IsDead())
        {
            this.ProcessState = (int)State.WaitEnd;
        }

        switch ((State)ProcessState)
        {
            //弾生成
            case State.Shot:
                {
                    // Local copy so every callback keeps this prefab even if OnDestroy clears the
                    // field first.
                    GameObject localHitEffectPrefab = this.hitEffectPrefab;

                    // ミサイル発射
                    Transform launcher = User.attackMagicLauncher;
                    // missileTargetArray
                    for (int i = 0; i < this.missileTargetArray.Length; i++)
                    {
                        // Unity's null check also skips targets destroyed since ProcessStart.
                        if (this.missileTargetArray[i] != null)
                        {
                            GameObject missileObject = Utility.NewGameObject(mission.transform.parent.gameObject);
                            missileObject.name = "Missile" + i;
                            Missile missile = missileObject.AddComponent<Missile>();
                            // Each missile gets its own delay and target, and its callback damages
                            // only the target it carries.
                            missile.Setup(missileEffectPrefab, shotIntervalTime, ProjectileSpeed, launcher, missileTargetArray[i], (hitMissile) =>
                            {
                                // ヒット状態へ
                                GameObject hitObject = Utility.Instantiate(mission.transform.parent.gameObject,
                                                                            localHitEffectPrefab, hitMissile.GetHitPos(), Quaternion.identity);
                                if (this.hitSE != string.Empty) 
                                {
                                    SoundUtility.PlaySE(hitObject, this.hitSE);
                                }
                                AbilityEffect.EffectParam effectParam = new AbilityEffect.EffectParam(AbilityEffect.EffectType.ElementDamage, AbilityEffect.EffectTargetType.SetTarget);
                                effectParam.setTarget = hitMissile.GetTarget();
                                EffectOnTarget(effectParam);
                            });
                            
                            missileObjectArray[i] = missile;
                        }
                        // Increments for every slot, skipped ones included, so three targets get
                        // delays of 0, 0.07 and 0.14 seconds and a skipped slot leaves a gap.
                        shotIntervalTime += 0.07f;      // 発射感に間隔設定
                    }
                    // All missiles are created within this single update.
                    ProcessState = (int)State.WaitHit;
                }
                break;

            case State.WaitHit:
                {
                    IsTargetLook = false;
                    bool missileFinish = true;
                    // ミサイル爆発
                    if (missileFinish)
                    {
                        ProcessState = (int)State.WaitEnd;
                    }
                    // タイムアウト
                    else if (ProcessStateElapsedTime >= 10.0f)
                    {
                        ProcessState = (int)State.WaitEnd;
                    }
                }
                break;

            case State.WaitEnd:
                {
                    IsTargetLook = false;
                    // Waits 0.25 seconds by default before the process ends.
                    if (ProcessStateElapsedTime >= this.endWaitTime)
                    {
                        SetProcessEnd();
                    }
                    break;
                }
        }
    }
}
