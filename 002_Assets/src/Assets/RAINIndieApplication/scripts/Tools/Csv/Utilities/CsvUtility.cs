/*
 * Parses comma-separated text into rows of string cells and fills object fields from those cells.
 * The Analyze variants run the same TextFieldParser setup and differ only in the container they
 * return; each one logs and returns null if parsing throws. For filling objects, MakeColumnDic
 * maps header names to column indexes, then SetupFromCsv looks up each field's column through that
 * map and reads cells through a GetCsvContainerDataDelegate. The field list comes from
 * MakeFieldList, which shares one optional per-type cache that IsCached switches on and off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using INT = System.Int64;
using UINT = System.UInt64;
using REAL = System.Double;

/// <summary>
/// CSV文字列を解析し復元を行うユーティリティ
/// </summary>
internal static class CsvUtility
{
    /// <summary>
    /// Cache switch and store for MakeFieldList. cacheFieldList is non-null only while isCached is
    /// true, and MakeFieldList relies on that before it touches the dictionary.
    /// </summary>
    private static bool isCached;
    private static Dictionary<Type, List<FieldInfo>> cacheFieldList;

    // =================================================================================
    // 基礎処理
    // =================================================================================
    /// <summary>
    /// CSV文字列を解析しtextFieldParserに渡すための関数型定義
    /// </summary>
    /// <param name="line">行番号</param>
    /// <param name="column">列番号</param>
    /// <returns>指定の位置の文字列</returns>
    internal delegate string GetCsvContainerDataDelegate(int line, int column);

    /// <summary>
    /// 書き換えられたコメントトークンを返す
    /// .NET実装のTextFieldParser.CommentTokensにnullを設定すると
    /// NullReferenceExceptionが発生するので注意して利用する。
    /// </summary>
    internal static string[] CommentTokens { get; set; }

    /// <summary>
    /// Starting with an empty array means no line is treated as a comment until a caller sets
    /// CommentTokens.
    /// </summary>
    static CsvUtility()
    {
        CommentTokens = new string[0]; // CommentTokensでのnullはMonoDevelopで警告が発生する
    }

    /// <summary>
    /// CSV形式の文字列を解析し二次元配列で返す
    /// </summary>
    internal static string[,] Analyze(string text)
    {
        // Any exception in the try block replaces this with null, so a caller gets either the
        // whole grid or null, never a partial one.
        var result = default(string[,]);
        try
        {
            var textReader = new StringReader(text);
            var textFieldParser = new TextFieldParser(textReader);
            // Comma-delimited with quote handling, so a quoted field can hold commas or line
            // breaks and still be one cell; surrounding spaces are kept in each cell.
            textFieldParser.Delimiters = new[] { "," };
            textFieldParser.HasFieldsEnclosedInQuotes = true;
            textFieldParser.TrimWhiteSpace = false;
            textFieldParser.CommentTokens = CsvUtility.CommentTokens;
            // 4096 is only a starting capacity; longer input simply grows the list.
            var work = new List<string[]>(4096);
            var column = 0;
            while (!textFieldParser.EndOfData)
            {
                var row = textFieldParser.ReadFields();
                work.Add(row);
                // The grid is as wide as the longest row. For example, rows of 3, 5 and 2 fields
                // give 5 columns.
                column = Math.Max(column, row.Length);
            }
            var line = work.Count;
            result = new string[line, column];
            for (var l = 0; l < line; l++)
            {
                // Only a row's own fields are copied, so cells past the end of a shorter row stay
                // null. A 2-field row in a 5-wide grid has null at columns 2 to 4.
                for (var c = 0; c < work[l].Length; c++)
                {
                    result[l, c] = work[l][c];
                }
            }
        }
        catch (Exception exception)
        {
            result = default(string[,]);
            Debug.LogError("CsvUtility#Analyze fail e=" + exception);
        }
        return (result);
    }

    /// <summary>
    /// IEnumerable<string[]>で返す使い方も残しておく
    /// </summary>
    internal static List<string[]> AnalyzeListStringArray(string text)
    {
        // Unlike Analyze, this keeps ragged rows as they are, with each array only as long as its
        // own row.
        var result = new List<string[]>(4096);
        try
        {
            var textReader = new StringReader(text);
            var textFieldParser = new TextFieldParser(textReader);
            textFieldParser.Delimiters = new[] { "," };
            textFieldParser.HasFieldsEnclosedInQuotes = true;
            textFieldParser.TrimWhiteSpace = false;
            textFieldParser.CommentTokens = CsvUtility.CommentTokens;
            while (!textFieldParser.EndOfData)
            {
                var row = textFieldParser.ReadFields();
                result.Add(row);
            }
        }
        catch (Exception exception)
        {
            // Rows read before the failure are discarded, and the caller receives null.
            result = default(List<string[]>);
            Debug.LogError("CsvUtility#Analyze fail e=" + exception);
        }
        return (result);
    }

    /// <summary>
    /// List<List<string>> List<string>で返す使い方も残しておく
    /// </summary>
    internal static List<List<string>> AnalyzeListListString(string text)
    {
        var result = new List<List<string>>(4096);
        try
        {
            var textReader = new StringReader(text);
            var textFieldParser = new TextFieldParser(textReader);
            textFieldParser.Delimiters = new[] { "," };
            textFieldParser.HasFieldsEnclosedInQuotes = true;
            textFieldParser.TrimWhiteSpace = false;
            textFieldParser.CommentTokens = CsvUtility.CommentTokens;
            var column = 0;
            while (!textFieldParser.EndOfData)
            {
                // 16 is only an initial capacity for each row list.
                var row = new List<string>(16);
                var items = textFieldParser.ReadFields();
                column = Math.Max(column, items.Length);
                for (var i = 0; i < items.Length; i++)
                {
                    row.Add(items[i]);
                }
                result.Add(row);
            }
        }
        catch (Exception exception)
        {
            result = default(List<List<string>>);
            Debug.LogError("CsvUtility#Analyze fail e=" + exception);
        }
        return (result);
    }
    /// <summary>
    /// アセットの一部であるCSVテキストを二次元配列で返す
    /// </summary>
    /// <seealso cref="Analyze(string)"/>
    internal static string[,] Analyze(TextAsset asset)
    {
        return (Analyze(asset.text));
    }

    /// <summary>
    /// CSV形式のテキストアセットのResources上のパスを指定して
    /// 二次元配列を得る
    /// </summary>
    internal static string[,] AnalyzeFromResource(string path)
    {
        var asset = Resources.Load(path) as TextAsset;
        return (Analyze(asset.text));
    }

    /// <summary>
    /// 解析したCSVが空行か判定する
    /// </summary>
    internal static bool IsEmptyLine(GetCsvContainerDataDelegate container, int line, int colCount)
    {
        // Both null and "" count as empty. Cells are checked only up to the caller's colCount, and
        // colCount 0 returns true.
        for (var c = 0; c < colCount; c++)
        {
            if (!string.IsNullOrEmpty(container(line, c)))
            {
                return (false);
            }
        }
        return (true);
    }

    // =================================================================================
    // 開発ログ用の処理
    // =================================================================================
    /// <summary>
    /// CSVをログに出力する
    /// </summary>
    internal static void DumpCsv(string[,] data)
    {
        // Ten spaces set the column width. Shorter cells are padded to it so that columns line up
        // in the log.
        const string FORMAT_O = "          "; // 整列させたいので
        var buffer = new DumpLog();
        buffer.Append("===== START =========================");
        buffer.Append("data = " + data);
        if (data != null)
        {
            var line = data.GetLength(0);
            var column = data.GetLength(1);
            buffer.Append("size " + column + " x " + line);
            var head = string.Empty;
            // The extra pass at c = -1 adds a leading column that holds the row index.
            for (var c = -1; c < column; c++)
            {
                var col = (c < 0 ? "(line)" : "(" + c + ")");
                // Header labels are padded and also cut to exactly ten characters, so "(line)"
                // becomes "(line)" followed by four spaces.
                col = (col + FORMAT_O).Substring(0, FORMAT_O.Length);
                head += col + "  ";
            }
            for (var l = 0; l < line; l++)
            {
                // The header is repeated before rows 0, 10, 20 and so on, which keeps long dumps
                // readable.
                if (l % 10 == 0)
                { buffer.Append(head); }
                var work = string.Empty;
                for (var c = -1; c < column; c++)
                {
                    // Null cells print as (null) and other cells print in quotes, so an empty
                    // string shows as "".
                    var source = (c < 0 ? "" + l : (data[l, c] == null ? "(null)" : "\"" + data[l, c] + "\""));
                    var col = source;
                    // Values already ten or more characters long are not cut, so they push the
                    // later columns of that row to the right.
                    if (col.Length < FORMAT_O.Length)
                    {
                        col = (col + FORMAT_O).Substring(0, FORMAT_O.Length);
                    }
                    work += col + "  ";
                }
                buffer.Append(work);
            }
        }
        buffer.Append("====== END ========================");
        buffer.Flush();
    }

    // =================================================================================
    // 復元処理
    // =================================================================================
    /// <summary>
    /// フィールド名でリフレクション取得を行う回数を抑えるためにキャッシュを有効化する
    /// </summary>
    internal static bool IsCached
    {
        get { return (isCached); }
        set
        {
            // The cache is rebuilt or dropped only when the flag actually changes. Setting the
            // same value again keeps the cached entries.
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
    private static List<FieldInfo> MakeFieldList(Type t, bool serializable)
    {
        // キャッシュヒットしたらそれを返す
        if (isCached && cacheFieldList.ContainsKey(t))
        {
            return cacheFieldList[t];
        }

        // The cache key is the type alone. Once a type is cached, its stored list is returned for
        // later calls whatever serializable they pass.
        var result = SerializeUtility.GetFieldCommon(t, false, serializable);

        // キャッシュ保存
        if (isCached)
        {
            Debug.Log("CsvUtility cached field list. type=" + t);
            // This Add cannot collide, because the ContainsKey check above already returned for
            // any type that is cached.
            cacheFieldList.Add(t, result);
        }

        return (result);
    }

    /// <summary>
    /// 指定行の列名から列番号を引く辞書を生成する
    /// </summary>
    internal static Dictionary<string, int> MakeColumnDic(GetCsvContainerDataDelegate csvContainer, int line, int colCount)
    {
        var result = new Dictionary<string, int>(colCount);
        for (var c = 0; c < colCount; c++)
        {
            // The row at line is read as the header row, and each non-empty cell becomes a key for
            // its column index.
            var key = csvContainer(line, c);
            if (!string.IsNullOrEmpty(key))
            {
                try
                {
                    // A duplicate header name makes Add throw. The error is logged with the column
                    // and rethrown, so callers never get a partial map.
                    result.Add(key, c);
                }
                catch (Exception exception)
                {
                    Debug.LogError("fail key=[" + key + "] i=" + c + " e=" + exception);
                    throw;
                }
            }
        }
        return (result);
    }

    /// <summary>
    /// CSVの指定行の値をオブジェクトのフィールドに設定する
    /// </summary>
    internal static void SetupFromCsv(object obj, GetCsvContainerDataDelegate csvContainer, int line, IDictionary columnDic, bool serializable, string region)
    {
        var type = obj.GetType();
        if (columnDic == null)
        {
            throw new Exception("columnDic is null");
        }

        // Every listed field must have a matching column; CSV columns that match no field are
        // ignored.
        var fieldList = MakeFieldList(type, serializable);
        foreach (var field in fieldList)
        {
            var fieldType = field.FieldType;
            var columnName = field.Name;
            // ローカライズ対象のフィールドは地域の修飾語をつける
            if (Attribute.IsDefined(field, typeof(LocalizationFieldAttribute)))
            {
                // A localized field looks up a region-specific column. For field name with region
                // jp, the column read is name_jp.
                columnName = columnName + "_" + region;
            }
            if (!columnDic.Contains(columnName))
            {
                throw new Exception("not found column-name=[" + columnName + "] in " + type.Name);
            }

            // The map's values must be boxed ints, as MakeColumnDic produces them.
            var column = (int)columnDic[columnName];
            var source = csvContainer(line, column);
            // An empty or null cell leaves the field at whatever value the object already holds.
            if (!string.IsNullOrEmpty(source))
            {
                try
                {
                    // EnumならUnderlyingTypeで変換する
                    var convertType = fieldType;
                    // Enum fields are parsed as their underlying number. For an int-based enum,
                    // the cell "3" becomes the Int32 3.
                    if (convertType.IsEnum) { convertType = Enum.GetUnderlyingType(convertType); }
                    // The invariant culture makes "1.5" parse the same way whatever the device
                    // locale is.
                    var value = Convert.ChangeType(source, convertType, System.Globalization.CultureInfo.InvariantCulture);
                    // The parsed number must pass Utility.IsEnumDefined unless Equals(0) holds for
                    // it; for an int-based enum, that means a value of zero.
                    if (fieldType.IsEnum && !value.Equals(0) && !Utility.IsEnumDefined(fieldType, value))
                    {
                        throw new Exception("fail enum value type=" + fieldType + " value=" + value);
                    }
                    field.SetValue(obj, value);
                }
                catch (Exception exception)
                {
                    // Parse and enum failures are rethrown with the cell text, the field type and
                    // the column name. The original exception's text is included in the message.
                    throw new Exception("fail set source=[" + source + "] fieldType=" + fieldType + " column-name=[" + columnName + "] in " + type.Name + " e=" + exception);
                }
            }
        }

        // The hook runs only after every field has been filled, so it can depend on all the
        // values.
        if (typeof(IDataAfterSetup).IsAssignableFrom(type))
        {
            ((IDataAfterSetup)obj).AfterSetup();
        }
    }
}

/// <summary>
/// 指定のフィールドにLocalizationのキー修飾語をつける属性
/// <para>ex) name -> name_jp, name_en, ...</para>
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
class LocalizationFieldAttribute : Attribute
{
    internal LocalizationFieldAttribute() { }
}
