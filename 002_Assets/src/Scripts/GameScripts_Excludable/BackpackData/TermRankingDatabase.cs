/*
 * Holds TermRankingData rows under "term_rankings", building each one by deserializing a new
 * record from the binary reader.
 */
using System.IO;

internal sealed class TermRankingDatabase : Database<TermRankingDatabase, TermRankingData>
{
	internal TermRankingDatabase()
		: base("term_rankings", 1)
	{
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		TermRankingData termRankingData = new TermRankingData();
		termRankingData.Deserialize(reader);
		return termRankingData;
	}
}
