/*
 * Casts a lighter holy/dark bolt that deals single-target damage with no delayed area blast.
 * ProcessStart matches the base class: it spawns the hand effect at the launcher and sets the
 * state to Shot. The update waits shotWaitTime and fires one Missile at Target. The missile's
 * callback places the hit effect on the ground, plays the hit sound and damages the missile's
 * target. The state then switches to WaitEnd, which ends the process after 0.7 seconds.
 */
using UnityEngine;

internal class AbilityEffect_ProcessMagicHolyDarkLite : AbilityEffect_ProcessMagicHolyDark
{
    /// <summary>
    /// Keeps the base defaults: a 0.1-second shot wait, empty sounds and ground-level hit effects.
    /// </summary>
    public AbilityEffect_ProcessMagicHolyDarkLite() : base()
    {
    }

    protected override void ProcessStart()
    {
        MissionController mission = MissionController.Instance;

        this.ProcessState = (int)State.Shot; ;
        IsTargetLook = true;

        Transform launcher = User.attackMagicLauncher;

        this.handEffectObject = Utility.Instantiate(mission.transform.parent.gameObject, this.handEffectPrefab, launcher.position, User.Rotation);
    }

    protected override void ProcessUpdate()
    {
        if (User.IsDead())
        {
            // Death skips to WaitEnd in the same update, before any missile is created.
            this.ProcessState = (int)State.WaitEnd;
        }

        switch ((State)ProcessState)
        {
            //弾生成
            case State.Shot:
                {
                    // With the default shotWaitTime of 0.1, the missile launches on the first
                    // update at or past 0.1 seconds in Shot.
                    if (ProcessStateElapsedTime >= this.shotWaitTime)
                    {
                        // The local copy fixes the prefab used by the callback even if the field
                        // is cleared later.
                        GameObject localHitEffectPrefab = this.hitEffectPrefab;

                        // ミサイル発射
                        Transform launcher = User.attackMagicLauncher;
                        GameObject missileObject = Utility.NewGameObject(MissionController.Instance.transform.parent.gameObject);
                        missileObject.name = "Missile";
                        Missile missile = missileObject.AddComponent<Missile>();
                        missile.Setup(this.projectileEffectPrefab, 0f, this.ProjectileSpeed, launcher, Target, (hitMissile) =>
                        {
                            // The hit point is flattened to y = 0 regardless of isHitEffectGround,
                            // so this hit effect always sits on the ground.
                            Vector3 hitPoseVec3 = hitMissile.GetHitPos();
                            hitPoseVec3.y = 0.0f;

                            // ヒット状態へ
                            GameObject hitObject = Utility.Instantiate(MissionController.Instance.transform.parent.gameObject,
                                                                        localHitEffectPrefab, hitPoseVec3, Quaternion.identity);
                            if (this.hitSE != string.Empty)
                            {
                                SoundUtility.PlaySE(hitObject, this.hitSE);
                            }

                            // Damage goes only to the missile's own target, not to an area.
                            AbilityEffect.EffectParam effectParam = new AbilityEffect.EffectParam(AbilityEffect.EffectType.ElementDamage, AbilityEffect.EffectTargetType.SetTarget);
                            effectParam.setTarget = hitMissile.GetTarget();
                            EffectOnTarget(effectParam);
                        });

                        // Switches right after firing without waiting for the hit callback.
                        this.ProcessState = (int)State.WaitEnd;
                    }
                }
                break;

            //弾の移動
            case State.FlyTowardTarget:
                {
                    // Homes on the target's position plus targetPosOffsetY.
                    Vector3 targetPos = Target.Position;

                    // 位置調整
                    targetPos.y += targetPosOffsetY;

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
                            // Always grounded here, whereas the base class checks
                            // isHitEffectGround first.
                            this.hitPos.y = 0;
                            AbilityEffect.FlyHit(this.hitPos, this.hitEffectPrefab, this.hitSE);

                            //ダメージ付与
                            AbilityEffect.EffectParam effectParamTarget = new AbilityEffect.EffectParam(AbilityEffect.EffectType.ElementDamage, AbilityEffect.EffectTargetType.Target);
                            // Damage is dealt at landing on the single Target, so this class has
                            // no WaitBomb step and the flow goes straight to WaitEnd.
                            EffectOnTarget(effectParamTarget);

                            UnityEngine.Object.Destroy(this.projectileEffectObject);
                        }
                        ProcessState = (int)State.WaitEnd;
                    }
                }
                break;

            case State.WaitEnd:
                IsTargetLook = false;
                if (ProcessStateElapsedTime >= 0.7f)
                {
                    SetProcessEnd();
                }
                break;
        }
    }
}
