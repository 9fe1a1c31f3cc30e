/*
 * Spawns a bomb effect at the user when the process starts and plays the shot sound on it. After
 * bombWaitTime it applies element damage to enemies in range around the user, and ends 0.7 s
 * later. Subclasses set bombEffectPrefab, shotSE and bombWaitTime, and may override EffectOn.
 */
using System.Collections;
using UnityEngine;

internal class AbilityEffect_ProcessMagicBOM : AbilityEffect_ProcessBase
{
    protected GameObject bombEffectPrefab;

    protected string shotSE = string.Empty;

    protected float bombWaitTime = 0.1f;

    internal override void OnDestroy()
    {
        this.bombEffectPrefab = null;
        base.OnDestroy();
    }

    protected override IEnumerator LoadResources()
    {
        yield return true;
    }

    protected override void ReleaseResources()
    {
    }

    protected override void ProcessStart()
    {
        var missionController = MissionController.Instance;

        this.ProcessState = (int)State.Bomb;

        // The instance is placed under the mission controller's parent, at the user's position and
        // rotation.
        var gameObject = Utility.Instantiate(missionController.transform.parent.gameObject, this.bombEffectPrefab, this.User.Position, this.User.Rotation);

        SoundUtility.PlaySE(gameObject, this.shotSE);

        this.IsTargetLook = false;

    }

    protected override void ProcessEnd()
    {
    }

    protected override void ProcessUpdate()
    {
        // A dead user skips the damage and goes straight to the final wait.
        if (this.User.IsDead()) this.ProcessState = (int)State.WaitEnd;

        switch (this.ProcessState)
        {
            case (int)State.Bomb:
                if (this.ProcessStateElapsedTime >= this.bombWaitTime)
                {
                    this.EffectOn();
                    this.ProcessState = (int)State.WaitEnd;
                }
                break;
            case (int)State.WaitEnd:
                if (this.ProcessStateElapsedTime >= 0.7f)
                {
                    this.SetProcessEnd();
                }
                break;
        }
    }

    protected virtual void EffectOn()
    {
        EffectParam param = new EffectParam(EffectType.ElementDamage, EffectTargetType.EnemyRange);
        // Centres the damage on the user's position when it applies, which may differ from where
        // the bomb was spawned.
        param.effectPos = this.User.Position;
        this.EffectOnTarget(param);
    }

    internal enum State
    {
        Bomb,
        WaitEnd
    }
}
