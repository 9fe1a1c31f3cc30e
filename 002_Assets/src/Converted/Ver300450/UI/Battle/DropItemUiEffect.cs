/*
 * Plays the flight of one dropped item to its rarity counter. StartDisp stores the rarity, start
 * point and target DropItemNum and enters Move, which spawns a move effect that eases toward the
 * counter each frame. Within 0.1 units the state becomes Get, which adds one to the counter and
 * swaps in a get effect at the same spot. After GetEffectTime in Get, End destroys that effect and
 * this object. Awake loads the prefabs for each effect group, and SetState performs every spawn
 * and destroy.
 */
using UnityEngine;

/// <summary>
/// 戦闘中のドロップアイテム移動UIエフェクト
/// </summary>
public class DropItemUiEffect : MonoBehaviour
{
    /// <summary>
    /// 移動先オフセット値
    /// </summary>
    private static readonly Vector3 MoveTargetOffset = Vector3.zero;

    /// <summary>
    /// 移動時の補間レート
    /// </summary>
    private static readonly float MoveLerpRatio = 0.1f;

    /// <summary>
    /// 取得した時の演出を表示する時間
    /// </summary>
    private static readonly float GetEffectTime = 1.0f;

    /// <summary>
    /// エフェクトの種類
    /// </summary>
    internal enum EffectType
    {
        /// <summary>
        /// Common, Rare and SRare index the two prefab arrays; Max is 3 and sizes them.
        /// </summary>
        None = -1,

        Common,            // 通常
        Rare,              // レア
        SRare,             // Sレア

        Max
    }

    /// <summary>
    /// ステート
    /// </summary>
    internal enum State
    {
        /// <summary>
        /// None is the state before StartDisp; in None and End, Update only advances the timer.
        /// </summary>
        None = 0,

        Move,
        Get,
        End,
    }

    /// <summary>
    /// ステータス
    /// </summary>
    private State state = State.None;

    /// <summary>
    /// ステートの経過時間
    /// </summary>
    private float stateElapsedTime = 0.0f;

    /// <summary>
    /// 移動時のエフェクト
    /// </summary>
    private GameObject moveEffectObj;

    /// <summary>
    /// 取得時のエフェクト
    /// </summary>
    private GameObject getEffectObj;

    /// <summary>
    /// 移動時のエフェクト（事前に読み込んでおくもの）
    /// </summary>
    private GameObject[] moveEffectPrefab = new GameObject[(int)EffectType.Max];

    /// <summary>
    /// 取得した時のエフェクト（事前に読み込んでおくもの）
    /// </summary>
    private GameObject[] getEffectPrefab = new GameObject[(int)EffectType.Max];

    /// <summary>
    /// 移動先
    /// </summary>
    private DropItemNum moveTargetDropItemNum;

    /// <summary>
    /// ドロップアイテムのレアリティ
    /// </summary>
    private RarityCategory rarity = RarityCategory.Common;

    /// <summary>
    /// ドロップアイテムの位置
    /// </summary>
    private Vector3 moveStartPos = Vector3.zero;

    /// <summary>
    /// 初期化
    /// </summary>
    private void Awake()
    {
        // Resources.Load returns null when the path has no asset, and the as cast yields null for
        // an asset that is not a GameObject.
        this.moveEffectPrefab[(int)EffectType.Common] = Resources.Load("System/Effect/item_move") as GameObject;
        this.moveEffectPrefab[(int)EffectType.Rare] = Resources.Load("System/Effect/item_move_rare") as GameObject;
        this.moveEffectPrefab[(int)EffectType.SRare] = Resources.Load("System/Effect/item_move_srare") as GameObject;
        this.getEffectPrefab[(int)EffectType.Common] = Resources.Load("System/Effect/item_get") as GameObject;
        this.getEffectPrefab[(int)EffectType.Rare] = Resources.Load("System/Effect/item_get_rare") as GameObject;
        this.getEffectPrefab[(int)EffectType.SRare] = Resources.Load("System/Effect/item_get_srare") as GameObject;
    }

    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
        // The timer advances every frame in every state, and SetState resets it on each change.
        this.stateElapsedTime += Time.deltaTime;

        switch (this.state)
        {
            case State.Move:
                // 移動先に近づく
                Vector3 targetPos = this.moveTargetDropItemNum.transform.position + MoveTargetOffset;
                // Each frame the effect covers 10% of the remaining distance, so from 10 units
                // away it is 9, then 8.1, then 7.29 away. Get starts once the distance measured
                // before this frame's step is 0.1 or less.
                Vector3 diff = targetPos - this.moveEffectObj.transform.position;
                this.moveEffectObj.transform.position += (diff * MoveLerpRatio);

                if (diff.magnitude <= 0.1f)
                {
                    this.SetState(State.Get);
                }
                break;
            case State.Get:
                // Get lasts until at least GetEffectTime (1 s) of frame time has accumulated.
                if (this.stateElapsedTime >= GetEffectTime)
                {
                    this.SetState(State.End);
                }
                break;
        }
    }

    /// <summary>
    /// 破棄
    /// </summary>
    private void OnDestroy()
    {
        // Clears the references to the loaded prefabs and the target counter.
        if (this.moveEffectPrefab != null)
        {
            for (int i = 0; i < this.moveEffectPrefab.Length; ++i)
            {
                this.moveEffectPrefab[i] = null;
            }
        }

        if (this.getEffectPrefab != null)
        {
            for (int i = 0; i < this.getEffectPrefab.Length; ++i)
            {
                this.getEffectPrefab[i] = null;
            }
        }

        this.moveTargetDropItemNum = null;
    }

    /// <summary>
    /// ステート切り替え
    /// </summary>
    internal void SetState(State setState)
    {
        // Setting the current state again does nothing, so each entry action runs once per change
        // and the timer is not reset.
        if (this.state != setState)
        {
            this.state = setState;
            this.stateElapsedTime = 0.0f;

            // ステート切り換わった時の処理
            EffectType effectType = EffectType.Common;
            // Rare maps to the Rare effects, SuperRare to SRare, and every other rarity, Uncommon
            // included, to Common.
            if (this.rarity == RarityCategory.Rare)
            {
                effectType = EffectType.Rare;
            }
            else if (this.rarity == RarityCategory.SuperRare)
            {
                effectType = EffectType.SRare;
            }

            switch (this.state)
            {
                case State.Move:
                    this.moveEffectObj = this.CreateEffect(this.moveEffectPrefab[(int)effectType], effectType, this.moveStartPos);
                    break;
                case State.Get:
                    // Counting happens on arrival, not at StartDisp. The get effect spawns where
                    // the move effect stopped, so the move effect is destroyed only after its
                    // position has been read.
                    this.moveTargetDropItemNum.CountUp();
                    this.getEffectObj = this.CreateEffect(this.getEffectPrefab[(int)effectType], effectType, this.moveEffectObj.transform.position);
                    Destroy(this.moveEffectObj);
                    this.moveEffectObj = null;
                    break;
                case State.End:
                    Destroy(this.getEffectObj);
                    this.getEffectObj = null;
                    // IsEnd reports true from here on; Unity removes the object at the end of the
                    // frame.
                    Destroy(this.gameObject);
                    break;
            }
        }
    }

    /// <summary>
    /// 演出開始
    /// </summary>
    internal void StartDisp(RarityCategory rarity, Vector3 moveStartPos, DropItemNum moveTargetDropItemNum)
    {
        this.rarity = rarity;
        this.moveStartPos = moveStartPos;
        this.moveTargetDropItemNum = moveTargetDropItemNum;

        // The fields are overwritten before this check, so a call made while an effect is alive
        // does not restart the sequence, but the running sequence finishes with the new target and
        // rarity.
        if (this.moveEffectObj == null && this.getEffectObj == null)
        {
            this.SetState(State.Move);
        }
    }

    /// <summary>
    /// 演出終了
    /// </summary>
    internal bool IsEnd()
    {
        return this.state == State.End;
    }

    /// <summary>
    /// エフェクト作成
    /// </summary>
    private GameObject CreateEffect(GameObject prefab, EffectType effectType, Vector3 pos)
    {
        GameObject obj = Utility.Instantiate(this.gameObject, prefab);
        // The object stays inactive while it is set up and is activated only after its scale,
        // position and colours are in place.
        obj.SetActive(false);

        obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        obj.transform.position = pos;
        // Only Common-group effects are recoloured, using the rarity's
        // GetRarityDropItemEffectColor, except that Uncommon gets the fixed colour (183, 101, 225
        // out of 255). The root must carry a ParticleSystem for this to run, yet only the systems
        // on its direct children are recoloured.
        if (effectType == EffectType.Common)
        {
            var par = obj.GetComponent<ParticleSystem>();
            if (par != null)
            {
                Color col = this.rarity.GetRarityDropItemEffectColor();
                if (this.rarity == RarityCategory.Uncommon)
                {
                    col = new Color(183.0f / 255.0f, 101.0f / 255.0f, 225.0f / 255.0f);
                }

                foreach (Transform child in obj.transform)
                {
                    var cpar = child.gameObject.GetComponent<ParticleSystem>();
                    if (cpar != null)
                    {
                        cpar.startColor = col;
                    }
                }

            }
        }
        obj.SetActive(true);
        return obj;
    }
}
