/*
 * Registers the ability_effect_prefabs table, passing the field name key as an extra argument that
 * the other tables here omit, and builds rows through full binary Deserialize.
 */
using System.IO;

internal sealed class AbilityEffectPrefabDatabase : Database<AbilityEffectPrefabDatabase, AbilityEffectPrefabData>
{
	internal AbilityEffectPrefabDatabase() : base("ability_effect_prefabs", 1, "key") { }

	internal override DatabaseData Create(BinaryReader reader)
	{
		var d = new AbilityEffectPrefabData();
		d.Deserialize(reader);
		return d;
	}
}
