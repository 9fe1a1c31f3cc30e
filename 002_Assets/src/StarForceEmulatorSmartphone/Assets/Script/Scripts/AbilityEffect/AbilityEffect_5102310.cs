/*
 * Teleports the enemy to a point away from its target. ProcessStart spawns a departure effect,
 * plays Ability3 and picks the destination once with GetMoveTargetPos. At frame 54 the skinned
 * mesh renderers are hidden and a PerfectDodge buff is attached. 0.5 seconds later, in Move, the
 * enemy is placed at the destination, turned toward its target, shown again with an arrival
 * effect, and the buff is ended. WaitEnd closes the process after 1 second, and ProcessEnd
 * re-enables the renderers and ends the buff again so neither the hidden state nor the buff
 * outlives the process.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ケウルナ能力3
/// </summary>
internal class AbilityEffect_5102310 : AbilityEffect_ProcessBase
{
    internal enum State
    {
        /// <summary>移動開始</summary>
        MoveStart,
        /// <summary>移動</summary>
        Move,
        /// <summary>アニメーション終了待ち</summary>
        WaitEnd,
    }

    // アニメーションID
    private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability3;

    // リソース
    private GameObject moveEffectPrefab;
    private GameObject moveEndEffectPrefab;

    // インスタンス
    // steps
    private SkinnedMeshRenderer[] theRenderers;

    // 移動座標
    private Vector3 moveTargetPos = Vector3.zero;

    //===============================================================
    // リソース

    internal override void OnDestroy()
    {
        this.moveEffectPrefab = null;
        this.moveEndEffectPrefab = null;
        base.OnDestroy();
    }

    protected override System.Collections.IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("COEURL_FAST_MOVE", (res) => { this.moveEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("COEURL_FAST_MOVE_END", (res) => { this.moveEndEffectPrefab = res; }));
        yield return true;
    }

    /// <summary>
    /// Nothing to release: the departure and arrival effects are spawned as local objects and never
    /// tracked by this class.
    /// </summary>
    protected override void ReleaseResources()
    {
    }

    //===============================================================
    // 共通処理

    /// <summary>
    /// Processの開始
    /// </summary>
    protected override void ProcessStart()
    {
        MissionController missionCtrl = MissionController.Instance;
        EnemyCommonData user = User as EnemyCommonData;

        // アニメーションを再生する
        user.RequestPlayAnimation(this.AnimationId);

        // エフェクト表示
        GameObject effectObject = Utility.Instantiate(missionCtrl.transform.parent.gameObject, this.moveEffectPrefab);
        // The departure effect marks where the enemy stood when the ability began.
        effectObject.transform.position = user.Position;

        this.ProcessState = (int)State.MoveStart;
        this.IsTargetLook = false;

        // The destination is chosen here, so target movement after this point does not change
        // where the enemy lands.
        this.moveTargetPos = this.GetMoveTargetPos();

        // 非表示にするレンダラーを取得する
        this.theRenderers = user.GetComponentsInChildren<SkinnedMeshRenderer>();

        SoundUtility.PlaySE(user.gameObject, "COMBAT_M_CEOURL_01_TELEPORTATION_DISAPPEAR");
    }

    /// <summary>
    /// Processの終了
    /// </summary>
    protected override void ProcessEnd()
    {
        EnemyCommonData user = User as EnemyCommonData;
        // 再表示
        if(this.theRenderers != null)
        {
            foreach(SkinnedMeshRenderer renderer in this.theRenderers)
            {
                renderer.enabled = true;
            }
        }
        // 回避バフを強制的に消す
        if(user.IsEnableBuff(BattleBuffType.PerfectDodge))
        {
            PerfectDodge buff = (PerfectDodge)user.GetEnableBuff(BattleBuffType.PerfectDodge);
            buff.ForceEndRequest();
        }
    }

    /// <summary>
    /// Processの更新
    /// </summary>
    protected override void ProcessUpdate()
    {
        const bool isApplyLockWalk = true;
        MissionController missionCtrl = MissionController.Instance;

        EnemyCommonData user = User as EnemyCommonData;

        bool playAnim = user.IsCurrentAnimation(this.AnimationId) == isApplyLockWalk;

        switch((State)this.ProcessState)
        {
        case State.MoveStart:
            {
                // If the animation stops before frame 54, the enemy is never hidden or moved and
                // goes straight to WaitEnd.
                if(!playAnim)
                {
                    this.ProcessState = (int)State.WaitEnd;
                }
                else if(user.IsPassedCurrentAnimationFrame(54))
                {
                    foreach(SkinnedMeshRenderer renderer in this.theRenderers)
                    {
                        renderer.enabled = false;
                    }
                    // 回避バフ
                    user.AttachBuff(BattleBuffType.PerfectDodge, 0, 0.0f);
                    this.ProcessState = (int)State.Move;
                }
            }
            break;
        case State.Move:
            {
                // Move waits until ProcessStateElapsedTime reaches 0.5 seconds after hiding before
                // relocating.
                if(this.ProcessStateElapsedTime >= 0.5f)
                {
                    // 移動する
                    user.Position = this.moveTargetPos;

                    // ターゲット方向を向く
                    if(user.targetPC != null)
                    {
                        // Turns to face the target at the moment of arrival.
                        user.SetLookAt(user.targetPC.Position, 0f);
                    }

                    // エフェクト表示
                    GameObject effectObject = Utility.Instantiate(missionCtrl.transform.parent.gameObject, this.moveEndEffectPrefab);
                    effectObject.transform.position = user.Position;

                    // 再表示
                    foreach(SkinnedMeshRenderer renderer in this.theRenderers)
                    {
                        renderer.enabled = true;
                    }

                    // 音を鳴らす
                    SoundUtility.PlaySE(user.gameObject, "COMBAT_M_CEOURL_02_TELEPORTATION_APPEAR");

                    // 回避バフを強制的に消す
                    if(user.IsEnableBuff(BattleBuffType.PerfectDodge))
                    {
                        PerfectDodge buff = (PerfectDodge)user.GetEnableBuff(BattleBuffType.PerfectDodge);
                        buff.ForceEndRequest();
                    }

                    this.ProcessState = (int)State.WaitEnd;
                }
            }
            break;
        case State.WaitEnd:
            {
                // 終了
                if(this.ProcessStateElapsedTime >= 1.0f)
                {
                    SetProcessEnd();
                }
            }
            break;
        }
    }

    /// <summary>
    /// 移動目標を取得
    /// </summary>
    /// <returns></returns>
    private Vector3 GetMoveTargetPos()
    {
        // プレイヤーから15m～20mのランダムな5方向で、移動可能なエリアの範囲内でプレイヤーから最も遠い位置を算出する
        EnemyCommonData user = User as EnemyCommonData;
        // Without a target the enemy stays where it is.
        if(user.targetPC == null)
        {
            // ターゲットがnullの場合は同じ位置
            return user.Position;
        }

        // Starting from the player's own position makes prevPlayerDist 0 on the first pass, so any
        // first candidate not clamped exactly onto the player replaces it.
        Vector3 movePos = user.targetPC.Position; // プレイヤーの位置
        // One radius between 15 and 20 is drawn for all five candidates; only the angle changes
        // per candidate.
        float dist = Random.Range(15f, 20f);
        for(int i = 0; i < 5; i++)
        {
            float rad = Random.Range(0, 360);
            float posX = Mathf.Cos(rad) * dist;
            float posZ = Mathf.Sin(rad) * dist;
            // TransformPoint puts the offset in the target's local space, so candidates rotate
            // with the target's facing.
            Vector3 temp = user.targetPC.transform.TransformPoint(new Vector3(posX, 0, posZ)); // プレイヤーから

            // ミッションエリアの範囲内に収める
            MissionController missionCtrl = MissionController.Instance;
            // The movable area comes from the current objective, indexed by missionProgress - 1.
            MissionObjective objective = missionCtrl.objectives[missionCtrl.missionProgress - 1];
            float north = objective.northEnd.position.z;
            float south = objective.southEnd.position.z;
            float east = objective.eastEnd.position.x;
            float west = objective.westEnd.position.x;
            // Each bound is kept 1 unit inside the area; e.g. with north at z 40, a candidate at z
            // 45 is pulled to z 39.
            if(temp.z >= north - 1)
            {
                temp.z = north - 1;
            }
            if(temp.z <= south + 1)
            {
                temp.z = south + 1;
            }
            if(temp.x >= east - 1)
            {
                temp.x = east - 1;
            }
            if(temp.x <= west + 1)
            {
                temp.x = west + 1;
            }

            float prevPlayerDist = Vector3.Distance(movePos, user.targetPC.Position); // プレイヤーから
            float postPlayerDist = Vector3.Distance(temp, user.targetPC.Position); // プレイヤーから
            // Keeps whichever point is farthest from the player after clamping, so a candidate
            // shortened by a wall wins only if it is still farther than the best so far.
            if(prevPlayerDist < postPlayerDist)
            {
                movePos = temp;
            }
        }

        return movePos;
    }
}
