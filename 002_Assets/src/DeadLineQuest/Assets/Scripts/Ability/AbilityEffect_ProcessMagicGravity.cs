/*
 * Casts a gravity bomb by reusing the holy/dark bolt's states, the hand effect spawned by its
 * ProcessStart, and its prefab and timing fields. After shotWaitTime the Shot state creates a
 * GravityBomb object under the mission's parent and hands it the projectile and hit prefabs, the
 * wait and effect times, the speed and the radius. The bomb's callback deals percentage damage to
 * enemies in range of its hit point. The process does not wait for that callback: it moves to
 * WaitEnd at once and ends after 0.7 seconds.
 */
using UnityEngine;

internal class AbilityEffect_ProcessMagicGravity : AbilityEffect_ProcessMagicHolyDark
{
    protected int currentHitCount;
    protected float hitIntervalTime;
    protected float hitElapsedTime;

    protected float bombEffectTime;

    public AbilityEffect_ProcessMagicGravity() : base()
    {
        // Effect length passed to GravityBomb; 1 second unless a subclass changes it.
        bombEffectTime = 1.0f;
    }

    protected override void ProcessUpdate()
    {
        if (User.IsDead())
        {
            ProcessState = (int)State.WaitEnd;
        }

        switch ((State)ProcessState)
        {
            case State.Shot:
                if (ProcessStateElapsedTime >= shotWaitTime)
                {
                    // グラビティ

                    Transform launcher = User.attackMagicLauncher;
                    // Parented to the mission's parent rather than to the user or the launcher.
                    GameObject effectSetObject = Utility.NewGameObject(MissionController.Instance.transform.parent.gameObject);
                    effectSetObject.name = "GravityBomb";
                    GravityBomb gravityBomb = effectSetObject.AddComponent<GravityBomb>();
                    gravityBomb.Setup(projectileEffectPrefab, hitEffectPrefab, 0.0f, bombWaitTime, bombEffectTime, ProjectileSpeed,
                                      ProjectileRadius, hitSE, launcher, Target, targetPosOffsetY, ability,
                                      delegate (GravityBomb hitGravityBomb)
                    {
                        AbilityEffect.EffectParam effectParam = new AbilityEffect.EffectParam(AbilityEffect.EffectType.PercentageDamage, AbilityEffect.EffectTargetType.EnemyRange);
                        effectParam.effectPos = hitGravityBomb.GetHitPos();
                        if (currentHitCount > 0)
                        {
                            effectParam.attackResultTextHide = false;
                        }
                        EffectOnTarget(effectParam);
                    });


                    ProcessState = (int)State.WaitEnd;
                }
                break;

            case State.WaitEnd:
                IsTargetLook = false;
                // Fixed 0.7-second tail before the process ends.
                if (ProcessStateElapsedTime >= 0.7f)
                {
                    SetProcessEnd();
                }
                break;
        }
    }
}
