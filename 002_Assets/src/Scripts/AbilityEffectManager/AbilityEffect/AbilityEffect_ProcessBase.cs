/*
 * Base for ability effects that run as a timed process. MakeEffect loads resources, calls
 * ProcessStart, waits briefly, then lets Update drive ProcessUpdate every frame until a subclass
 * calls SetProcessEnd. After that, End runs the teardown hooks and marks the ability controller
 * resulted. Subclasses override the virtual hooks and use ProcessState with
 * ProcessStateElapsedTime as a small state machine. While running, Update also turns the user
 * toward the target and triggers camera shakes tied to animation frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class AbilityEffect_ProcessBase : AbilityEffect
{
    internal float ProcessElapsedTime
    {
        get
        {
            return this.processElapsedTime;
        }
    }

    internal int ProcessState
    {
        get
        {
            return this.processState;
        }
        set
        {
            // Reassigning the current state leaves its timer running; only a real change resets it
            // to 0.
            if (this.processState != value)
            {
                this.processState = value;
                this.processStateElapsedTime = 0f;
            }
        }
    }

    internal float ProcessStateElapsedTime
    {
        get
        {
            return this.processStateElapsedTime;
        }
    }

    internal bool IsTargetLook
    {
        get
        {
            return this.isTargetLook;
        }
        set
        {
            this.isTargetLook = value;
        }
    }

    internal bool IsCheckContinueFlag
    {
        get
        {
            return this.isCheckContinueFlag;
        }
        set
        {
            this.isCheckContinueFlag = value;
        }
    }

    internal override void Update()
    {
        if (this.isProcess)
        {
            // With checking on, a cleared continue flag ends the process in that frame without
            // calling ProcessUpdate.
            if (this.isCheckContinueFlag && !base.continueFlag)
            {
                this.SetProcessEnd();
                return;
            }
            this.processElapsedTime += Time.deltaTime;
            this.processStateElapsedTime += Time.deltaTime;
            this.ProcessUpdate();

            // Abilities 61001 through 61005 inclusive never turn the user toward the target.
            if (ability.abilityID < 61001 || ability.abilityID > 61005)
            {
                if (this.IsTargetLook && this.Target != null)
                {
                    // Uses the user's own height, so the user turns only horizontally.
                    base.User.SetLookAt(new Vector3(this.Target.Position.x, base.User.Position.y, this.Target.Position.z));
                }
            }

            foreach (CameraShakeData cameraShakeData in this.cameraShakeDataList)
            {
                // Each shake fires once, when its animation is current, not in transition, and
                // past startAnimationFrame but not past startAnimationFrame + 5; with start 20 the
                // window ends at frame 25.
                if (!cameraShakeData.isStarted && base.User.IsCurrentAnimation(cameraShakeData.animationId, true) && !base.User.IsInTransition() && base.User.IsPassedCurrentAnimationFrame(cameraShakeData.startAnimationFrame) && !base.User.IsPassedCurrentAnimationFrame(cameraShakeData.startAnimationFrame + 5))
                {
                    MissionCamera missionCamera = MissionCamera.Instance;
                    if (missionCamera != null)
                    {
                        iTween.ShakePositionForBattle(missionCamera.gameObject, iTween.Hash(new object[]{
                            "amount",
                            cameraShakeData.shakeAmount,
                            "isloacl",
                            true,
                            "time",
                            cameraShakeData.shakeTime
                        }));
                    }
                    cameraShakeData.isStarted = true;
                }
            }
        }

        // base.Update runs every frame, whether or not the process is active.
        base.Update();
    }

    protected virtual IEnumerator LoadResources()
    {
        yield return true;
    }

    protected virtual void ReleaseResources()
    {
    }

    protected virtual void ProcessStart()
    {
    }

    protected virtual void ProcessEnd()
    {
    }

    protected virtual void ProcessUpdate()
    {
    }

    protected void SetProcessEnd()
    {
        this.isProcessEnd = true;
    }

    internal override IEnumerator MakeEffect()
    {
        yield return base.StartCoroutine(this.LoadResources());

        this.ProcessStart();

        // SetProcessEnd called inside ProcessStart has no effect, because isProcessEnd is reset
        // below; timers and ProcessUpdate start only after this delay.
        yield return new WaitForSeconds(0.01f);

        this.isProcess = true;
        this.isProcessEnd = false;

        while (!this.isProcessEnd)
        {
            yield return null;
        }

        this.End();

        yield return true;
    }

    /// <summary>
    /// Runs the end hook, releases resources and reports the result before base.End.
    /// </summary>
    internal override void End()
    {
        this.isProcess = false;
        this.ProcessEnd();
        this.ReleaseResources();
        this.SetAbilityControllerResult();
        base.End();
    }

    protected virtual void SetAbilityControllerResult()
    {
        if (this.abilityController != null)
        {
            this.abilityController.status = AbilityController.AbilityStatus.Resulted;
        }
    }

    /// <summary>
    /// Replaces the list but stores the same objects, so each entry's isStarted state carries over.
    /// </summary>
    protected void SetCameraShakeData(CameraShakeData[] cameraShakeDataArray)
    {
        this.cameraShakeDataList.Clear();
        foreach (CameraShakeData item in cameraShakeDataArray)
        {
            this.cameraShakeDataList.Add(item);
        }
    }

    private bool isProcess;

    private bool isProcessEnd;

    private float processElapsedTime;

    private int processState;

    private float processStateElapsedTime;

    private bool isTargetLook;

    /// <summary>
    /// On by default, so a cleared continue flag ends the process unless a subclass turns this off.
    /// </summary>
    private bool isCheckContinueFlag = true;

    private List<CameraShakeData> cameraShakeDataList = new List<CameraShakeData>();

    protected class CameraShakeData
    {
        internal CameraShakeData(int animationId, int startAnimationFrame, Vector3 shakeAmount, float shakeTime)
        {
            this.animationId = animationId;
            this.startAnimationFrame = startAnimationFrame;
            this.shakeAmount = shakeAmount;
            this.shakeTime = shakeTime;
        }

        internal int animationId;

        internal int startAnimationFrame;

        internal Vector3 shakeAmount = Vector3.zero;

        internal float shakeTime;

        internal bool isStarted;
    }
}
