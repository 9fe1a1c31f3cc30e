/*
 * Casts a holy/dark ray that can strike several times, built on the holy/dark bolt's states and
 * fields. After shotWaitTime the Shot state creates a HolyDarkRay object with the projectile and
 * hit prefabs, the wait and effect times, the speed and the radius. The ray's callback deals
 * elemental damage to enemies in range of its grounded hit point. In the FlyTowardTarget and
 * WaitBomb branches, ability.VARIABLE_1 hits are spread evenly over bombEffectTime after landing,
 * and only the first hit shows result text. currentHitCount, hitIntervalTime and hitElapsedTime
 * carry that count and timing from one update to the next.
 */
using UnityEngine;

internal class AbilityEffect_ProcessMagicHolyDarkRay : AbilityEffect_ProcessMagicHolyDark
{
    /// <summary>
    /// Number of hits already dealt; from the second hit on, result text is hidden.
    /// </summary>
    protected int currentHitCount;
    /// <summary>
    /// Seconds between hits: bombEffectTime divided by VARIABLE_1.
    /// </summary>
    protected float hitIntervalTime;
    /// <summary>
    /// Time accumulated since the last hit.
    /// </summary>
    protected float hitElapsedTime;
    
    protected float bombEffectTime;

    public AbilityEffect_ProcessMagicHolyDarkRay() : base()
    {
        // The whole multi-hit window is 1 second, so with VARIABLE_1 = 4 the hits land 0.25
        // seconds apart.
        this.bombEffectTime = 1.0f;
    }

    protected override void ProcessUpdate()
    {
        if (User.IsDead())
        {
            this.ProcessState = (int)State.WaitEnd;
        }

        switch ((State)ProcessState)
        {
            case State.Shot:
                // Waits shotWaitTime (0.1 by default) before creating the ray.
                if (ProcessStateElapsedTime >= this.shotWaitTime)
                {
                    // レイ発射

                    Transform launcher = User.attackMagicLauncher;

                    GameObject effectSetObject = Utility.NewGameObject(MissionController.Instance.transform.parent.gameObject);
                    effectSetObject.name = "Ray";
                    HolyDarkRay holyDarkRay = effectSetObject.AddComponent<HolyDarkRay>();
                    holyDarkRay.Setup(this.projectileEffectPrefab, this.hitEffectPrefab, 0.0f, this.bombWaitTime, this.bombEffectTime, this.ProjectileSpeed,
                                      AbilityEffect_ProcessMagicHolyDark.ProjectileRadius, this.hitSE, launcher, Target, this.targetPosOffsetY, this.ability,
                                      delegate (HolyDarkRay hitHolyDarkRay)
                    {
                        AbilityEffect.EffectParam effectParam = new AbilityEffect.EffectParam(AbilityEffect.EffectType.ElementDamage, AbilityEffect.EffectTargetType.EnemyRange);
                        effectParam.effectPos = hitHolyDarkRay.GetHitPos();
                        // The centre is flattened to the ground, so range checks use the floor
                        // position.
                        effectParam.effectPos.y = 0.0f;
                        // 複数回ヒット時はヒット表示を1つだけにする
                        if (this.currentHitCount > 0)
                        {
                            effectParam.attackResultTextHide = true;
                        }
                        this.EffectOnTarget(effectParam);
                    });

                    // Moves on right after setup without waiting for the ray's callback.
                    this.ProcessState = (int)State.WaitEnd;
                }
                break;

            case State.FlyTowardTarget:
                {
                    Vector3 targetPos = Target.Position;

                    // 位置調整
                    targetPos.y += this.targetPosOffsetY;

                    // 移動
                    float targetDistance = AbilityEffect.FlyMoveTowardTarget(
                        this.projectileEffectObject,
                        targetPos,
                        this.ProjectileSpeed,
                        true);

                    // ヒット判定
                    if (targetDistance < AbilityEffect_ProcessMagicHolyDark.ProjectileRadius + Target.GetModelRadius())
                    {
                        //ヒットさせる
                        if (this.projectileEffectObject != null)
                        {
                            this.hitPos = this.projectileEffectObject.transform.position;
                            // The landing point is always grounded and becomes the centre of every
                            // later hit.
                            this.hitPos.y = 0;
                            AbilityEffect.FlyHit(this.hitPos, this.hitEffectPrefab, this.hitSE);

                            UnityEngine.Object.Destroy(this.projectileEffectObject);
                        }

                        // Guarded so a VARIABLE_1 of zero or less never divides; in that case
                        // WaitBomb ends without dealing any hit.
                        if (ability.VARIABLE_1 > 0)
                        {
                            hitIntervalTime = bombEffectTime / (float)ability.VARIABLE_1;
                        }
                        // Starting the timer at a full interval makes the first hit land on the
                        // first WaitBomb update past bombWaitTime, instead of one interval later.
                        hitElapsedTime = hitIntervalTime;

                        ProcessState = (int)State.WaitBomb;
                    }
                }
                break;

            case State.WaitBomb:
                {
                    if (ProcessStateElapsedTime >= bombWaitTime)
                    {
                        if (ability.VARIABLE_1 > 0)
                        {
                            // The timer advances by frame time, and the reset to zero after each
                            // hit discards any time past the interval.
                            hitElapsedTime += Time.deltaTime;

                            if (hitElapsedTime >= hitIntervalTime)
                            {
                                // ヒット時場所設定
                                AbilityEffect.EffectParam effectParam = new AbilityEffect.EffectParam(AbilityEffect.EffectType.ElementDamage, AbilityEffect.EffectTargetType.EnemyRange);
                                effectParam.effectPos = hitPos;
                                // 複数回ヒット時はヒット表示を1つだけにする
                                if (currentHitCount > 0)
                                {
                                    effectParam.attackResultTextHide = true;
                                }
                                //ダメージ付与
                                EffectOnTarget(effectParam);

                                currentHitCount++;
                                hitElapsedTime = 0.0f;
                                // For example, VARIABLE_1 = 3 gives three hits and then WaitEnd.
                                if (currentHitCount >= ability.VARIABLE_1)
                                {
                                    ProcessState = (int)State.WaitEnd;
                                }
                            }
                        }
                        else
                        {
                            // With no hits configured, WaitBomb goes straight to WaitEnd.
                            ProcessState = (int)State.WaitEnd;
                        }
                    }
                    break;
                }
            case State.WaitEnd:
                IsTargetLook = false;
                // 0.7-second tail before the process ends.
                if (ProcessStateElapsedTime >= 0.7f)
                {
                    SetProcessEnd();
                }
                break;
        }
    }
}
