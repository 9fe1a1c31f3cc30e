// Stand-in half of SerializeDataBase (data part's class, partial): the generated Raid*Data.Deserialize call
// tryParse with named arguments field_name:/index:/indices: (older generator), the paramName/idx/localized-index form.
using System.Collections.Generic;

abstract partial class SerializeDataBase
{
	protected void tryParse<T>( List<string> columns, ref T param, string field_name, int index )
	{
		tryParse<T>( columns, ref param, field_name, index, null );
	}

	protected void tryParse<T>( List<string> columns, ref T param, string field_name, int[] indices )
	{
		tryParse<T>( columns, ref param, field_name, -1, indices );
	}
}
