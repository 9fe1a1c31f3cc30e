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
