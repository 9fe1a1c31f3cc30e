/*
 * Holds one named game constant whose value arrives as text together with a type string, and turns
 * it into a typed value after loading. AfterSetup first reads the type string to set ValueType and
 * IsArray, then parses value into the matching cached field. The typed getters check both settings
 * before returning, so reading through the wrong getter throws. Once every database exists, an
 * object_type ending in -id causes the int value or values to be checked as IDs in the named
 * database. ValueToArray and CheckDatabaseId are static helpers that do the same newline splitting
 * and ID check for other callers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

[Serializable]
internal sealed class GameConstantData : DatabaseData
{
#region フィールド
	internal string                      name;
	internal string                      type;
	internal string                object_type;
	/// <summary>
	/// Raw text from the binary or column source; for arrays, the elements are separated by
	/// newlines.
	/// </summary>
	private  string                     value;

	/// <summary>
	/// These caches are filled only by SetupChangeValue and are never written by Serialize, so they
	/// are rebuilt after every load; only the one that matches ValueType and IsArray is set.
	/// </summary>
	[System.NonSerialized] private string stringValue;
	[System.NonSerialized] private int      intValue;
	[System.NonSerialized] private long    longValue;
	[System.NonSerialized] private float  floatValue;
	[System.NonSerialized] private System.TimeSpan timeValue = new System.TimeSpan(0);
	[System.NonSerialized] private string[] stringArray;
	[System.NonSerialized] private  int [] intArray;
	[System.NonSerialized] private  long[] longArray;
	[System.NonSerialized] private float[] floatArray;
#endregion

#region コンストラクタ
	internal GameConstantData() { }
	private GameConstantData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}
#endregion


	private static string[] VALUE_ARRAY_SEPARATORS = new string[] { "\n" };
	private static string   VALUE_ARRAY_TOP       = "array[";
	private static string   VALUE_ARRAY_END       = "]";
	/// <summary>
	/// Suffix that marks object_type as a reference to another database; for example, "foo-id"
	/// names the database "foo".
	/// </summary>
	private static string   OBJECT_TYPE_MASTERDATA = "-id";

	public override void AfterSetup()
	{
		// Order matters: SetupChangeValue switches on the ValueType and IsArray that
		// SetupValueType sets.
		SetupValueType();
		SetupChangeValue();
	}

	internal override void ProcessAfterAllDatabasesCreated()
	{
		// Constants with no object_type need no cross-database check.
		if (string.IsNullOrEmpty(object_type)) { return; }
		if (object_type.EndsWith(OBJECT_TYPE_MASTERDATA))
		{
			// Strips the suffix to get the database name: "foo-id" has length 6, minus 3, which
			// leaves "foo".
			string databaseName = object_type.Substring(0, object_type.Length - OBJECT_TYPE_MASTERDATA.Length);
			int[] idArray;
			// Reading through IntArray or IntValue requires the constant to be of int type; any
			// other type makes CheckType throw here.
			if (IsArray)
			{
				idArray = this.IntArray;
			}
			else
			{
				idArray = new int[]{ this.IntValue };
			}

			CheckDatabaseId(databaseName, idArray, 0, name);	// ここで指定の値がマスターデータに存在してるか検査
		}
		else
		{
			// Any non-empty object_type without the -id suffix is rejected.
			throw new System.Exception("不正なobject_type=[" + object_type + "] name=[" + name + "]");
		}
	}

	private void SetupValueType()
	{
		// For example, "array[int]" counts as an array, while "int" and "array[int" do not.
		IsArray = this.type.StartsWith(VALUE_ARRAY_TOP) && this.type.EndsWith(VALUE_ARRAY_END);
		string realType;
		if (IsArray)
		{
			// Cuts out the element type: for "array[int]" (length 10), it starts at 6 and takes 10
			// - 1 - 6 = 3 characters, giving "int".
			realType = this.type.Substring(VALUE_ARRAY_TOP.Length, this.type.Length - VALUE_ARRAY_END.Length - VALUE_ARRAY_TOP.Length);
		}
		else
		{
			realType = this.type;
		}

		switch (realType)
		{
		case "string": this.ValueType = GameConstantValueType.String; break;
		case "int":    this.ValueType = GameConstantValueType.Int;    break;
		case "long":   this.ValueType = GameConstantValueType.Long;   break;
		case "float":  this.ValueType = GameConstantValueType.Float;  break;
		case "time":   this.ValueType = GameConstantValueType.Time;   break;
		// Type names are matched exactly and case-sensitively; any other name fails setup.
		default: throw new System.Exception("不正なtype=[" + this.type + "] name=[" + name + "]");
		}
	}

	private void SetupChangeValue()
	{
		try
		{
			if (IsArray)
			{
				// StringSplitOptions.None keeps empty entries, so an empty element between two
				// newlines stays in the array and fails numeric parsing.
				string[] arrayString = value.Split(VALUE_ARRAY_SEPARATORS, StringSplitOptions.None);
				// 要素の配置によって値の末尾に改行があることが発生する.
				// そのままだと空値が生まれて中途半端なエラーとなるので、特別な対応として扱う
				if (string.IsNullOrEmpty(arrayString[arrayString.Length-1]))
				{
					// 空値が、最後に１つだけなら対応する.
					// 最初に空値がくるとかは、あまりいい状況ではないけど、見逃す.
					int lengthTmp = arrayString.Length-1;
					// Drops only the single trailing empty entry: "1\n2\n" splits to ["1","2",""]
					// and becomes ["1","2"], and an empty value becomes a zero-length array.
					string[] arrayTmp = new string[lengthTmp];
					System.Array.Copy(arrayString, 0, arrayTmp, 0, lengthTmp);
					arrayString = arrayTmp;
				}

				// There is no Time case for arrays, so an array[time] constant reaches the default
				// case and surfaces as a conversion failure.
				switch (this.ValueType)
				{
				case GameConstantValueType.String:
					this.stringArray = arrayString;
					break;

				case GameConstantValueType.Int:
					int[] intArrayTmp = new int[arrayString.Length];
					for (int i = 0; i < intArrayTmp.Length; ++i){ intArrayTmp[i] = int.Parse(arrayString[i]); }
					this.intArray = intArrayTmp;
					break;

				case GameConstantValueType.Long:
					long[] longArrayTmp = new long[arrayString.Length];
					for (int i = 0; i < longArrayTmp.Length; ++i){ longArrayTmp[i] = long.Parse(arrayString[i]); }
					this.longArray = longArrayTmp;
					break;

				case GameConstantValueType.Float:
					float[] floatArrayTmp = new float[arrayString.Length];
					// Floats parse with the invariant culture, so the decimal separator is a dot
					// whatever the device locale is.
					for (int i = 0; i < floatArrayTmp.Length; ++i){ floatArrayTmp[i] = float.Parse(arrayString[i], System.Globalization.CultureInfo.InvariantCulture); }
					this.floatArray = floatArrayTmp;
					break;

				default: throw new System.Exception("不正なValueType=[" + this.ValueType + "] name=[" + name + "]");
				}
			}
			else
			{
				switch (this.ValueType)
				{
				case GameConstantValueType.String: this.stringValue =            value ; break;
				case GameConstantValueType.Int:    this.intValue    = int.Parse  (value); break;
				case GameConstantValueType.Long:   this.longValue   = long.Parse (value); break;
				case GameConstantValueType.Float:  this.floatValue  = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture); break;
				case GameConstantValueType.Time:   this.timeValue   = System.TimeSpan.Parse(value); break;
				default: throw new System.Exception("不正なValueType=[" + this.ValueType + "] name=[" + name + "]");
				}
			}
		}
		catch (System.Exception e)
		{
			// Every failure above, including the default cases, is rethrown with the name, type
			// and raw value, and the original exception is kept as the inner exception.
			throw new System.Exception("指定された値型へ変換できません. name=[" + name + "] type=[" + type + "] value=[" + value + "]", e);
		}
	}

	private void CheckType(GameConstantValueType valueType, bool isArray)
	{
		// Both the array flag and the element type must match what AfterSetup derived; for
		// example, reading IntValue on an array[int] constant throws.
		if ((this.IsArray != isArray) || (this.ValueType != valueType))
		{
			throw new System.Exception("アクセス型が違います. name=[" + name + "] type=" + valueType + "/" + this.ValueType + " array=" + isArray + "/" + this.IsArray);
		}
	}

	internal static T[] ValueToArray<T>(string value, string managerName, int logId, string logName)
	{
		try
		{
			// Null or empty input returns a zero-length array and skips any ID check.
			if (string.IsNullOrEmpty(value)) return new T[0];

			string[] arrayString = value.Split(VALUE_ARRAY_SEPARATORS, System.StringSplitOptions.None);
			// 要素の配置によって値の末尾に改行があることが発生する.
			// そのままだと空値が生まれて中途半端なエラーとなるので、特別な対応として扱う
			if (string.IsNullOrEmpty(arrayString[arrayString.Length-1]))
			{
				// 空値が、最後に１つだけなら対応する.
				// 最初に空値がくるとかは、あまりいい状況ではないけど、見逃す.
				int lengthTmp = arrayString.Length-1;
				string[] arrayTmp = new string[lengthTmp];
				System.Array.Copy(arrayString, 0, arrayTmp, 0, lengthTmp);
				arrayString = arrayTmp;
			}

			var result = new T[arrayString.Length];
			// Convert.ChangeType converts each string element to T; an element that cannot be
			// converted throws, and the catch below wraps that exception.
			for (int i = 0; i < result.Length; ++i){ result[i] = (T)System.Convert.ChangeType(arrayString[i], typeof(T)); }

			// A null managerName skips the check that each converted value is an existing ID in
			// that database.
			if (managerName != null) { CheckDatabaseId<T>(managerName, result, logId, logName); }
			return result;
		}
		catch (System.Exception e)
		{
			throw new System.Exception("配列へ変換できません. type=" + typeof(T) + " value=[" + value + "] in id=" + logId + " name=[" + logName + "]", e);
		}
	}

	internal static void CheckDatabaseId<T>(string managerName, T[] idnts, int logId, string logName)
	{
		var database = DatabaseManager.GetDatabaseManager(managerName);
		foreach (var idnt in idnts)
		{
			// Throws at the first ID the database does not contain; an empty array passes.
			if (!database.ContainsId(idnt)) { throw new System.Exception("指定IDは存在しません. id=[" + idnt + "] database=[" + managerName + "] in id=" + logId + " name=[" + logName + "]"); }
		}
	}

	/// <summary>
	/// Set once by SetupValueType and read by every typed getter through CheckType.
	/// </summary>
	internal GameConstantValueType ValueType { get; private set; }
	internal bool IsArray { get; private set; }

	internal string StringValue { get { CheckType(GameConstantValueType.String, false); return this.stringValue; } }
	internal int       IntValue { get { CheckType(GameConstantValueType.Int   , false); return this.   intValue; } }
	internal long     LongValue { get { CheckType(GameConstantValueType.Long  , false); return this.  longValue; } }
	internal float   FloatValue { get { CheckType(GameConstantValueType.Float , false); return this. floatValue; } }
	internal System.TimeSpan TimeValue { get { CheckType(GameConstantValueType.Time , false); return this. timeValue; } }
	internal string[] StringArray { get { CheckType(GameConstantValueType.String, true); return this.stringArray; } }
	internal  int [] IntArray     { get { CheckType(GameConstantValueType.Int   , true); return this.   intArray; } }
	internal  long[] LongArray    { get { CheckType(GameConstantValueType.Long  , true); return this.  longArray; } }
	internal float[] FloatArray   { get { CheckType(GameConstantValueType.Float , true); return this. floatArray; } }

	// ==============================================================================================
	// 基本処理

	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly=false, System.Type baseClassType=null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly) { base.Serialize(writer, isDeclaredOnly:isDeclaredOnly, baseClassType:baseClassType); }
		// checkBaseClassType clears baseClassType when it names this class; if a value is still
		// set, a different class level was requested, so this class's own fields are left out.
		if (baseClassType != null) return;
		
		// The field order here must match Deserialize exactly, because the binary stream carries
		// no field names.
		writeStringWithNull(writer, this.name);
		writeStringWithNull(writer, this.type);
		writeStringWithNull(writer, this.object_type);
		writeStringWithNull(writer, this.value);
	}

	private static void checkBaseClassType(ref System.Type baseClassType)
	{
		if ((baseClassType != null) && (typeof(GameConstantData) == baseClassType)) { baseClassType = null; }
	}

	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly=false, System.Type baseClassType=null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly) { base.Deserialize(reader, isDeclaredOnly:isDeclaredOnly, baseClassType:baseClassType); }
		if (baseClassType != null) return;

		this.name = readStringWithNull(reader);
		this.type = readStringWithNull(reader);
		this.object_type = readStringWithNull(reader);
		this.value = readStringWithNull(reader);
	}

	internal override void Deserialize(List<string> columns)
	{
		// Only the four stored fields are read here; the typed caches are derived later, in
		// AfterSetup.
		tryParse(columns, ref name     ,  "name"     , 2);
		tryParse(columns, ref type     ,  "type"     , 3);
		tryParse(columns, ref object_type, "object_type", 4);
		tryParse(columns, ref value    ,  "value"    , 5);
	}
}
