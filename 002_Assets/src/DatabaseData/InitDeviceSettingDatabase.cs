/*
 * Looks up startup settings for the running device by the name the device reports. A second method
 * falls back to a built-in default when the device has no entry.
 */
using System.IO;

internal sealed class InitDeviceSettingDatabase : Database<InitDeviceSettingDatabase, InitDeviceSettingData>
{
	internal InitDeviceSettingDatabase()
		: base(database:"init_device_settings", version:                     1, sortKeys:"device_name")
	{ }

	internal static InitDeviceSettingData GetDataIncludingUnknown()
	{
		string deviceName = GetDeviceInfo.GetDeviceName();
		InitDeviceSettingData result;
		// A miss is only logged in gray; GetData treats a null result as no entry.
		if (!TryGet(deviceName, out result)) { Debug.ColorLog(UnityColor.gray, "InitDeviceSettingDatabase.GetData 専用のデバイス設定はなかった. deviceName=[" + deviceName + "]"); }
		return result;
	}

	internal static InitDeviceSettingData GetData()
	{
		var result = GetDataIncludingUnknown();
		if (result == null)
		{
			result = InitDeviceSettingData.CreateForUnknown();
		}
		return result;
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		InitDeviceSettingData data = new InitDeviceSettingData();
		data.Deserialize(reader, isDeclaredOnly:false);
		return data;
	}
}
