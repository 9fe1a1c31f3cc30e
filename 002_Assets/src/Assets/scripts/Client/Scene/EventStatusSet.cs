// EventStatusSet (missing from the first commit, written from its caller MissionResultEventContent): an older name
// for the player's event statuses. Its Item is what GameManager.EventStatuses.GetListItemAtType gives
// (an EventStatusData), seen through the one thing the caller reads.
internal static class EventStatusSet
{
	internal sealed class Item
	{
		private readonly EventStatusData data;

		private Item(EventStatusData data)
		{
			this.data = data;
		}

		/// <summary>見終わったイベントか</summary>
		internal bool IsCleared
		{
			get { return data != null && data.IsCleared; }
		}

		public static implicit operator Item(EventStatusData data)
		{
			return new Item(data);
		}
	}
}
