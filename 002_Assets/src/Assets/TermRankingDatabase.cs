/*
 * Looks up ranking-period records by server time. GetNowData returns the highest-priority record
 * whose window, from preStartAt up to but excluding postEndAt, contains the current time.
 * GetPreData returns the record named by that record's prev_id or, when no record is current, the
 * one with the latest postEndAt that has already passed.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// ランキング施策用期間データベース
/// </summary>
internal sealed class TermRankingDatabase : Database<TermRankingDatabase, TermRankingData>
{
	internal TermRankingDatabase() : base("term_rankings", 1)
	{}

	internal static TermRankingData GetNowData(int debugDataId)
	{
		TermRankingData buf = null;
		DateTime now = GameManager.ServerTime;
		foreach (TermRankingData data in AllData)
		{
			if (data.preStartAt <= now && now < data.postEndAt)
			{
				// Only a strictly higher priority replaces the held record, so on a tie the
				// earlier record in AllData wins.
				if (buf == null || buf.priority < data.priority)
				{
					buf = data;
				}
			}
		}
		return buf;
	}

	internal static TermRankingData GetPreData()
	{
		TermRankingData buf = null;
		TermRankingData data = GetNowData(0);
		if (data != null)
		{
			// A prev_id equal to InvalidId leaves the result null.
			if (data.prev_id != GlobalDefinition.InvalidId)
			{
				buf = Get(data.prev_id);
			}
		}
		else
		{
			DateTime now = GameManager.ServerTime;
			foreach (TermRankingData d in AllData)
			{
				if (d.postEndAt <= now)
				{
					if (buf == null || buf.postEndAt < d.postEndAt)
					{
						buf = d;
					}
				}
			}
		}
		return buf;
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		TermRankingData data = new TermRankingData();
		data.Deserialize(reader);
		return data;
	}
}
