/*
 * Loads auto-ability attachment records from the binary stream, and overrides AfterSetup so that
 * it does nothing at the database level.
 */
using System.IO;

/// <summary>
/// 装備アイテムに対するオートアビリティ付加機能
/// </summary>
sealed internal class EquipAttachAutoAbilityDatabase : Database<EquipAttachAutoAbilityDatabase, EquipAttachAutoAbilityData>
{
	internal EquipAttachAutoAbilityDatabase() : base( "equip_attach_auto_abilities", 1 ) {
	}

    override public void AfterSetup()
    {
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		EquipAttachAutoAbilityData data = new EquipAttachAutoAbilityData();
		data.Deserialize(reader);
		return data;
	}
}
