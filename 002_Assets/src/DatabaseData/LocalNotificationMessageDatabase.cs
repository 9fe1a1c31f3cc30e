/*
 * Finds notification message records by scanning all loaded data. It returns either the first
 * match on type, timing and target, or every record of one kind.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class LocalNotificationMessageDatabase : Database<LocalNotificationMessageDatabase, LocalNotificationMessageData>
{
	internal LocalNotificationMessageDatabase()
		: base(database:"local_notification_messages", version:1)
	{ }

	/// <summary>
	/// Invoke登録時などに利用。
	/// </summary>
	internal static LocalNotificationMessageData GetData(int type, int timing, int target_id)
	{
		LocalNotificationMessageData result = null;
		foreach (var data in AllData)
		{
			// Returns the first match in AllData order, or null when no record matches all three
			// fields.
			if ((data.type == type) && (data.timing == timing) && (data.target_id == target_id))
			{
				result = data;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// 起動時の掃除などにつかう。
	/// </summary>
	internal static List<LocalNotificationMessageData> GetDatas(LocalNotificationMessageData.NotificationType type)
	{
		// A new list is built on each call; it is empty when no record has that type.
		List<LocalNotificationMessageData> result = new List<LocalNotificationMessageData>();
		foreach (var data in AllData)
		{
			if (data.type == (int)type) { result.Add(data); }
		}
		return result;
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		LocalNotificationMessageData data = new LocalNotificationMessageData();
		data.Deserialize(reader, isDeclaredOnly:false);
		return data;
	}
}
