/*
 * Maps text identifiers to localized strings and lets enum values fetch their name, description or
 * reason text through attributes. Each extension reads the string attached to the enum value and
 * passes it as an identifier to TextDatabase.Change, which returns the text of the TextData record
 * that Get returns for it. Change returns the identifier itself whenever it does not look it up:
 * outside play mode, before the table instance exists, or when the absence check is on and the
 * identifier is missing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>名称テキストの属性</summary>
internal class NameTextAttribute : StringValueAttributeBase
{
	internal NameTextAttribute(string str) : base(str) { }
}

/// <summary>説明テキストの属性</summary>
internal class DescriptionTextAttribute : StringValueAttributeBase
{
	internal DescriptionTextAttribute(string str) : base(str) { }
}

/// <summary>理由テキストの属性</summary>
internal class ReasonTextAttribute : StringValueAttributeBase
{
	internal ReasonTextAttribute(string str) : base(str) { }
}

/// <summary>Enum拡張: 名称テキスト取得</summary>
internal static class TextDataAttributeExtensions
{
	/// <summary>テキスト名称を取得</summary>
	internal static string GetNameText(this System.Enum enumValue)
	{
		string text = StringValueAttributeBase.Get<NameTextAttribute>(enumValue);
		return TextDatabase.Change(text);
	}
	/// <summary>テキスト説明を取得</summary>
	internal static string GetDescriptionText(this System.Enum enumValue)
	{
		string text = StringValueAttributeBase.Get<DescriptionTextAttribute>(enumValue);
		return TextDatabase.Change(text);
	}
	/// <summary>テキスト理由を取得</summary>
	internal static string GetReasonText(this System.Enum enumValue)
	{
		// Unlike the name and description lookups, this passes true to Get and returns null
		// without a lookup when Get yields null.
		string text = StringValueAttributeBase.Get<ReasonTextAttribute>(enumValue, true);
		return (text != null) ? TextDatabase.Change(text) : null;
	}
}

/// <summary>テキスト用DB要素</summary>
[System.Serializable]
internal sealed class TextData : DatabaseData
{
	/// <summary>テキストのIDENT</summary>
	internal string key;

	/// <summary>テキスト</summary>
	[LocalizationField]
	internal string text;

	/// <summary>コンストラクタ</summary>
	internal TextData()
	{
	}

	/// <summary>コンストラクタ</summary>
	TextData(System.Runtime.Serialization.SerializationInfo info,
		System.Runtime.Serialization.StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	/// <summary>全てのデータをセットアップした直後に呼ばれる処理</summary>
	public override void AfterSetup()
	{
	}

	/// <summary>バイナリシリアライズ</summary>
	internal override void Serialize(System.IO.BinaryWriter writer, bool isDeclaredOnly = false, System.Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		if (baseClassType != null)
			return;

		writeStringWithNull(writer, key);
		writeStringWithNull(writer, text);
	}

	static void checkBaseClassType(ref System.Type baseClassType)
	{
		if (baseClassType != null
			&& typeof(TextData) == baseClassType)
		{
			baseClassType = null;
		}
	}

	/// <summary>バイナリデシリアライズ</summary>
	internal override void Deserialize(System.IO.BinaryReader reader, bool isDeclaredOnly = false, System.Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		if (baseClassType != null)
			return;

		this.key = readStringWithNull(reader);
		this.text = readStringWithNull(reader);
	}

	/// <summary>CSVデシリアライズ</summary>
	internal override void Deserialize(List<string> columns)
	{
		tryParse(columns, ref this.key, "key", 1);
		tryParse(columns, ref this.text, "text", -1, new int[] { -1, 3, 4 });
	}
}

/// <summary>テキスト用DBマネージャ</summary>
internal sealed class TextDatabase : Database<TextDatabase, TextData>
{
	internal TextDatabase() : base("texts", 1, nameof(TextData.key))
	{
	}

	/// <summary>IDが指定テキストを返却</summary>
	internal static string Change(string idnt)
	{
		// Passes a null context, so any error log is not tied to an object.
		return Change(idnt, null);
	}

	/// <summary>IDが指定テキストを返却</summary>
	internal static string Change(string idnt, Object context)
	{
		// 初期化されていない
		if (!Application.isPlaying)
		{
			// Example: calling Change("X") in the editor outside play mode logs an error and
			// returns "X" unchanged. The context is handed to Debug.LogError only so the console
			// can link the message to that object.
			Debug.LogError("プレイ中以外はテキスト変換できません. idnt=[" + idnt + "]", context);
			return idnt;
		}
		else if (!IsExistInstance)
		{
			// When no table instance exists yet, the identifier is returned as it is, after
			// logging.
			Debug.LogError("初期化されていません. idnt=[" + idnt + "]", context);
			return idnt;
		}

		// 指定IDのデータが見つからない
		if (DatabaseDefinition.CHECK_ABSENCE_TEXT
			&& !ContainsId(idnt))
		{
			// LOG_ABSENCE_TEXT only controls this log; a missing identifier is returned unchanged
			// either way.
			if (DatabaseDefinition.LOG_ABSENCE_TEXT)
			{
				Debug.LogError("TEXT_CHANGE: 指定IDのテキストはありません. idnt=[" + idnt + "]", context);
			}
			return idnt;
		}

		// テキスト取得
		TextData data = TextDatabase.Get(idnt);
		// When CHECK_ABSENCE_TEXT is off, the earlier check is skipped and the identifier reaches
		// Get directly.
		var localized = data.text;
		return localized;
	}

	/// <summary>バイナリから生成</summary>
	internal override DatabaseData Create(System.IO.BinaryReader reader)
	{
		var data = new TextData();
		data.Deserialize(reader);
		return data;
	}
}
