/*
 * Lists an equipment item's special effects, one text row per line: an attached auto ability's
 * name and description, then a specific enemy group's name and description and, when present, its
 * target enemy and raid boss lists. Init builds all rows in one pass, and each TextData places its
 * own group at the next row index. Start does nothing, so rows appear only once Init is called
 * with an item, and nothing here rebuilds or clears them after a completed Init.
 */
using UnityEngine;

[System.Serializable]
internal sealed class LabelSetterStatusEquipSpecificEffect : MonoBehaviour
{
    /// <summary>
    /// Font sizes for each label, with CellH as both row pitch and collider height.
    /// </summary>
    private static readonly int FontSizeW = 35;
    private static readonly int FontSizeH = 40;
    private static readonly float CellH   = 35f;
    /// <summary>
    /// Set only after a full build, so an early return for an item without effects leaves a later
    /// Init call free to build.
    /// </summary>
    private bool blInit = false;

    private class TextData
    {
        internal GameObject group = null;
        internal UILabel labelText = null;

        /// <summary>
        /// Creates one row group under parent at y = -(CellH/2) - idx*CellH (idx 2 gives -87.5)
        /// with a single left-pivot label at x -200. The instances are not kept; the created
        /// objects stay under parent.
        /// </summary>
        public TextData(int idx, GameObject parent, string name, string text)
        {
            int fsw = LabelSetterStatusEquipSpecificEffect.FontSizeW;
            int fsh = LabelSetterStatusEquipSpecificEffect.FontSizeH;
            group = Utility.NewGameObject(parent);
            group.name = "Group (" + name + ")";
            MenuUtility.SetLocalPositionXY(group, 0, -(CellH / 2) - (idx * CellH));
            BoxCollider box = group.AddComponent<BoxCollider>();
            box.center = new Vector3(0, 0, -1);
            box.size   = new Vector3(400, CellH, 1);
            group.AddComponent<UIDragPanelContentsLimit>();

            // ラベル
            if(labelText == null)
            {
                labelText = MenuUtility.LabelCreate(group, text, fsw, fsh, UIWidget.Pivot.Left);
                GameObject objLabel = labelText.gameObject;
                MenuUtility.SetLocalPositionX(objLabel, -200);
                objLabel.name = "Label (Text)";
            }
        }
    }

    void Start ()
    {
    }

    internal void Init(EquippableItemData equipItemData)
    {
        if(blInit)
        {
            return;
        }

        // Nothing is built for a null item or for one with neither an auto ability nor a specific
        // enemy group.
        if(equipItemData == null || (equipItemData.specificEnemyGroupData == null && equipItemData.attachAutoAbilityData == null))
        {
            return;
        }

        gameObject.AddComponent<UIDragPanelContentsLimit>();
        int idx = 0;

        EquipAttachAutoAbilityData attachAutoAbilityData = equipItemData.attachAutoAbilityData;
        if(attachAutoAbilityData != null)
        {
            string textAttachAutoAbilityName = MenuUtility.GetText("C_MENU_EQUIP_SPECIFIC_EFFECT_NAME", new object[]{attachAutoAbilityData.abilityData.name});
            new TextData(idx++, gameObject, "AttachAutoAbilityName", textAttachAutoAbilityName);
            // Descriptions may hold a literal backslash-n sequence. It is turned into a newline,
            // and each resulting line becomes its own row indented by two spaces.
            string textAttachAutoAbilityDescription = attachAutoAbilityData.description.Replace("\\n", "\n");
            string[] texts = textAttachAutoAbilityDescription.Split('\n');
            foreach(string text in texts)
            {
                new TextData(idx++, gameObject, "AttachAutoAbilityDescription", "  " + text);
            }
            // A two-space row serves as a blank spacer before the next section.
            new TextData(idx++, gameObject, "Space", "  ");
        }

        SpecificEnemyGroupData specificEnemyGroupData = equipItemData.specificEnemyGroupData;
        if(specificEnemyGroupData != null)
        {
            // 特効
            string textSpecificEffectName = MenuUtility.GetText("C_MENU_EQUIP_SPECIFIC_EFFECT_NAME", new object[]{specificEnemyGroupData.name});
            new TextData(idx++, gameObject, "SpecificEffectName", textSpecificEffectName);
            string textSpecificEffectDescription = specificEnemyGroupData.description.Replace("\\n", "\n");
            string[] texts = textSpecificEffectDescription.Split('\n');
            foreach(string text in texts)
            {
                new TextData(idx++, gameObject, "SpecificEffectDescription", "  " + text);
            }

            // 通常効果対象リスト
            if(specificEnemyGroupData.targetEnemyAddTable.Count > 0)
            {
                new TextData(idx++, gameObject, "Space", "  ");
                new TextData(idx++, gameObject, "FixText", MenuUtility.GetText("C_MENU_EQUIP_SPECIFIC_EFFECT_STATUS_TARGET_ENEMY_LIST_TITLE"));
                // Keys equal to GlobalDefinition.INVALID_ID are skipped, and each other key is
                // looked up as an enemy id.
                foreach(int linkId in specificEnemyGroupData.targetEnemyAddTable.Keys)
                {
                    if(linkId != GlobalDefinition.INVALID_ID)
                    {
                        EnemyData enemyData = Database<EnemyDatabase, EnemyData>.Get(linkId);
                        string textTargetEnemy = MenuUtility.GetText("C_MENU_EQUIP_SPECIFIC_EFFECT_STATUS_TARGET_LIST_FORMAT", new object[]{enemyData.name});
                        new TextData(idx++, gameObject, "TargetEnemy", textTargetEnemy);
                    }
                }
            }

            // レイドボス対象リスト
            if(specificEnemyGroupData.targetRaidBossAddTable.Count > 0)
            {
                new TextData(idx++, gameObject, "Space", "  ");
                new TextData(idx++, gameObject, "FixText", MenuUtility.GetText("C_MENU_EQUIP_SPECIFIC_EFFECT_STATUS_TARGET_BOSS_LIST_TITLE"));
                foreach(int uniqueId in specificEnemyGroupData.targetRaidBossAddTable.Keys)
                {
                    if(uniqueId != GlobalDefinition.INVALID_ID)
                    {
                        RaidData raidData = null;
                        // Raid bosses are found by a linear search over all raid data for a
                        // matching raid_enemy_id, taking the first match; a key with no match adds
                        // no row.
                        foreach(RaidData data in Database<RaidDatabase, RaidData>.AllData)
                        {
                            if(data.raid_enemy_id == uniqueId)
                            {
                                raidData = data;
                                break;
                            }
                        }
                        if(raidData != null)
                        {
                            string textTargetRaidBoss= MenuUtility.GetText("C_MENU_EQUIP_SPECIFIC_EFFECT_STATUS_TARGET_LIST_FORMAT", new object[]{raidData.raid_enemy_name});
                            new TextData(idx++, gameObject, "TargetRaidBoss", textTargetRaidBoss);
                        }
                    }
                }
            }
        }
        blInit = true;
    }
}
