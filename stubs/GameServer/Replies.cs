// Part of the game server stand-in: the shape of each reply, read by reflection from the Game assembly.
// Every message class has a static URL "//{0}/{1}/<feature>/<action>" and, when it reads a reply, a nested
// MessageRecieveData; the client fills that class from the reply with JsonUtility.JsonToObject, which wants
// every serialized field (the type's own instance fields that are neither compiler-made nor [NonSerialized]).
// The reply carries each such field: the user's kept value when the field names one (at the top and inside
// the user's own record, type UserData), else a plain value of the field's type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;

internal sealed class Replies
{
	private const int MAX_DEPTH = 8;

	private readonly Dictionary<string, Type> receiveTypes = new Dictionary<string, Type>();

	internal Assembly GameAssembly { get; private set; }

	internal Replies()
	{
		this.GameAssembly = Assembly.Load("Game");
		Type[] types;
		try
		{
			types = this.GameAssembly.GetTypes();
		}
		catch (ReflectionTypeLoadException e)
		{
			types = e.Types.Where(t => t != null).ToArray();
		}
		foreach (Type type in types)
		{
			FieldInfo url = type.GetField("URL", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			if (url == null || url.FieldType != typeof(string))
			{
				continue;
			}
			string text = url.GetValue(null) as string;
			const string head = "//{0}/{1}/";
			if (text == null || !text.StartsWith(head, StringComparison.Ordinal))
			{
				continue;
			}
			string route = text.Substring(head.Length);
			Type receive = type.GetNestedType("MessageRecieveData", BindingFlags.Public | BindingFlags.NonPublic);
			if (receive != null || !this.receiveTypes.ContainsKey(route))
			{
				this.receiveTypes[route] = receive;
			}
		}
		Console.WriteLine("GameServer knows " + this.receiveTypes.Count + " messages");
	}

	/// <summary>返答にメッセージの受信データのフィールドを入れる</summary>
	internal void Fill(string route, JsonObject reply, Dictionary<string, JsonNode> now, Dictionary<string, JsonNode> record)
	{
		Type receive;
		if (!this.receiveTypes.TryGetValue(route, out receive) || receive == null)
		{
			return;
		}
		foreach (FieldInfo field in SerializedFields(receive))
		{
			if (reply.ContainsKey(field.Name))
			{
				continue;
			}
			reply[field.Name] = Value(field.FieldType, field.Name, now, record, 0);
		}
	}

	/// <summary>ゲームの型 typeName の既定値のオブジェクト (すべてのフィールド入り)</summary>
	internal JsonObject Blank(string typeName)
	{
		return (JsonObject)Value(this.GameAssembly.GetType(typeName), null, null, null, 0);
	}

	/// <summary>返答の受信データの型 (なければ null)</summary>
	internal Type ReceiveType(string route)
	{
		Type receive;
		return this.receiveTypes.TryGetValue(route, out receive) ? receive : null;
	}

	/// <summary>型のオブジェクト: 各フィールドは値の表 (フィールド名 -> 値) から, なければ型の素の値</summary>
	internal JsonObject Build(Type type, Dictionary<string, JsonNode> values)
	{
		var json = new JsonObject();
		foreach (FieldInfo field in SerializedFields(type))
		{
			json[field.Name] = Value(field.FieldType, field.Name, null, values, 1);
		}
		return json;
	}

	/// <summary>ゲームの型 (名前) の値を、あるユーザーの記録から作る</summary>
	internal JsonNode Make(string typeName, Dictionary<string, JsonNode> record)
	{
		return Value(this.GameAssembly.GetType(typeName), null, null, record, 0);
	}

	internal static IEnumerable<FieldInfo> SerializedFields(Type type)
	{
		foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			if (field.IsDefined(typeof(CompilerGeneratedAttribute), false) || field.IsNotSerialized)
			{
				continue;
			}
			yield return field;
		}
	}

	private JsonNode Value(Type type, string name, Dictionary<string, JsonNode> now, Dictionary<string, JsonNode> record, int depth)
	{
		JsonNode kept;
		if (name != null && now != null && now.TryGetValue(name, out kept) && Fits(type, kept))
		{
			return kept == null ? null : kept.DeepClone();
		}
		if (name != null && record != null && record.TryGetValue(name, out kept) && Fits(type, kept))
		{
			return kept == null ? null : kept.DeepClone();
		}

		Type underlying = Nullable.GetUnderlyingType(type);
		if (underlying != null)
		{
			type = underlying;
		}
		if (type.IsEnum)
		{
			return FirstEnumValue(type);
		}
		if (IsJsonConvertible(type))
		{
			// UnixTime 系: 秒
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}
		if (type == typeof(string))
		{
			return string.Empty;
		}
		if (type == typeof(bool))
		{
			return false;
		}
		if (type.IsPrimitive || type == typeof(decimal))
		{
			return 0;
		}
		if (typeof(IDictionary).IsAssignableFrom(type))
		{
			return new JsonObject();
		}
		if (typeof(IList).IsAssignableFrom(type))
		{
			return new JsonArray();
		}
		if (depth >= MAX_DEPTH)
		{
			return null;
		}
		// クラス: そのフィールドすべて. ユーザー自身の記録 (UserData, 自分のレイドの状態, プロフィール) には覚えた値を入れる.
		Dictionary<string, JsonNode> inner = type.Name == "UserData" || type.Name == "RaidUserStatusData" || type.Name == "UserProfileData" ? record : null;
		var json = new JsonObject();
		foreach (FieldInfo field in SerializedFields(type))
		{
			json[field.Name] = Value(field.FieldType, field.Name, null, inner, depth + 1);
		}
		return json;
	}

	/// <summary>覚えた値がフィールドの型に合うか</summary>
	private static bool Fits(Type type, JsonNode value)
	{
		Type underlying = Nullable.GetUnderlyingType(type);
		if (value == null)
		{
			return !type.IsValueType || underlying != null;
		}
		type = underlying ?? type;
		if (value is JsonObject)
		{
			return !type.IsPrimitive && !type.IsEnum && type != typeof(string) && !IsJsonConvertible(type) && !typeof(IList).IsAssignableFrom(type);
		}
		if (value is JsonArray)
		{
			return typeof(IList).IsAssignableFrom(type);
		}
		JsonValueKind kind = value.GetValueKind();
		if (type == typeof(string))
		{
			return kind == JsonValueKind.String;
		}
		if (type == typeof(bool))
		{
			return kind == JsonValueKind.True || kind == JsonValueKind.False;
		}
		if (type.IsPrimitive || type.IsEnum || IsJsonConvertible(type))
		{
			// 数 (覚えた int/long も; JsonValue の TryGetValue<double> は int の値を double と認めない)
			return kind == JsonValueKind.Number;
		}
		return false;
	}

	private static bool IsJsonConvertible(Type type)
	{
		return type.GetInterfaces().Any(i => i.Name == "IJsonConvertible");
	}

	private static JsonNode FirstEnumValue(Type type)
	{
		foreach (object value in Enum.GetValues(type))
		{
			long number = Convert.ToInt64(value);
			if (number >= 0)
			{
				return number;
			}
		}
		return 0;
	}
}
