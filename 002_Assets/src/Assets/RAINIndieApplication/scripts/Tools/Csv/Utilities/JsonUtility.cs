/*
 * Converts between typed objects and generic JSON-shaped trees made of IList, IDictionary and
 * primitive values, walking both ways by reflection and recursion. JsonToObject picks a branch by
 * target type (list or array, dictionary, class or primitive leaf) and recurses into elements,
 * values and fields. On failure it logs a warning and returns false rather than throwing.
 * ObjectToJson mirrors those branches to build List<object> and Dictionary<string, object> trees,
 * but it throws on unsupported input. Both directions get fields from MakeFieldList, whose
 * per-type cache IsCached controls, and DumpJson logs a tree with indentation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using INT = System.Int64;
using UINT = System.UInt64;
using REAL = System.Double;

/// <summary>
/// JSON的なデータをクラスへの復元を行うユーティリティ
/// </summary>
internal static class JsonUtility
{
    /// <summary>
    /// cacheFieldList is non-null only while isCached is true; MakeFieldList checks the flag before
    /// reading it.
    /// </summary>
    private static bool isCached;
    private static Dictionary<Type, List<FieldInfo>> cacheFieldList;
    /// <summary>
    /// Unity rich-text color tags that wrap every message from this class's log helpers.
    /// </summary>
    private static readonly string LOG_DECORATION_TOP = "<color=green>";
    private static readonly string LOG_DECORATION_END = "</color>";

    // =================================================================================
    // 復元処理
    // =================================================================================
    /// <summary>
    /// JSONで作った値をクラスに変換する
    /// </summary>
    /// <param name="t">クラス型</param>
    /// <param name="result">返却されるオブジェクト</param>
    /// <param name="serializable">「Serializable属性」を持っている必要ならtrue ケースを減らしたいのでデフォルトはfalse</param>
    /// <param name="data">JSONのデシリアライズされた値</param>
    /// <returns></returns>
    internal static bool JsonToObject(Type t, out object result, bool serializable, object data)
    {
        // The out parameter is assigned before anything can fail, so every return path leaves it
        // defined.
        result = null;
        try
        {
            if (t == null)
            {
                LogWarning("JsonToObject: null type");
                return false;
            }

            // let's set default
            var defaultValue = Utility.GetDefaultValue(t);
            // From here on, any failure returns false with result still holding the type's default
            // value rather than a half-built object.
            result = defaultValue;

            // フィールドのシリアライズ対象判定
            if (serializable && !t.IsSerializable)
            {
                LogWarning("JsonToObject: not Serializable type=" + t.ToString());
                return (false);
            }

            // if token is null
            if (data == null)
            {
                // 参照型ならnullのまま成功とする
                if (Utility.IsReferenceType(t))
                {
                    return (true);
                }
                // 値型にnullは入らない
                else
                {
                    LogWarning("JsonToObject: value-type json is null");
                    return (false);
                }
            }

            // 配列形式
            var dataType = t;
            // The list check comes before the dictionary and class checks, so arrays and List<T>
            // both end up here.
            if (typeof(IList).IsAssignableFrom(dataType))
            {
                var value = data as IList;
                if (value == null)
                {
                    LogWarning("JsonToObject: array data is not IList type=" + dataType);
                    return false;
                }

                // new Array
                bool isArray = dataType.IsArray;
                if (isArray && dataType.GetArrayRank() != 1)
                {
                    LogWarning("JsonToObject: not supported array rank=" + dataType.GetArrayRank() + " type=" + dataType);
                    return false;
                }
                var constructor = dataType.GetConstructors()[0];
                // An array is created at full length and filled by index. Other lists are created
                // with no arguments and filled by Add.
                var arrayAf = (isArray ? new object[] { value.Count } : null);
                var list = (IList)constructor.Invoke(arrayAf);

                // get type
                Type itemType = (isArray ? dataType.GetElementType() : dataType.GetGenericArguments()[0]);

                // add item
                var length = value.Count;
                for (int i = 0; i < length; ++i)
                {
                    var item = value[i];

                    object itemValue;
                    // Any element that fails to convert fails the whole list, and the index of
                    // that element is logged.
                    if (!JsonToObject(itemType, out itemValue, serializable, item))
                    {
                        LogWarning("JsonToObject: wrong list item index=" + i + " itemType=" + itemType + " listType=" + dataType);
                        return (false);
                    }

                    if (isArray)
                    {
                        list[i] = itemValue;
                    }
                    else
                    {
                        list.Add(itemValue);
                    }
                }

                result = list;
            }
            // 辞書形式
            else if (typeof(IDictionary).IsAssignableFrom(dataType))
            {
                var value = data as IDictionary;
                if (value == null)
                {
                    LogWarning("JsonToObject: class data is not IDictionary type=" + dataType);
                    return false;
                }

                // new Dictionary
                var generic = dataType.GetGenericArguments();
                // A non-generic dictionary such as Hashtable has no generic arguments. This throw
                // is caught by the outer catch, so the call still returns false.
                if (generic.Length != 2)
                {
                    throw new Exception("JsonToObject: not supported dictionary generic argument count=" + generic.Length + " type=" + dataType);
                }
                var keyType = generic[0];
                var valueType = generic[1];

                var constructor = dataType.GetConstructors()[0];
                var dictionary = (IDictionary)constructor.Invoke(null);

                // add key-value
                foreach (DictionaryEntry pair in value)
                {
                    var pairKeyValue = pair.Key;
                    // Keys go through Convert.ChangeType with the current culture. A JSON key "5"
                    // becomes int 5 for a Dictionary<int, T>.
                    var keyValue = Convert.ChangeType(pairKeyValue, keyType);
                    var pairValueValue = pair.Value;

                    object valueValue;
                    if (!JsonToObject(valueType, out valueValue, serializable, pairValueValue))
                    {
                        LogWarning("JsonToObject: wrong dictionary value key=[" + pairKeyValue + "] valueType=" + valueType + " dicType=" + dataType);
                        return false;
                    }

                    // If two source keys convert to the same key, as "01" and "1" both do to int
                    // 1, Add throws and the call returns false.
                    dictionary.Add(keyValue, valueValue);
                }

                result = dictionary;
            }
            // クラス形式
            else if (!IsPrimitiveType(dataType))
            {
                // フィールドリスト
                var value = data as IDictionary;
                if (value == null)
                {
                    LogWarning("JsonToObject: class data is not IDictionary type=" + dataType);
                    return false;
                }

                // インスタンス生成
                var createType = dataType;
                // Passing true lets a non-public parameterless constructor be used.
                var instance = Activator.CreateInstance(createType, true);
                var fieldList = MakeFieldList(createType);

                // フィールド毎に対応する値に復元して、インスタンスに挿入
                foreach (var field in fieldList)
                {
                    var fieldType = field.FieldType;
                    var fieldName = field.Name;
                    var jsonName = createType.ToString() + "." + fieldName;

                    object fieldValue;
                    // Each field is read by its exact name through the key overload, so a missing
                    // key fails the whole object.
                    if (!JsonToObject(fieldType, out fieldValue, serializable, value, fieldName))
                    {
                        LogWarning("JsonToObject: wrong class field value name=" + jsonName + " type=" + fieldType);
                        return false;
                    }
                    // Nullableの場合は値をNullableに包んでから代入する
                    else if (Utility.IsNullable(fieldType) && fieldValue != null)
                    {
                        var constructor = fieldType.GetConstructors();
                        fieldValue = constructor[0].Invoke(new object[] { fieldValue });
                    }
                    field.SetValue(instance, fieldValue);
                }
                // Only DataBasis instances get AfterSetup, and only after every field has been
                // set.
                if (instance is DataBasis) { ((DataBasis)instance).AfterSetup(); }

                // 値の返却
                result = instance;
            }
            // プリミティブ型
            else
            {
                // Nullable の場合はBaseを指定してみる
                if (Utility.IsNullable(dataType)) { dataType = Nullable.GetUnderlyingType(dataType); }
                // EnumならUnderlyingType
                if (dataType.IsEnum) { dataType = Enum.GetUnderlyingType(dataType); }

                // 復元
                var valueType = data.GetType();
                // The constructor must take exactly the runtime type of data. String data needs a
                // constructor taking string, and if none exists the failure is caught below and
                // the call returns false.
                if (typeof(IJsonConvertible).IsAssignableFrom(dataType))
                {
                    // 元の型名からコンストラクタを特定
                    var constructor = dataType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                        null,
                        new Type[] { valueType },
                        null);
                    // コンストラクタに元データを入れて返り値を生成する
                    result = constructor.Invoke(new object[] { data });
                }
                else if (dataType.IsPrimitive && valueType.IsPrimitive)
                {
                    // Numbers convert between primitive types. A long 3 becomes an int 3, and a
                    // double 2.5 becomes int 2 because Convert rounds to even; out-of-range values
                    // throw and return false.
                    result = Convert.ChangeType(data, dataType);
                }
                else if (dataType.IsAssignableFrom(valueType))
                {
                    // This branch covers cases such as string data going to a string target, where
                    // no conversion is needed.
                    result = data;
                }
                else
                {
                    LogWarning("JsonToObject not match primitive type. needType=" + t.ToString() + " valueType=" + valueType.ToString() + " data=[" + data + "]");
                    return false;
                }
            }
        }
        catch (Exception e)
        {
            // Every exception thrown inside, including ones from nested calls, ends up here as a
            // warning and a false return.
            LogWarning("JsonToObject fail type=" + t + " data=[" + data + "] e=" + e);
            return false;
        }
        return (true);
    }

    /// <summary>
    /// JSONで作った値の指定のタグから値をクラスに変換する
    /// </summary>
    internal static bool JsonToObject(Type t, out object result, bool serializable, object data, object key)
    {
        result = null;
        // A null key means data itself is converted; otherwise data must be a dictionary that
        // contains the key.
        if (key != null)
        {
            // 指定した要素がない
            if (data == null)
            {
                LogWarning("JsonToObject: data is null key=" + key + " type=" + t);
                return false;
            }

            // DictionaryであることをサポートしてるのでDictionaryに変換する
            var dictionary = data as IDictionary;
            if (dictionary == null)
            {
                LogWarning("JsonToObject: data is not IDictionary key=" + key + " type=" + t + " data=[" + data + "]");
                return false;
            }

            // 指定したkeyがない
            if (!dictionary.Contains(key))
            {
                LogWarning("JsonToObject: not found key=" + key + " type=" + t + " data=[" + data + "]");
                return false;
            }
            // Only the value under key continues down, so { "hp": 5 } with key "hp" converts 5.
            data = dictionary[key];
        }
        return (JsonToObject(t, out result, serializable, data));
    }

    /// <summary>
    /// JSONで作った値の全体からジェネリック型に値を復元する
    /// </summary>
    internal static bool JsonToObject<T>(out T result, bool serializable, object data, object key)
    {
        // On failure the caller gets default(T), not a partly built value.
        result = (T)Utility.GetDefaultValue(typeof(T));
        object raw;
        var success = JsonToObject(typeof(T), out raw, serializable, data, key);
        if (success)
        {
            result = (T)raw;
        }
        return (success);
    }

    /// <summary>
    /// JSONで作った値から指定の型の値を復元する
    /// </summary>
    internal static bool FromJson<T>(this IDictionary json, out T result, bool serializable, object key = null)
    {
        // With no key, the whole dictionary is converted to T; with a key, only the value under
        // it.
        return (JsonToObject(out result, serializable, json, key));
    }

    // =================================================================================
    // 出力処理
    // =================================================================================
    /// <summary>
    /// ClassをJSONに変換する
    /// </summary>
    /// <param name="obj">object</param>
    /// <returns>List<> or Dictionary<></returns>
    internal static object ObjectToJson(object obj, bool serializable)
    {
        // Null becomes null at every level, including list items and field values.
        if (obj == null)
        {
            return null;
        }

        var dataType = obj.GetType();
        // Unlike JsonToObject, this direction throws on unsupported input instead of returning
        // false.
        if (serializable && !dataType.IsSerializable)
        {
            throw new Exception("ObjectToJson: not serializable type=" + dataType.ToString());
        }

        // List形式
        if (typeof(IList).IsAssignableFrom(dataType))
        {
            // new Array
            bool isArray = dataType.IsArray;
            // Arrays and lists of any element type come out as List<object>, and multi-dimensional
            // arrays are rejected.
            if (isArray && dataType.GetArrayRank() != 1)
            {
                throw new Exception("ObjectToJson: not supported array rank=" + dataType.GetArrayRank() + " type=" + dataType);
            }

            var selfList = new List<object>();
            var list = (IList)obj;
            for (int i = 0; i < list.Count; ++i)
            {
                var item = list[i];
                var itemObj = ObjectToJson(item, serializable);
                selfList.Add(itemObj);
            }
            return (selfList);
        }

        // Dictionary形式
        if (typeof(IDictionary).IsAssignableFrom(dataType))
        {
            var generic = dataType.GetGenericArguments();
            if (generic.Length != 2)
            {
                throw new Exception("ObjectToJson: not supported dictionary generic argument count=" + generic.Length + " type=" + dataType);
            }

            // 文字列型か「ObjectToString」を実装していることを期待
            var selfDictionary = new Dictionary<string, object>();
            var dictionary = (IDictionary)obj;
            foreach (DictionaryEntry pair in dictionary)
            {
                // Keys are turned into strings with Convert.ToString. Two keys that format to the
                // same text make Add throw.
                var key = Convert.ToString(pair.Key);
                var item = ObjectToJson(pair.Value, serializable);
                selfDictionary.Add(key, item);
            }

            return (selfDictionary);
        }
        // Key-Value形式
        else if (!IsPrimitiveType(dataType))
        {
            var selfDictionary = new Dictionary<string, object>();
            // Fields are written under their own names, the same names that JsonToObject reads
            // back.
            var fieldList = MakeFieldList(dataType);
            foreach (var field in fieldList)
            {
                var fieldValue = field.GetValue(obj);
                var item = ObjectToJson(fieldValue, serializable);
                selfDictionary.Add(field.Name, item);
            }

            return (selfDictionary);
        }
        // プリミティブ型
        else
        {
            // Nullableなら内包する型で判定する
            if (Utility.IsNullable(dataType)) { dataType = Nullable.GetUnderlyingType(dataType); }

            if (typeof(IJsonConvertible).IsAssignableFrom(dataType))
            {
                return ((IJsonConvertible)obj).ConvertToJson();
            }

            // EnumならUnderlyingTypeのものであると考えてシリアライズ指定する
            if (dataType.IsEnum)
            {
                var underlyingType = Enum.GetUnderlyingType(dataType);
                // Enums are written as their underlying number, so an int-based enum value comes
                // out as an Int32.
                return Convert.ChangeType(obj, underlyingType);
            }

            return (obj);
        }
    }

    /// <summary>
    /// ClassをJSONに変換する
    /// </summary>
    internal static IDictionary ToJson(this object obj, bool serializable)
    {
        var json = ObjectToJson(obj, serializable);
        // A null obj returns null. Any other object must produce a dictionary, so a top-level list
        // or primitive is refused.
        if (obj != null && !(json is IDictionary))
        {
            throw new Exception("ToJson: wrong type obj=[" + obj + "]");
        }
        return (json as IDictionary);
    }

    // =================================================================================
    // 基礎処理
    // =================================================================================
    /// <summary>
    /// フィールド名でリフレクション取得を行う回数を抑えるためにキャッシュを有効化する
    /// </summary>
    internal static bool IsCached
    {
        get { return (isCached); }
        set
        {
            // The cache is rebuilt or dropped only when the flag actually changes.
            var diff = (isCached != value);
            isCached = value;
            if (diff)
            {
                if (isCached)
                {
                    cacheFieldList = new Dictionary<Type, List<FieldInfo>>();
                }
                else
                {
                    cacheFieldList = null;
                }
            }
        }
    }

    /// <summary>
    /// フィールドリストを生成する
    /// </summary>
    private static List<FieldInfo> MakeFieldList(Type t)
    {
        // キャッシュヒットしたらそれを返す
        if (isCached && cacheFieldList.ContainsKey(t))
        {
            return cacheFieldList[t];
        }

        // フィルタリングする
        var result = new List<FieldInfo>();
        // Reflection does not return private fields declared in base classes here, so those fields
        // are never read or written.
        var fieldList = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        foreach (var field in fieldList)
        {
            // コンパイラ生成のやつはスルー
            if (Attribute.IsDefined(field, typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute)))
            {
                continue;
            }
            // [NonSerialized] fields are left out of both conversion directions.
            if (field.IsNotSerialized)
            {
                continue;
            }

            // 返却用リストに突っ込んでいく
            result.Add(field);
        }

        // キャッシュ保存
        if (isCached)
        {
            Debug.Log("JsonUtility cached field list. type=" + t);
            cacheFieldList.Add(t, result);
        }

        return (result);
    }

    /// <summary>
    /// グローバル変換でサポートしている型が
    /// primitveCsvでサポートしている型かを判定する
    /// </summary>
    private static bool IsPrimitiveType(Type t)
    {
        // Nullable は内包する型で決定
        var type = t;
        // Nullable and enum types are judged by the type they wrap. Only IJsonConvertible types,
        // IsPrimitive types and string count as leaves, so types such as decimal take the class
        // path.
        if (Utility.IsNullable(type)) { type = Nullable.GetUnderlyingType(type); }
        if (type.IsEnum) { type = Enum.GetUnderlyingType(type); } // Enumは基準型で決定

        // このクラスはJSON形式を解釈出来る(ただしプリミティブ型は文字列形式に非対応)
        if (typeof(IJsonConvertible).IsAssignableFrom(type)) { return (true); }

        // プリミティブ型①
        if (type.IsPrimitive) { return (true); }

        //文字列
        if (type == typeof(string)) { return (true); }

        return (false);
    }

    // =================================================================================
    // 開発ログ用の処理
    // =================================================================================
    /// <summary>
    /// 指定のオブジェクト内のデータをダンプする
    /// </summary>
    internal static void DumpJson(this IDictionary data)
    {
        // An empty indent marks the top-level call, which prints the START and END banners.
        DumpJson(data, string.Empty, null);
    }

    /// <summary>
    /// フィールド自動判定で再帰を回しつつダンプ出力する
    /// </summary>

    private static void DumpJson(object data, string left, DumpLog buffer)
    {
        var isHead = (left.Length == 0);
        // Only the outermost call creates the log buffer and flushes it, so nested output is
        // emitted as one block.
        var isNewLog = (buffer == null);
        buffer = (buffer ?? new DumpLog());

        // ヘッダー出力
        buffer.Append(left + (isHead ? "===== START =========================" : "----- start -------------------------"));
        if (data == null)
        {
            // 何もしない
        }
        // Dictionaryだったら自動でフィールド取得
        else if (data is IDictionary)
        {
            var dictionary = data as IDictionary;
            foreach (DictionaryEntry pair in dictionary)
            {
                var value = "" + left + "  key[" + pair.Key + "] = [" + pair.Value + "] ";
                value += (pair.Value == null ? "null" : "" + pair.Value.GetType());
                buffer.Append(value);

                // detail
                if (pair.Value is ICollection)
                {
                    var newLeft = left + "    ";
                    DumpJson(pair.Value, newLeft, buffer);
                }
            }
        }
        // Listだったら自動でフィールド取得
        else if (data is IList)
        {
            var list = data as IList;
            for (var i = 0; i < list.Count; ++i)
            {
                var item = list[i];
                var value = "" + left + "  " + i + " = [" + item + "] ";
                value += (item == null ? "null" : "" + item.GetType());
                buffer.Append(value);

                // detail
                if (item is ICollection)
                {
                    var newLeft = left + "    ";
                    DumpJson(item, newLeft, buffer);
                }
            }
        }
        // それ以外はそのまま出力
        else
        {
            // Values that are neither dictionaries nor lists are printed as
            // Utility.ToDefaultString returns them.
            buffer.Append(Utility.ToDefaultString(data, false));
        }

        // フッター出力
        buffer.Append(left + (isHead ? "====== END ========================" : "----- end -------------------------"));

        if (isNewLog)
        {
            buffer.Flush();
        }
    }

    /// <summary>
    /// デバッグログを出力する
    /// </summary>
    private static void Log(object message)
    {
        Debug.Log(LOG_DECORATION_TOP + message + LOG_DECORATION_END);
    }
    /// <summary>
    /// デバッグログを出力する
    /// </summary>
    private static void LogWarning(object message)
    {
        Debug.LogWarning(LOG_DECORATION_TOP + message + LOG_DECORATION_END);
    }
    /// <summary>
    /// デバッグログを出力する
    /// </summary>
    private static void LogError(object message)
    {
        Debug.LogError(LOG_DECORATION_TOP + message + LOG_DECORATION_END);
    }
}
