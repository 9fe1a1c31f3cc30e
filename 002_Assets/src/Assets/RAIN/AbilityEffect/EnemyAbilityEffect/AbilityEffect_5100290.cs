/*
 * Makes the enemy wander around its target player for a set time while guarded and passing through
 * other characters. ProcessStart starts the Start animation. ProcessUpdate steps through WaitMove,
 * Move and WaitEnd according to which of the three animations is current. When Loop begins,
 * GetMoveTargetPosition picks a random point 4 units from the player, kept inside the current
 * objective's borders, and the enemy walks to it. When ability.VARIABLE_1 runs out, the End
 * animation is requested and the guard buff is ended. Collision and the buff are restored both in
 * WaitEnd and in ProcessEnd.
 */
using UnityEngine;

internal class AbilityEffect_5100290 : AbilityEffect_ProcessBase
{
    /// <summary>
    /// World-space point the enemy walks toward in Move. It is replaced when Move begins and each
    /// time the enemy comes within 0.5 of it.
    /// </summary>
    private Vector3 moveTargetPosition = Vector3.zero;

    /// <summary>
    /// Start plays once and Loop spans the movement phase. End is requested when time runs out.
    /// ProcessUpdate checks which of these is current to choose its transitions.
    /// </summary>
    private readonly EnemyCommonData.Animation AnimationStartId = EnemyCommonData.Animation.Ability2_Start;
    private readonly EnemyCommonData.Animation AnimationLoopId = EnemyCommonData.Animation.Ability2_Loop;
    private readonly EnemyCommonData.Animation AnimationEndId = EnemyCommonData.Animation.Ability2_End;

    internal enum State
    {
        WaitMove,
        Move,
        WaitEnd
    }

    protected override System.Collections.IEnumerator LoadResources()
    {
        yield return true;
    }

    protected override void ReleaseResources()
    {
    }

    protected override void ProcessStart()
    {
        EnemyCommonData commonData = User as EnemyCommonData;
        commonData.RequestPlayAnimation(AnimationStartId);
        ProcessState = (int)State.WaitMove;
        IsTargetLook = false;
    }

    protected override void ProcessEnd()
    {
        EnemyCommonData commonData = User as EnemyCommonData;
        // Collision is restored and the guard buff ended here as well, so both are undone even
        // when the process ends without passing Move's own end step.
        commonData.charCollisionFlag = true;
        if (commonData.IsEnableBuff(BattleBuffType.GuardNoEffect))
        {
            GuardNoEffect guardBuff = commonData.GetEnableBuff(BattleBuffType.GuardNoEffect) as GuardNoEffect;
            guardBuff.ForceEndRequest();
        }
    }

    protected override void ProcessUpdate()
    {
        bool t = true;

        EnemyCommonData commonData = User as EnemyCommonData;

        //何もしないフレームを挟まないように技、ステート移行をおこなう
        bool isAnimationStart = commonData.IsCurrentAnimation(AnimationStartId) == t;
        bool isAnimationLoop = commonData.IsCurrentAnimation(AnimationLoopId) == t;
        bool isAnimationEnd = commonData.IsCurrentAnimation(AnimationEndId) == t;

        switch ((State)ProcessState)
        {
            case State.WaitMove:

                if (isAnimationLoop)
                {
                    moveTargetPosition = GetMoveTargetPosition();
                    // The buff is attached with a fixed 9999 argument and is then ended explicitly
                    // through ForceEndRequest, either here when time runs out or in ProcessEnd.
                    commonData.AttachBuff(BattleBuffType.GuardNoEffect, ability.INTENSITY, 9999f);
                    ProcessState = (int)State.Move;
                    commonData.charCollisionFlag = false;
                }

                // If neither Start nor Loop is current, the animation was replaced before movement
                // began. On the frame Loop starts this test is false, so the switch to Move
                // stands.
                if (isAnimationStart == false && isAnimationLoop == false)
                {
                    ProcessState = (int)State.WaitEnd;
                }
                break;

            case State.Move:

                if (isAnimationLoop)
                {
                    bool isEnd = false;

                    // Within 0.5 of the point, a new point is picked and the enemy does not move
                    // this frame. So it keeps wandering around the player until the timer ends.
                    if (Vector3.Distance(commonData.Position, moveTargetPosition) < 0.5f)
                    {
                        moveTargetPosition = GetMoveTargetPosition();
                    }
                    else if (commonData.IsEnableDebuff(BattleDebuffType.Bind) == false)
                    {
                        var dir = (moveTargetPosition - commonData.Position).normalized;
                        // The step is scaled by frame time, so movingSpeed is a distance per
                        // second.
                        float spd = ability.movingSpeed * Time.deltaTime;
                        commonData.Move(dir, spd);
                    }

                    //一定時間たったら終了
                    if (ProcessStateElapsedTime >= ability.VARIABLE_1)
                    {
                        isEnd = true;
                    }

                    //終了処理
                    if (isEnd == true)
                    {
                        commonData.RequestPlayAnimation(AnimationEndId);
                        if (commonData.IsEnableBuff(BattleBuffType.GuardNoEffect))
                        {
                            GuardNoEffect guardBuff = commonData.GetEnableBuff(BattleBuffType.GuardNoEffect) as GuardNoEffect;
                            guardBuff.ForceEndRequest();
                        }
                        ProcessState = (int)State.WaitEnd;
                    }

               }
               else
               {
                   // If Loop was replaced by another animation, movement ends without requesting
                   // End.
                   ProcessState = (int)State.WaitEnd;
               }
                break;

            case State.WaitEnd:
                // Collision is switched back on every frame spent in WaitEnd.
                commonData.charCollisionFlag = true;
                // The process ends only when none of the three animations is current, so a
                // requested End animation plays out first.
                if (isAnimationStart == false && isAnimationLoop == false && isAnimationEnd == false)
                {
                    SetProcessEnd();
                }
                break;

            default:
                break;
        }
    }

    private Vector3 GetMoveTargetPosition()
    {
        EnemyCommonData commonData = User as EnemyCommonData;
        Vector3 retPos = Vector3.zero;


        //ランダム位置を取得
        float seed = UnityEngine.Random.Range(0, 360);
        float dis = 4;
        float xMove = Mathf.Cos(seed) * dis;
        float zMove = Mathf.Sin(seed) * dis;

        //プレイヤーと敵モンスターの相対位置にオフセット
        retPos = commonData.targetPC.transform.TransformPoint(new Vector3(xMove, 0, zMove));

        //フィールド外だったら近くに戻ってくる
        MissionController missionController = MissionController.Instance;
        // missionProgress is used as 1-based here and must be at least 1 for this index to be
        // valid.
        var obj = missionController.objectives[missionController.missionProgress - 1];
        float northBorder = obj.northEnd.position.z;
        float southBorder = obj.southEnd.position.z;
        float eastBorder = obj.eastEnd.position.x;
        float westBorder = obj.westEnd.position.x;
        // Each axis is kept 1 unit inside the borders. For example, northBorder 20 and z 25 give z
        // 19.
        if (retPos.z >= northBorder - 1) retPos.z = northBorder - 1;
        if (retPos.z <= southBorder + 1) retPos.z = southBorder + 1;
        if (retPos.x >= eastBorder - 1) retPos.x = eastBorder - 1;
        if (retPos.x <= westBorder + 1) retPos.x = westBorder + 1;

        return retPos;
    }

}
