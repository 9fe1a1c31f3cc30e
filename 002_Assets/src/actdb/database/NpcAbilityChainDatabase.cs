using System.IO;

/// <summary>
/// モンスター能力チェーンデータベース
/// </summary>

sealed class NpcAbilityChainDatabase : Database<NpcAbilityChainDatabase, NpcAbilityChainData>
{
    /// <summary>
    /// 初期化します.
    /// </summary>
    internal NpcAbilityChainDatabase() : base("npc_ability_chains", 1) {}

    /// <summary>
    /// 初期化後の処理を行います.
    /// </summary>
    public override void AfterSetup() {}

    /// <summary>
    /// モンスター能力チェーンデータを作成します.
    /// </summary>
    /// <param name="reader">Reader.</param>
    internal override DatabaseData Create(BinaryReader reader)
    {
        // The reader is passed with default arguments, so base fields are read before this
        // record's own fields in one pass.
        NpcAbilityChainData data = new NpcAbilityChainData();
        data.Deserialize(reader);

        return data;
    }
}
