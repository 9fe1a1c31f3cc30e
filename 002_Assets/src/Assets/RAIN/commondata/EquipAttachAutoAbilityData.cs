/*
 * Links an attachment id to an existing Auto ability at a set level, plus a localized description.
 * AfterSetup resolves the ability from AbilityDatabase and keeps it in abilityData. It rejects the
 * record if the ability is not an Auto ability or if no reinforcement data exists at that level.
 * Serialize and Deserialize keep a fixed binary field order, and the column overload fills the
 * same fields from a text row.
 */
using System;
using System.Collections.Generic;

using System.IO;

/// <summary>
/// 装備品に対するオートアビリティ付加機能
/// </summary>
[Serializable]
sealed internal class EquipAttachAutoAbilityData : DatabaseData
{
	// id
	internal int id;

	[LocalizationField]
    internal string description;
    internal int auto_ability_id;
    internal int auto_ability_level;

    [NonSerialized] internal AbilityData abilityData;

    internal EquipAttachAutoAbilityData() {}

    private EquipAttachAutoAbilityData(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
    {
        SerializeUtility.Constructor(this, info, context);
    }

    /// <summary>
    /// Requires AbilityDatabase to be loaded already, since it resolves the ability here and keeps
    /// it in the non-serialized abilityData.
    /// </summary>
    public override void AfterSetup()
    {
        base.AfterSetup();
		abilityData = Database<AbilityDatabase, AbilityData>.Get( auto_ability_id );
		if( abilityData.category_id != AbilityCategory.Auto ) {
            throw new Exception( "オートアビリティ以外のアビリティデータは指定できません. id=" + id + " auto_ability_id=[" + auto_ability_id + "]" );
		}
		// For Auto abilities GetReinforcementData searches ReinforceAbilityDatabase. A missing
		// level is reported there, and the null that comes back makes this check throw.
		if( abilityData.GetReinforcementData( auto_ability_level ) == null ) {
            throw new Exception( "オートアビリティの強化データが存在しません. id=" + id + " auto_ability_id=[" + auto_ability_id + "] level=[" + auto_ability_level + "]" );
		}
    }

    internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, System.Type baseClassType = null)
    {
        checkBaseClassType(ref baseClassType);

        if(!isDeclaredOnly) {
            base.Serialize(writer, isDeclaredOnly, baseClassType);
        }
        if (baseClassType != null) {
            return;
        }
        // DatabaseData StartSerialize
        writer.Write((int)id);
        writeStringWithNull(writer, description);
        writer.Write((int)auto_ability_id);
        writer.Write((int)auto_ability_level);
        // DatabaseData EndSerialize
    }

    private static void checkBaseClassType(ref System.Type baseClassType)
    {
        if(baseClassType != null && typeof(EquipAttachAutoAbilityData) == baseClassType) {
            baseClassType = null;
        }
    }

    internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, System.Type baseClassType = null)
    {
        checkBaseClassType(ref baseClassType);
        if(!isDeclaredOnly) {
            base.Deserialize(reader, isDeclaredOnly, baseClassType);
        }
        if (baseClassType != null) {
            return;
        }
        // DatabaseData StartDeserialize
        id = reader.ReadInt32();
        description = readStringWithNull(reader);
        auto_ability_id = reader.ReadInt32();
        auto_ability_level = reader.ReadInt32();
        // DatabaseData EndDeserialize
    }

    /// <summary>
    /// Reads from fixed columns. The description uses the same index-array form as the item names
    /// in ConsumableItemData.
    /// </summary>
    override internal void Deserialize(List<string> columns)
    {
        tryParse( columns, ref id, "id", 1 );
        tryParse( columns, ref description, "description", -1, new int[]{ -1, 2, 3 } );
        tryParse( columns, ref auto_ability_id, "auto_ability_id", 4 );
        tryParse( columns, ref auto_ability_level, "auto_ability_level", 5 );
    }
}
