/*
 * Loads the system item rows and names the ids of the four system currencies.
 */
using System;
using System.IO;

internal sealed class SystemItemDatabase : Database<SystemItemDatabase, SystemItemData>
{
	internal SystemItemDatabase() : base( "system_items", 1 ) { }

	/// <summary>
	/// Fixed row ids: 1 is paid crystal, 2 gill, 3 friend point and 4 free crystal.
	/// </summary>
	internal static readonly Int32 ID_PAID_CRYSTAL = 1;
	internal static readonly Int32 ID_GILL = 2;
	internal static readonly Int32 ID_FRIEND_POINT = 3;
	internal static readonly Int32 ID_FREE_CRYSTAL = 4;

	/// <summary>
	/// Creates an empty row and fills it from the binary stream.
	/// </summary>
	internal override DatabaseData Create( BinaryReader reader )
	{
		SystemItemData data = new SystemItemData();
		data.Deserialize( reader );
		return data;
	}
}
