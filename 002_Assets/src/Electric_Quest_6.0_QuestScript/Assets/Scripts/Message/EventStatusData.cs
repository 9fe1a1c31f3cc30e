using System;

[Serializable]
internal sealed class EventStatusData : DataBasis
{
	internal static readonly string KEY_NAME = "event_id";

	internal long event_id;
	internal UnixTimeForServer cleared_at;
	internal int result = GlobalDefinition.INVALID_ID;

	internal EventStatusData()
	{
	}

	/// <summary>まだクリアしていないイベント</summary>
	internal EventStatusData(long eventId)
	{
		this.event_id = eventId;
	}

	/// <summary>クリアしたイベント</summary>
	internal EventStatusData(long eventId, DateTime clearedAt, int result)
	{
		this.event_id = eventId;
		this.cleared_at = new UnixTimeForServer(clearedAt);
		this.result = result;
	}

	internal bool IsCleared
	{
		get { return this.cleared_at != null && this.cleared_at.ToInt64() > 0; }
	}

	/// <summary>最後にクリアした時の結果</summary>
	internal int LastResult
	{
		get { return this.result; }
	}
}
