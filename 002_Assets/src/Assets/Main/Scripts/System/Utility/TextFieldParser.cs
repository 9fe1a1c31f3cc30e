/*
 * Splits text into rows of fields, the way a CSV reader does. Each constructor loads the whole
 * text, strips a UTF BOM, turns CRLF into LF and splits it into lines. The caller then sets
 * Delimiters, CommentTokens, HasFieldsEnclosedInQuotes and TrimWhiteSpace before calling
 * ReadFields. ReadFields calls AnalyzeFields, which feeds lines through AnalyzeRow and
 * AnalyzeColumn and joins lines while a quoted field is open. It then advances LineNumber and runs
 * a test pass to refresh EndOfData. Errors surface as MalformedLineException, with ErrorLine and
 * ErrorLineNumber set to the line being read when parsing failed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using UnityEngine;

internal sealed class TextFieldParser
{
	/// <summary>
	/// Holds the whole text split into lines. LineNumber is the index of the next line to read.
	/// </summary>
	private string[] source;

	private TextFieldParser() {
		EndOfData = false;
		CommentTokens = new string[0];
		Delimiters = new string[0];
		HasFieldsEnclosedInQuotes = false;
		TrimWhiteSpace = true;
		// LineNumber is -1 until a source is set, and is set back to -1 once no data remains.
		LineNumber = -1;
		source = null;
		
		ClearError();
	}

	/// <summary>
	/// resources中のテキストファイル利用用コンストラクタ
	/// ※不具合対策 TextAssetをResources.Loadした時は
	/// catched exception: Trying to read past the end of the MemoryStream
	/// の現象が起きるので、TextAssetを使う
	/// </summary>
	/// <param name="path"></param>
	internal TextFieldParser(string path)
		: this() {
		// If the asset is missing or is not a TextAsset, textAsset is null and the next line
		// throws.
		TextAsset textAsset = Resources.Load(path) as TextAsset;
		SetSource(textAsset.text);
	}
	
	/// <summary>
	/// ファイル利用用コンストラクタ
	/// </summary>
	/// <param name="reader"></param>
	internal TextFieldParser(TextReader reader)
		: this() {
		string text = reader.ReadToEnd();
		// Reads everything and closes the reader, so the caller must not use the reader
		// afterwards.
		reader.Close();
		SetSource(text);
	}
	
	/// <summary>
	/// TextAsset利用用コンストラクタ
	/// </summary>
	/// <param name="asset"></param>
	internal TextFieldParser(TextAsset asset)
		: this() {
		SetSource(asset.text);
	}

	private static readonly char MARK_QUOTATION = '"';

	private static readonly char MARK_NEWLINE = '\n';
	
	/// <summary>
	/// 文字列データの設定
	/// </summary>
	/// <param name="text"></param>
	private void SetSource(string text) {
		text = Utility.EraseUtfBom(text);
		// CRLF is folded into LF before splitting, but a lone CR stays in the line text. A
		// trailing newline produces a final empty line, which AnalyzeRow skips.
		source = text.Replace("\r\n", "\n").Split(MARK_NEWLINE);
		LineNumber = 0;
		UpdateEndFlag();
	}
	
	/// <summary>
	/// エラーのクリア
	/// </summary>
	private void ClearError() {
		ErrorLine = string.Empty;
		ErrorLineNumber = -1;
	}

	/// <summary>
	/// 終端判定フラグ
	/// </summary>
	internal bool EndOfData { get; private set; }

	/// <summary>
	/// コメント情報配列
	/// </summary>
	internal string[] CommentTokens { get; set; }
	
	/// <summary>
	/// 区切り文字配列
	/// </summary>
	internal string[] Delimiters { get; set; }
	
	/// <summary>
	/// 入れ子引用符フラグ
	/// </summary>
	internal bool HasFieldsEnclosedInQuotes { get; set; }
	
	/// <summary>
	/// 空白抜き取りフラグ
	/// </summary>
	internal bool TrimWhiteSpace { get; set; }

	/// <summary>
	/// 文字列解析済みの行数を参照する際に使用
	/// </summary>
	internal long LineNumber { get; private set; }
	
	/// <summary>
	/// エラー発生時の行文字列
	/// </summary>
	internal string ErrorLine { get; private set; }
	
	/// <summary>
	/// エラー発生時の行数
	/// </summary>
	internal long ErrorLineNumber { get; private set; }
	
	//------------------------------------------------------------
	
	/// <summary>
	/// 1行読んでリストに突っ込む
	/// </summary>
	/// <returns></returns>
	internal string[] ReadFields() {
		// Once data is exhausted this returns null rather than throwing. Otherwise it returns the
		// next record, which may span several lines.
		if(EndOfData) {
			return null;
		}
		return AnalyzeFields(false);
	}
	
	//------------------------------------------------------------
	
	/// <summary>
	/// EndOfDataフラグを更新する
	/// </summary>
	private void UpdateEndFlag() {
		// Runs AnalyzeFields in test mode, which scans forward from LineNumber without splitting
		// columns or moving LineNumber. It checks whether any non-empty, non-comment line remains.
		EndOfData = (AnalyzeFields(true) == null);
		if(EndOfData) {
			LineNumber = -1;
		}
	}

	/// <summary>
	/// フィールド解析
	/// </summary>
	/// <param name="test"></param>
	/// <returns></returns>
	/// <exception cref="MalformedLineException"></exception>
	private string[] AnalyzeFields(bool test)
	{
		string[] ret = null;
		try {
			List<string> fields = null;
			bool continueLine = false;
			// i starts at the next unread line. When the loop ends it points one past the last
			// line consumed, and becomes the new LineNumber.
			long i = LineNumber;
			while(i < source.Length) {
				string text = source[i];
				ErrorLineNumber = i;
				ErrorLine = text;
				List<string> resultLineList = AnalyzeRow(text, ref continueLine, test);
				++ i;
				// Blank and comment lines come back as null and are skipped. AnalyzeRow only does
				// this when no quoted field is open.
				if(resultLineList == null) {
					continue;
				}
				if (fields == null) {
					fields = resultLineList;
				} else {
					// A continuation line's first piece completes the open quoted field. Worked
					// example with comma delimiter and quotes on: lines a,"b and c",d give fields
					// a, b followed by newline and c, and d. With TrimWhiteSpace on, the default,
					// the newline is trimmed away first, so the middle field becomes bc.
					fields[fields.Count-1] += resultLineList[0];
					resultLineList.RemoveAt(0);	// NOTE: コピーではなく参照なので、外部に影響が出ないようにする
					fields.AddRange(resultLineList);
				}
				if(!continueLine) {
					break;
				}
			}
			// Running out of lines while a quote is still open is an error.
			if(continueLine) {
				throw new MalformedLineException("not found end quotation.");
			}
			// A real read that finds only blank or comment lines throws here. ReadFields avoids
			// this because EndOfData would already be true.
			if(!test && (fields == null)) {
				throw new MalformedLineException("nothing data.");
			}
			if(fields != null) {
				ret = fields.ToArray();
			}
			
			ClearError();
			if (!test) {
				// Only real reads advance LineNumber and then recompute EndOfData for the next
				// call.
				LineNumber = i;
				UpdateEndFlag();
			}
		}
		catch(MalformedLineException) {
			throw;
		}
		catch(Exception e) {
			// Wraps any other exception, such as an index error, so callers only need to catch
			// MalformedLineException.
			throw new MalformedLineException("fail e=" + e);
		}
		return ret;
	}

	/// <summary>
	/// 行解析
	/// </summary>
	/// <param name="text"></param>
	/// <param name="continueLine"></param>
	/// <param name="test"></param>
	/// <returns></returns>
	private List<string> AnalyzeRow(string text, ref bool continueLine, bool test) {
		int index = 0;
		// Blank and comment checks only apply at the start of a record. Inside an open quote, an
		// empty line is data and adds a newline to the field.
		if(!continueLine) {
			if(text.Length <= 0) {
				return null;
			}
			if(CheckStartsWithArray(text, ref index, CommentTokens)) {
				return null;
			}
		}
		List<string> row = new List<string>();
		// In test mode the row is returned empty but not null, which is enough to show that a data
		// line exists.
		if(!test) {
			bool newLine = false;
			// Reads columns until AnalyzeColumn reports the end of the line. A trailing delimiter,
			// as in a,b, adds a final empty column, giving a, b and an empty string.
			do {
				string column = AnalyzeColumn(text, ref index, out newLine, ref continueLine);
				row.Add(column);
			} while(!newLine);
		}
		return row;
	}
	
	/// <summary>
	/// 行データのデータカラムを文字列解析する
	/// </summary>
	/// <returns></returns>
	private string AnalyzeColumn(string text, ref int index, out bool newLine, ref bool continueLine) {
		StringBuilder buf = new StringBuilder();
		int startIndex = index;
		newLine = false;
		bool delimited = false;
		char c;
		// Inside quotes, a doubled quote yields one quote character. A single quote closes the
		// field and must be followed by a delimiter or the end of the line.
		while(index < text.Length) {
			if(continueLine) {
				c = text[index ++];
				if(c == '"') {
					if(index >= text.Length) {
						continueLine = false;
						break;
					}
					c = text[index ++];
					if(c == '"') {
						buf.Append('"');
					} else {
						continueLine = false;
						// Steps back so the delimiter check starts at the character right after
						// the closing quote.
						-- index;
						if(CheckStartsWithArray(text, ref index, Delimiters)) {
							delimited = true;
							break;
						}
						throw new MalformedLineException("wrong end quotation. index=" + index + " line-text=[" + text + "]");
					}
				} else {
					buf.Append(c);
				}
			} else {
				if(CheckStartsWithArray(text, ref index, Delimiters)) {
					delimited = true;
					break;
				}
				c = text[index ++];
				if(HasFieldsEnclosedInQuotes && (c == '"')) {
					// An opening quote is only valid as the first character of a column, because
					// trimming happens only after parsing. For example, with comma delimiter, a,
					// "x" throws, since a space comes before the quote.
					if((index - 1) != startIndex) {
						throw new MalformedLineException("wrong start quotation. index=" + (index - 1) + " line-text=[" + text + "]");
					}
					continueLine = true;
				} else {
					buf.Append(c);
				}
			}
		}
		// A column ends the line only when no delimiter stopped it. While still quoted, a newline
		// is kept in the field because the record continues on the next line.
		newLine = !delimited && (index >= text.Length);
		if(newLine) {
			if(continueLine) {
				buf.Append(MARK_NEWLINE);
			}
		}
		string ret = buf.ToString();
		// Trimming also removes the newline that was just added to an open quoted field.
		if(TrimWhiteSpace) {
			ret = ret.Trim();
		}
		return ret;
	}
	
	/// <summary>
	/// Tries the tokens in array order and advances index past the first one that matches. A longer
	/// token that shares a prefix with a shorter one must therefore come first.
	/// </summary>
	private static bool CheckStartsWithArray(string text, ref int index, string[] array) {
		bool isBreak = false;
		// When index equals text.Length this gives an empty string, which no non-empty token
		// matches.
		string checkText = text.Substring(index);
		foreach(string arrayText in array) {
			isBreak = checkText.StartsWith(arrayText, StringComparison.Ordinal);
			if(isBreak) {
				// Checks the ordinal StartsWith result again by comparing the substring. On a
				// mismatch it logs a warning, unless the checked text starts with the character
				// named in the note below, and then tries the next token.
				string testText = checkText.Substring(0, arrayText.Length);
				isBreak = (testText == arrayText);
				if(!isBreak) {
					// 波ダーシ=[~]の場合エラー
					// 波ダーシと全角チルダはUnicode的には違う違う文字
					// 現状救えないので、渋々警告だけで目をつぶっておく
					if(checkText[0] != 12540) {		// 12540 == 'ー' 
						Debug.LogWarning("Follow up with failed String#StartsWith. test=[" + testText + "] check=[" + arrayText + "]");
					}
				} else {
					index += arrayText.Length;
					break;
				}
			}
		}
		return isBreak;
	}
	
	/// <summary>
	/// フィールド解析異常を表す
	/// </summary>
	 internal class MalformedLineException : Exception
	{
		internal MalformedLineException(string message) : base(message) {
		}
	}
}
