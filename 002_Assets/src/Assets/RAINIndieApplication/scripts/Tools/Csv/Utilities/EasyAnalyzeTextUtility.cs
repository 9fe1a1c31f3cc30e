/*
 * Reads and writes simple delimited text as a list of rows of string cells, with no quoting. Load
 * reads a UTF-8 file and passes its text to Analyze, which splits it into lines and hands each
 * line to AnalyzeLine to split into cells. Save joins rows back together and rejects any cell that
 * would split differently when read again. Search finds the first row with a given value in a
 * given column.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// 外部データをゲーム内の型（数値・文字列）に落とし込む機能をサポートします。
/// <para>サポートするのは文字列及び文字列配列のみで、数値変換等は奪った文字列に対して行ってください。</para>
/// </summary>
internal static class EasyAnalyzeTextUtility
{
    /// <summary>エンコード定数</summary>
    static readonly Encoding ENCODING = Encoding.UTF8;

    /// <summary>セパレータとして扱っていい文字列の代替文字列（改行）</summary>
    internal static readonly string ENTER_ENCODE_STRING = "<BR>";

    /// <summary>セパレータとして扱っていい文字列の代替文字列（区切文字）</summary>
    internal static readonly string COMMA_ENCODE_STRING = "<COMMA>";

    /// <summary>
    /// 指定したパスのファイルを開き、そこから解析済テキストを取得します。
	/// <para>解析済テキストはファイルの行情報（改行ごとの文字列）をセパレータで配列にしたものが列挙されます。</para>
    /// </summary>
    public static List<List<string>> Load(string path, char separator, char? comment, bool isIgnoreEmptyLine, bool isUseTrim)
    {
        string fullPath = path;
        // A missing file gives an empty list rather than an exception.
        if (System.IO.File.Exists(fullPath) == false) { return new List<List<string>>(); }

        // 解析対象文字列取得
        string text = System.IO.File.ReadAllText(fullPath, ENCODING);

        // 解析・返却
        var returnList = Analyze(text, separator, comment, isIgnoreEmptyLine, isUseTrim);
        return returnList;
    }

    /// <summary>
    /// 指定した解析済テキストを指定したパスに保存します。
    /// </summary>
    public static void Save(string path, List<List<string>> analyzeText, char separator)
    {
        var body = new StringBuilder();

        // 改行を考慮して保存文字列を生成
        bool initial1 = true;
        // Rows are joined with '\n' and no trailing newline is written. [["a","b"],["c"]] with ','
        // saves as "a,b\nc".
        foreach (var line in analyzeText)
        {
            if (initial1 == false) { body.Append('\n'); }
            else { initial1 = false; }

            bool initial2 = true;
            foreach (var value in line)
            {
                // A newline or separator inside a cell would become an extra row or cell on
                // reload, so it is refused. The <BR> and <COMMA> forms are not produced here.
                if (value.IndexOf('\n') >= 0) { throw new Exception("解析済テキストに改行を含められません。\n" + path); }
                if (value.IndexOf(separator) >= 0) { throw new Exception("解析済テキストにセパレータを含められません。\n" + path); }

                if (initial2 == false) { body.Append(separator); }
                else { initial2 = false; }

                body.Append(value);
            }
        }

        // 指定したパスに保存
        string fullPath = path;
        string directory = Path.GetDirectoryName(fullPath);
        // A bare file name has an empty directory part and is written relative to the working
        // directory.
        if (string.IsNullOrEmpty(directory) == false && Directory.Exists(directory) == false) { Directory.CreateDirectory(directory); }
        File.WriteAllText(fullPath, body.ToString(), ENCODING);
    }

    /// <summary>
    /// 指定したテキストを解析し、解析済テキストを生成して返します。
    /// </summary>
    public static List<List<string>> Analyze(string text, char separator, char? comment, bool isIgnoreEmptyLine, bool isUseTrim, bool isNeedProcessAlignedText = false)
    {
        // 文字列を行情報に分割して、それを一つ一つセパレータで分割していく
        var lines = text.Replace("\r\n", "\n").Split('\n');
        // A comment line must start with the comment character at its very first position; leading
        // spaces make it a data line.
        var commentString = comment.HasValue ? comment.Value.ToString() : null;
        var returnList = new List<List<string>>(lines.GetLength(0));
        foreach (var line in lines)
        {
            // 除外すべきものが来たら無視する
            if (isIgnoreEmptyLine && string.IsNullOrEmpty(line)) { continue; }
            // Only "" counts as empty, so a line of spaces is kept. A trailing newline yields a
            // final "" line, which becomes a row holding one empty cell unless empty lines are
            // ignored.
            if (commentString != null && line.StartsWith(commentString)) { continue; }

            // 行情報をセパレータで解析して、リストに突っ込む
            List<string> analyzedLine = AnalyzeLine(line, separator, isUseTrim, isNeedProcessAlignedText);
            returnList.Add(analyzedLine);
        }

        return returnList;
    }
    /// <summary>
    /// 指定した行テキストを解析し、解析済テキストを生成して返します。
    /// </summary>
    public static List<string> AnalyzeLine(string lineText, char separator, bool isUseTrim, bool isNeedProcessAlignedText = false)
    {
        // 文字列を行情報に分割して、それを一つ一つセパレータで分割していく
        var splittedCells = lineText.Split(separator);

        // アライメント含め何らかの特殊処理が必要な場合は行情報の再構築を行って成果物を生成
        if (isUseTrim || isNeedProcessAlignedText)
        {
            // trimにより空白が削除されたりするので、新しい格納枠を作成
            var newStringBuilder = new List<string>(splittedCells.Length);

            // trim行いつつ、エンコードされた文字列を元に戻しながら格納
            foreach (string splittedCell in splittedCells)
            {
                // Trimming happens before decoding, so a newline produced from <BR> at the edge of
                // a cell survives. " x<COMMA>y " becomes "x,y".
                string processedCell = splittedCell;
                if (isUseTrim) { processedCell = processedCell.Trim(); }
                // <COMMA> always decodes to ',' whatever separator the text uses.
                if (isNeedProcessAlignedText) { processedCell = processedCell.Replace(ENTER_ENCODE_STRING, "\n").Replace(COMMA_ENCODE_STRING, ","); }

                newStringBuilder.Add(processedCell);
            }

            return newStringBuilder;
        }
        // 特になにも修正を必要としない場合はそのままデータを格納
        else
        {
            return new List<string>(splittedCells);
        }
    }

    /// <summary>
    /// 指定列の値がskipLine以降で存在する最初の行数を返します。
    /// </summary>
    public static int Search(List<List<string>> analyzeText, int column, string value, int skipLine)
    {
        // Scanning starts at row skipLine, and rows that are null or too short to have the column
        // are skipped. The match is an exact ordinal string comparison. With rows [["id"],["7"]],
        // Search(text, 0, "7", 1) returns 1, and -1 means no match.
        for (int i = skipLine; i < analyzeText.Count; i++)
        {
            List<string> work = analyzeText[i];
            if (work == null) { continue; }

            if (work.Count <= column) { continue; }

            if (work[column] == value)
            {
                return i;
            }
        }

        return -1;
    }
}
