/*
 * Sizes the NPC detail screen's standing character image from the parent sub-profile and hands it
 * to the base class's Change coroutine. Init(parent) must run before Change, because Change reads
 * the NPC data and bottom offset from that parent.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// NPC詳細画面の立ち絵処理
/// </summary>
[System.Serializable]
internal sealed class NPCListContentCharacterSprite : NPCListContentCharacterSpriteBase
{
    /// <summary>
    /// 親サブ詳細とかそんなやつ
    /// </summary>
    private NPCListContentSubProfile parent = null;

    /// <summary>
    /// TopからBottomまでを領域とした時に、キャラが潜っていい高さの割合 (Bottomは出来るだけ潜る様に補正を入れているので踏破していい)
    /// </summary>
    [SerializeField]
    private float mpTopBlank = 110f;

    /// <summary>
    /// 初期化
    /// </summary>
    internal void Init(NPCListContentSubProfile parent)
    {
        this.parent = parent;
        Init();
    }

    internal IEnumerator Change()
    {
        NpcData data = this.parent.npcData;
        // Height is (640 minus bottom offset) times the resolution rate, then minus mpTopBlank,
        // which is not scaled; for example, an offset of 40 at rate 1 gives 600 − 110 = 490.
        float size = ((640f - this.parent.MpCharacterBottomOffset) * this.uiRoot.ResolutionCorrespondenceRate);
        size = size - mpTopBlank;
        yield return StartCoroutine(this.Change(data, size));
    }
}
