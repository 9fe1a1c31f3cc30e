using System;
using System.Collections.Generic;

/// <summary>
/// tryParse の型引数付き版
/// </summary>
abstract partial class SerializeDataBase
{
	protected void tryParse<T>( List<string> columns, ref T param, string paramName, int idx, params int[] localizedRegionIndexArray )
	{
		if( localizedRegionIndexArray != null && localizedRegionIndexArray.Length > 0 ) {
			idx = getLocalizedIndexByDatabaseRegion( paramName, localizedRegionIndexArray );
		}
		string colData = ( ( columns.Count > idx ) && ( idx >= 0 ) ) ? columns[ idx ] : null;
		if( string.IsNullOrEmpty( colData ) ) {
			return;
		}
		try {
			Type type = typeof( T );
			if( type.IsEnum ) {
				param = ( T )Enum.Parse( type, colData );
			} else {
				param = ( T )Convert.ChangeType( colData, type, System.Globalization.CultureInfo.InvariantCulture );
			}
		} catch( Exception ) {
			throwTryParseCsvDataErrorException( paramName, typeof( T ) );
		}
	}
	// 名前付き引数版
	protected void tryParse( List<string> columns, ref string param, string field_name, int index )
	{
		tryParse( columns, ref param, field_name, index, null );
	}

	protected void tryParse( List<string> columns, ref int param, string field_name, int index )
	{
		tryParse( columns, ref param, field_name, index, null );
	}

	protected void tryParse( List<string> columns, ref float param, string field_name, int index )
	{
		tryParse( columns, ref param, field_name, index, null );
	}

	protected void tryParse( List<string> columns, ref long param, string field_name, int index )
	{
		tryParse( columns, ref param, field_name, index, null );
	}

	// indices: 地域ごとの列番号 (先頭は既定の列、-1 なら地域の列を使う)
	protected void tryParse( List<string> columns, ref string param, string field_name, int[] indices )
	{
		tryParse( columns, ref param, field_name, -1, indices );
	}
}
