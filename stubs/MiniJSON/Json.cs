// Stand-in for MiniJSONForFlavum.Json (the MiniJSON library shipped with the game, not in the project):
// hands the JSON work to System.Text.Json. Decodes to Dictionary<string, object>, List<object>, string,
// long, double, bool and null, as MiniJSON does; encodes the same shapes (and enums, other numbers).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJSONForFlavum
{
	public static class Json
	{
		[ThreadStatic]
		private static bool lastDecodeSuccessful;

		public static bool LastDecodeSuccessful()
		{
			return lastDecodeSuccessful;
		}

		public static object Deserialize(string json)
		{
			lastDecodeSuccessful = false;
			if (json == null)
			{
				return null;
			}
			try
			{
				using (JsonDocument document = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
				{
					object value = ToObject(document.RootElement);
					lastDecodeSuccessful = true;
					return value;
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static object ToObject(JsonElement element)
		{
			switch (element.ValueKind)
			{
			case JsonValueKind.Object:
				var dictionary = new Dictionary<string, object>();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					dictionary[property.Name] = ToObject(property.Value);
				}
				return dictionary;
			case JsonValueKind.Array:
				var list = new List<object>();
				foreach (JsonElement item in element.EnumerateArray())
				{
					list.Add(ToObject(item));
				}
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				long l;
				if (element.TryGetInt64(out l))
				{
					return l;
				}
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			try
			{
				using (var stream = new MemoryStream())
				{
					using (var writer = new Utf8JsonWriter(stream))
					{
						Write(writer, obj);
					}
					return Encoding.UTF8.GetString(stream.ToArray());
				}
			}
			catch (Exception)
			{
				return null;
			}
		}

		private static void Write(Utf8JsonWriter writer, object value)
		{
			if (value == null)
			{
				writer.WriteNullValue();
			}
			else if (value is string s)
			{
				writer.WriteStringValue(s);
			}
			else if (value is bool b)
			{
				writer.WriteBooleanValue(b);
			}
			else if (value is IDictionary dictionary)
			{
				writer.WriteStartObject();
				foreach (DictionaryEntry entry in dictionary)
				{
					writer.WritePropertyName(entry.Key.ToString());
					Write(writer, entry.Value);
				}
				writer.WriteEndObject();
			}
			else if (value is IList list)
			{
				writer.WriteStartArray();
				foreach (object item in list)
				{
					Write(writer, item);
				}
				writer.WriteEndArray();
			}
			else if (value is char c)
			{
				writer.WriteStringValue(c.ToString());
			}
			else if (value is Enum)
			{
				writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
			}
			else if (value is float || value is double || value is decimal)
			{
				writer.WriteNumberValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
			}
			else if (value is ulong ul)
			{
				writer.WriteNumberValue(ul);
			}
			else if (value is IConvertible && value.GetType().IsPrimitive)
			{
				writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
			}
			else
			{
				writer.WriteStringValue(value.ToString());
			}
		}
	}
}
