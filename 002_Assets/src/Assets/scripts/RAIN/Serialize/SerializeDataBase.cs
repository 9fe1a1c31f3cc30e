/*
 * Base for data records that load from CSV columns or from a binary stream. Derived classes
 * override the virtual Serialize, Deserialize and CSV Deserialize hooks. The Stream overloads only
 * wrap the stream in a BinaryWriter or BinaryReader and call those hooks. The tryParse overloads
 * fill one field per column. When an index array is given, they choose the column by region. They
 * keep the field's current value when a cell is missing or empty, and throw when text will not
 * convert. The WithNull helpers store null as a sentinel string so that nullable values survive a
 * round trip.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// シリアライズ基底クラス
/// </summary>
[Serializable]
abstract partial class SerializeDataBase : DataBasis
{
	internal SerializeDataBase()
	{
		// This is a virtual call from the constructor. An override runs before the derived
		// constructor's body, so it must not rely on fields that body sets.
		ConstructorCommon();
	}

	/// <summary>
	/// コンストラクタ共通部.
	/// </summary>
	internal virtual void ConstructorCommon()
	{
	}

	/// <summary>
	/// シリアライズ.
	/// </summary>
	internal void Serialize( Stream stream, bool isDeclaredOnly = false, Type baseClassType = null )
	{
		// The writer is not disposed, so the caller's stream stays open and the caller must close
		// it.
		BinaryWriter binaryWriter = new BinaryWriter( stream );
		Serialize( binaryWriter, isDeclaredOnly, baseClassType );

		binaryWriter = null;
	}

	/// <summary>
	/// シリアライズ.
	/// </summary>
	internal virtual void Serialize( System.IO.BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null )
	{
	}

	/// <summary>
	/// デシリアライズ.
	/// </summary>
	internal void Deserialize( Stream stream, bool isDeclaredOnly = false, Type baseClassType = null )
	{
		// As with Serialize, the reader is not disposed and the stream stays open for the caller.
		BinaryReader binaryReader = new BinaryReader( stream );
		Deserialize( binaryReader, isDeclaredOnly, baseClassType );

		binaryReader = null;
	}

	/// <summary>
	/// デシリアライズ.
	/// </summary>
	internal virtual void Deserialize( System.IO.BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null )
	{
	}

	/// <summary>
	/// CSVデシリアライズ.
	/// </summary>
	internal virtual void Deserialize( List<string> columns )
	{
	}

#region tryParse
	protected void tryParse( List<string> columns, ref string param, string paramName, int idx, params int[] localizedRegionIndexArray )
	{
		string colData = string.Empty;
		bool isNullStringVal = tryParseCommon( columns, paramName, idx, localizedRegionIndexArray, out colData );

		// A missing or empty cell leaves param at its existing value, so field initializers act as
		// defaults.
		if( !isNullStringVal ) {
			param = colData;
		}
	}

	protected void tryParse( List<string> columns, ref int param, string paramName, int idx, params int[] localizedRegionIndexArray )
	{
		string colData = string.Empty;
		bool isNullStringVal = tryParseCommon( columns, paramName, idx, localizedRegionIndexArray, out colData );

		if( !isNullStringVal ) {
			// param is passed straight to TryParse, so on failure it is already set to 0 before
			// the exception is thrown. The message then reads "[paramName] System.Int32 convert
			// error".
			bool isTrySuccess = int.TryParse( colData, out param );

			if( !isTrySuccess ) {
				throwTryParseCsvDataErrorException( paramName, param.GetType() );
			}
		}
	}

	protected void tryParse( List<string> columns, ref uint param, string paramName, int idx, params int[] localizedRegionIndexArray )
	{
		string colData = string.Empty;
		bool isNullStringVal = tryParseCommon( columns, paramName, idx, localizedRegionIndexArray, out colData );

		if( !isNullStringVal ) {
			bool isTrySuccess = uint.TryParse( colData, out param );

			if( !isTrySuccess ) {
				throwTryParseCsvDataErrorException( paramName, param.GetType() );
			}
		}
	}

	protected void tryParse( List<string> columns, ref float param, string paramName, int idx, params int[] localizedRegionIndexArray )
	{
		string colData = string.Empty;
		bool isNullStringVal = tryParseCommon( columns, paramName, idx, localizedRegionIndexArray, out colData );

		if( !isNullStringVal ) {
			// Uses the invariant culture and allows thousands separators, so "1,234.5" becomes
			// 1234.5 on any device. The int, uint and long overloads use the current culture
			// instead.
			bool isTrySuccess = float.TryParse( colData, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out param );

			if( !isTrySuccess ) {
				throwTryParseCsvDataErrorException( paramName, param.GetType() );
			}
		}
	}

	protected void tryParse( List<string> columns, ref long param, string paramName, int idx, params int[] localizedRegionIndexArray )
	{
		string colData = string.Empty;
		bool isNullStringVal = tryParseCommon( columns, paramName, idx, localizedRegionIndexArray, out colData );

		if( !isNullStringVal ) {
			bool isTrySuccess = long.TryParse( colData, out param );

			if( !isTrySuccess ) {
				throwTryParseCsvDataErrorException( paramName, param.GetType() );
			}
		}
	}

	protected void tryParse( List<string> columns, ref bool param, string paramName, int idx, params int[] localizedRegionIndexArray )
	{
		string colData = string.Empty;
		bool isNullStringVal = tryParseCommon( columns, paramName, idx, localizedRegionIndexArray, out colData );

		if( !isNullStringVal ) {
			// bool.TryParse accepts only true or false, in any letter case, so a cell such as "1"
			// throws.
			bool isTrySuccess = bool.TryParse( colData, out param );

			if( !isTrySuccess ) {
				throwTryParseCsvDataErrorException( paramName, param.GetType() );
			}
		}
	}

	private bool tryParseCommon( List<string> columns, string paramName, int idx, int[] localizedRegionIndexArray, out string colData )
	{
		// DB地域振り分けがある場合は、DB地域IDから取得したリージョンを取得する
		if( localizedRegionIndexArray != null && localizedRegionIndexArray.Length > 0 ) {
			idx = getLocalizedIndexByDatabaseRegion( paramName, localizedRegionIndexArray );
		}

		// Any index out of range, including a negative one, gives null and is treated like an
		// empty cell. For example, with columns ["5", ""], both idx 1 and idx 4 return true and
		// leave the field unchanged.
		if( ( columns.Count > idx ) && ( idx >= 0 ) ) {
			colData = columns[ idx ];
		} else {
			colData = null;
		}

		return string.IsNullOrEmpty( colData );
	}

	private void throwTryParseCsvDataErrorException( string paramName, Type type )
	{
		throw new Exception( "[" + paramName + "] " + type + " convert error" );
	}

	/// <summary>
	/// DB地域IDに応じて抽出するインデックスを振り分ける
	/// </summary>
	private int getLocalizedIndexByDatabaseRegion( string colName, int[] localizedRegionIndexArray )
	{
		// The region id picks an entry in the array. For example, with the array {3, 7, -1},
		// region 1 reads column 7. Region 2 (entry -1) and region 3 (outside the array) throw an
		// error naming the column and the class.
		int regionId = ( int )DatabaseManager.LocalizeRegion;

		if( ( regionId < localizedRegionIndexArray.Length ) && ( regionId >= 0 ) ) {
			// DBのカラム数が設定の配列サイズより大きい場合、DB管理ツール上リージョンが設定不可なので、DB配布時に備えIndexがあれば取り出す
			int idx = localizedRegionIndexArray[ regionId ];

			if( idx >= 0 ) {
				return idx;
			}
		}

		throw new Exception( "[" + colName + "_" + DatabaseManager.LocalizeRegion + "] is not found in csv for [" + GetType() + "]" );
	}
#endregion

	/// <summary>
	/// 可変長文字列の書き込み (Nullを考慮する).
	/// </summary>
	protected void writeStringWithNull( BinaryWriter writer, string str )
	{
		// Null is written as SerializeUtility.NULL_STRING. A real string equal to that sentinel
		// would read back as null.
		writer.Write( ( str == null ) ? SerializeUtility.NULL_STRING : str );
	}

	/// <summary>
	/// 可変長文字列の読み込み (Nullを考慮する).
	/// </summary>
	protected string readStringWithNull( BinaryReader reader )
	{
		string str = reader.ReadString();

		if( str == SerializeUtility.NULL_STRING ) {
			str = null;
		}

		return str;
	}

	/// <summary>
	/// サーバーUNIX時刻の書き込み (Nullを考慮する).
	/// </summary>
	protected void writeUnixTimeForServerWithNull( BinaryWriter writer, UnixTimeForServer cls )
	{
		// The time is stored as the decimal text of ToInt64, not as binary, so it can use the same
		// string sentinel for null.
		writer.Write( ( cls == null ) ? SerializeUtility.NULL_STRING : cls.ToInt64().ToString() );
	}

	/// <summary>
	/// サーバーUNIX時刻の読み込み (Nullを考慮する).
	/// </summary>
	protected UnixTimeForServer readUnixTimeForServerWithNull( BinaryReader reader )
	{
		string str = reader.ReadString();

		if( str == SerializeUtility.NULL_STRING ) {
			return null;
		}

		long value = 0;

		// Text that is neither the sentinel nor a valid long also returns null instead of
		// throwing.
		if( !long.TryParse( str, out value ) ) {
			return null;
		}

		return new UnixTimeForServer( value );
	}
}
