/*
 * Holds per-device startup settings: graphics quality, shadow mode, the event talk animation mode
 * and an optional text key for a deprecation notice. AfterSetup turns the key into display text
 * through TextDatabase. When device_name is empty, AfterSetup only logs and does not throw.
 * CreateForUnknown builds a default record for devices with no entry and runs the same AfterSetup.
 * The three enum fields are stored as 32-bit integers when writing and when reading.
 */
using Donuts.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using MP;

[Serializable]
internal sealed class InitDeviceSettingData : DatabaseData
{
	#region フィールド
	internal string device_name;
	internal string deprecation_text_key;
	internal GraphicsQuality graphics_quality;
	internal GraphicsShadow graphics_shadow;
	internal MPInitType event_talk_animation;
	#endregion

	#region コンストラクタ
	internal InitDeviceSettingData() { }
	private InitDeviceSettingData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}
	#endregion

	#region non serialize
	/// <summary>
	/// Derived from deprecation_text_key in AfterSetup; stays null when the key is null or empty.
	/// </summary>
	[NonSerialized] internal string deprecation_text;
	#endregion

	public override void AfterSetup()
	{
		if (!string.IsNullOrEmpty(this.deprecation_text_key))
		{
			this.deprecation_text = TextDatabase.Change(this.deprecation_text_key);
		}
		if (string.IsNullOrEmpty(this.device_name))
		{
			// This is only a red log, so a record with no device_name still loads.
			Debug.ColorLog(UnityColor.red, "device_name が空です. device_name=[" + device_name + "]");
		}
	}

	/// <summary>
	/// INIT_DEVICE_SETTING_TABLE には、登録されていない（未定義の）機種用のデータ。
	/// </summary>
	internal static InitDeviceSettingData CreateForUnknown()
	{
		// Builds a new instance on every call, so callers never share the result.
		InitDeviceSettingData result = new InitDeviceSettingData();
		result.device_name = "auto create for unknown on Android";
		// With a null key, AfterSetup leaves deprecation_text unset, so the default record shows
		// no deprecation notice.
		result.deprecation_text_key = null;
		result.graphics_quality = GraphicsQuality.Normal;
		result.graphics_shadow = GraphicsShadow.Round;
		result.event_talk_animation = MPInitType.MPOffSettingOff;
		result.AfterSetup();

		return result;
	}

	// ==============================================================================================
	// 基本処理

	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly=false, System.Type baseClassType=null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly) { base.Serialize(writer, isDeclaredOnly:isDeclaredOnly, baseClassType:baseClassType); }
		if (baseClassType != null) return;
		
		writeStringWithNull(writer, this.device_name);
		writeStringWithNull(writer, this.deprecation_text_key);
		// Each enum is written as its underlying int value, and Deserialize casts the int back, so
		// renumbering enum members changes what the stored numbers mean.
		writer.Write((int)System.Convert.ChangeType(this.graphics_quality, typeof(int)));
		writer.Write((int)System.Convert.ChangeType(this.graphics_shadow, typeof(int)));
		writer.Write((int)System.Convert.ChangeType(this.event_talk_animation, typeof(int)));
	}

	private static void checkBaseClassType(ref System.Type baseClassType)
	{
		if ((baseClassType != null) && (typeof(InitDeviceSettingData) == baseClassType)) { baseClassType = null; }
	}

	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly=false, System.Type baseClassType=null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly) { base.Deserialize(reader, isDeclaredOnly:isDeclaredOnly, baseClassType:baseClassType); }
		if (baseClassType != null) return;

		this.device_name = readStringWithNull(reader);
		this.deprecation_text_key = readStringWithNull(reader);
		this.graphics_quality = (GraphicsQuality)reader.ReadInt32();
		this.graphics_shadow = (GraphicsShadow)reader.ReadInt32();
		this.event_talk_animation = (MPInitType)reader.ReadInt32();
	}

	internal override void Deserialize(List<string> columns)
	{
		int tempInt32 = 0;	// 色々使いまわししてるので、まぁまぁ強引に変える
		tryParse(columns, ref device_name, "device_name", 1);
		tryParse(columns, ref deprecation_text_key, "deprecation_text_key", 2);
		// One temporary int is reused for the three enum columns 3, 4 and 5, and each value is
		// cast to its enum right after parsing.
		tryParse(columns, ref tempInt32, "tempInt32", 3); this.graphics_quality = (GraphicsQuality)tempInt32;
		tryParse(columns, ref tempInt32, "tempInt32", 4); this.graphics_shadow = (GraphicsShadow)tempInt32;
		tryParse(columns, ref tempInt32, "tempInt32", 5); this.event_talk_animation = (MPInitType)tempInt32;
	}
}
