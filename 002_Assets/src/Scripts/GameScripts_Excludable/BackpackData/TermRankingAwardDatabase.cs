/*
 * Holds TermRankingAwardData rows under "term_ranking_awards", building each one by deserializing
 * a new record from the binary reader.
 */
using System.IO;

internal sealed class TermRankingAwardDatabase : Database<TermRankingAwardDatabase, TermRankingAwardData>
{
    internal TermRankingAwardDatabase()
        : base("term_ranking_awards", 1)
    {
    }

    internal override DatabaseData Create(BinaryReader reader)
    {
        TermRankingAwardData spTermRankingAwardData = new TermRankingAwardData();
        spTermRankingAwardData.Deserialize(reader);
        return spTermRankingAwardData;
    }
}
