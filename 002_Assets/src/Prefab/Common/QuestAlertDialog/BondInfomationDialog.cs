/*
 * Dialog holding a base object and an NPC record display; npcDisplaySet fills the record from the
 * given NPC data, passing false as the second argument.
 */
using UnityEngine;



/// <summary>
/// 絆情報獲得時に発生するダイアログ。基本的にここに変更を加える必要はない。
/// </summary>
sealed internal class BondInfomationDialog : ApplicationDialog<BondInfomationDialog>
{
    /// <summary>
    /// <para>[evolution] 絆情報獲得ダイアログ生成 </para>
    /// </summary>
    internal static readonly string PREFAB_PATH = "Menu/Content/BondInfomationDialog/BondInfomationDialog";
    

    [SerializeField]
    internal GameObject dialogBase;
    [SerializeField]
    internal NPCListContentPrefabRecordList npcDisp;

    internal void npcDisplaySet(NpcData data)
    {
        this.npcDisp.Init(data,false);


    }
}
