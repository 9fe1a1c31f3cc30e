using System.Collections.Generic;

internal static class DataManagerEvent
{
	static readonly HashSet<long> seenEvents = new HashSet<long>();

	/// <summary>再生するイベントのスキップ情報. 一度見たイベントならスキップできる.</summary>
	internal static bool GetSkipData(long eventId)
	{
		bool seen = seenEvents.Contains(eventId);
		seenEvents.Add(eventId);
		return seen;
	}
}
