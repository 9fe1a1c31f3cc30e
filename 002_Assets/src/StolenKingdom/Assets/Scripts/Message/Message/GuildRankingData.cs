// GuildRankingData (missing from the first commit, written from its caller): a line of guild/get_ranking ("guilds").
// No caller reads a field of it (the guild ranking screen is missing as well).
using System;

/// <summary>
/// ギルドランキングの 1 行
/// </summary>
[Serializable]
internal class GuildRankingData : DataBasis
{
}
