/*
 * Fills one NPC list row with the NPC's icon, name and bond plate, and records the NPC data and
 * bond level on the row. In silhouette mode, the row shows a placeholder name, hides the bond
 * plate, blacks out the icon texture and turns off the press scale. IsAsyncTextureLoaded lets a
 * caller poll until the row's icon and bond plate textures are ready.
 */
using UnityEngine;

/// <summary>
/// NPC情報リストの行に表示するプレハブ定義
/// </summary>
[System.Serializable]
internal sealed class NPCListContentPrefabRecordList : MonoBehaviour
{
    /// <summary>
    /// アイコン表示処理
    /// </summary>
    [SerializeField]
    private NpcIconSetter npcIconSetter = null;
    /// <summary>
    /// 名前
    /// </summary>
    [SerializeField]
    private UILabel nameLabel = null;
    /// <summary>
    /// 一枚絵割り当て
    /// </summary>
    [SerializeField]
    private BondPlateBase bondPlate = null;
    /// <summary>
    /// 絆レベル
    /// </summary>
    internal int npcBond { get; private set; }
    internal NpcData npcData { get; private set; }
    /// <summary>
    /// 初期化
    /// </summary>
    internal void Init(NpcData data, bool isSilhouette)
    {
        this.npcData = data;

        UISprite obj = null;
        // The frame sprite is looked up by a fixed child path; if it is not found, null is passed
        // to ReqSetWithFrameObj.
        var frameSpObj = this.gameObject.transform.Find("Icon/NpcIconSetter/Sprite (uiNpcListCharaFaceFrame)");
        if (frameSpObj != null)
        {
            obj = frameSpObj.gameObject.GetComponent<UISprite>();
        }

        this.npcIconSetter.ReqSetWithFrameObj(data, obj);
        this.npcIconSetter.SetWaitIconComplete();

        this.nameLabel.text = isSilhouette ? Database<TextDatabase, TextData>.Get("C_MENU_NPC_PROFILE_UNKNOWN").text : data.name;

        // The status entry is fetched for every row but read only when the NPC is not a
        // silhouette.
        var get = GameManager.NpcStatuses.GetListItemAtType(data.id);
        if (!isSilhouette)
        {
            var bond = get.bond;
            bondPlate.Init(get.npc_id, bond);
            this.npcBond = bond;
        }
        else
        {
            this.bondPlate.InitHide();
            // A silhouette row reports a bond of 0 rather than the stored value.
            this.npcBond = 0;
        }

        if (isSilhouette)
        {
            // The icon is found through the path of its instantiated clone, so if that child does
            // not exist yet, the icon keeps its colour.
            var iconObj = this.gameObject.transform.Find("Icon/NpcIconSetter/NpcIcon(Clone)/Texture (Icon)");
            if (iconObj != null)
            {
                var icon = iconObj.gameObject;
                UITexture tex = icon.GetComponent<UITexture>();
                if (tex != null)
                {
                    tex.color = Color.black;
                }
            }

            // Disabling the scale removes the press feedback; SetClickScale can turn it back on
            // later.
            UIButtonScale scale = this.GetComponent<UIButtonScale>();
            if (scale != null)
            {
                scale.enabled = false;
            }
        }
    }

    /// <summary>
    /// ボタンイベント対象をセットします
    /// </summary>
    /// <param name="objTarget"></param>
    internal void SetClickTarget(GameObject objTarget)
    {
        var comp = this.GetComponent<SimpleOnClickCall>();
        if (comp != null)
        {
            comp.ClickTarget = objTarget;
        }
    }

    /// <summary>
    /// ボタンの大きくなるスケールの有効無効
    /// </summary>
    /// <param name="enable"></param>
    internal void SetClickScale(bool enable)
    {
        var comp = this.GetComponent<UIButtonScale>();
        if (comp != null)
        {
            comp.enabled = enable;
        }
    }

    /// <summary>
    /// 絆絵が非アクティベートだった際に復帰に呼び出す
    /// </summary>
    internal void RenewVisible()
    {
        bondPlate.RenewVisible();
    }

    /// <summary>
    /// Returns false while the icon's UITexture exists but has no mainTexture, or while the bond
    /// plate reports that it is not loaded. A missing icon setter or a missing UITexture counts as
    /// loaded.
    /// </summary>
    internal bool IsAsyncTextureLoaded()
    {
        if (this.npcIconSetter != null)
        {
            var tex = this.npcIconSetter.GetComponentInChildren<UITexture>();
            if (tex != null)
            {
                if (tex.mainTexture == null)
                {
                    return false;
                }

            }
        }

        if (!this.bondPlate.IsAsyncTextureLoaded())
        {
            return false;
        }

        return true;
    }
}
