using System.Collections.Generic;

namespace RAIN.Action
{
	public class ActionContext
	{
		private readonly Dictionary<string, object> items = new Dictionary<string, object>();

		public ActionContext()
		{
		}

		/// <summary>The value stored under the name, or the type's default if none of that type is stored.</summary>
		public T GetContextItem<T>(string itemName)
		{
			object value;
			if (itemName != null && this.items.TryGetValue(itemName, out value) && value is T)
			{
				return (T)value;
			}
			return default(T);
		}

		public void SetContextItem<T>(string itemName, T value)
		{
			if (itemName == null)
			{
				return;
			}
			this.items[itemName] = value;
		}
	}
}
