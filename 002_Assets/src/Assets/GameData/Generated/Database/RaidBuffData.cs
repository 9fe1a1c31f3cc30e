/*
 * Holds and checks the per-head-count raid buff rows, each pairing a party size (num) with a
 * damage factor. A row is filled either from a binary stream, in the same field order Serialize
 * writes, or from text columns. AfterSetup then rejects out-of-range values by throwing.
 * RaidBuffDatabase creates rows from a reader and finds one by num.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.IO;

[Serializable]
internal sealed class RaidBuffData : DatabaseData
{
	internal int id; //ID
	internal int num; //人数
	internal float damage_factor; //ダメージ係数


	internal RaidBuffData() : base()
	{
	}

	private RaidBuffData( SerializationInfo info, StreamingContext context )
	{
		SerializeUtility.Constructor( this, info, context );
	}
	/// <summary>
	/// Runs after a row is loaded and throws to stop setup when a value is out of range: num must
	/// be at least 1, and damage_factor must lie in the closed range 0.0 to 1.0, so 1.0 passes and
	/// 1.2 throws.
	/// </summary>
	public override void AfterSetup()
	{
		if ( num < 1 )
		{
			throw new Exception( "num( " + num + " )は1以上必要です. id=" + id );
		}

		if ( damage_factor < 0d || 1d < damage_factor )
		{
			throw new Exception( "damage_factor( " + damage_factor + " )の範囲は0.0～1.0です. id=" + id );
		}

	}

	/// <summary>
	/// Writes the base class fields first unless isDeclaredOnly is set, then id, num and
	/// damage_factor in that order. Deserialize must read them in the same order. When
	/// baseClassType names another class, only the base part is written.
	/// </summary>
	internal override void Serialize( BinaryWriter writer , bool isDeclaredOnly = false , Type baseClassType = null )
	{
		checkBaseClassType( ref baseClassType );

		if( isDeclaredOnly == false )
		{
			base.Serialize( writer , isDeclaredOnly , baseClassType );
		}

		if ( baseClassType != null )
		{
			return;
		}

		writer.Write( id );
		writer.Write( num );
		writer.Write( damage_factor );

	}

	/// <summary>
	/// Turns a baseClassType equal to RaidBuffData into null, so a request aimed at this class
	/// still writes or reads its own fields.
	/// </summary>
	private static void checkBaseClassType( ref Type baseClassType )
	{
		if ( baseClassType != null )
		{
			if ( typeof( RaidBuffData ) == baseClassType )
			{
				baseClassType = null;
			}
		}
	}

	/// <summary>
	/// Mirrors Serialize: two Int32 values and then a Single, read in the order they were written.
	/// </summary>
	internal override void Deserialize( BinaryReader reader , bool isDeclaredOnly = false , Type baseClassType = null )
	{
		checkBaseClassType( ref baseClassType );

		if( isDeclaredOnly == false )
		{
			base.Deserialize( reader , isDeclaredOnly , baseClassType );
		}

		if ( baseClassType != null )
		{
			return;
		}

		id = reader.ReadInt32();
		num = reader.ReadInt32();
		damage_factor = reader.ReadSingle();

	}
	/// <summary>
	/// Reads columns 1 to 3; column 0 is not read here.
	/// </summary>
	internal override void Deserialize( List<string> columns )
	{
		tryParse( columns , ref id , field_name: "id" , index: 1 );
		tryParse( columns , ref num , field_name: "num" , index: 2 );
		tryParse( columns , ref damage_factor , field_name: "damage_factor" , index: 3 );
	}
}

internal sealed class RaidBuffDatabase : Database< RaidBuffDatabase , RaidBuffData >
{
    internal RaidBuffDatabase() : base( "raid_buffs" ,  version : 1  )
    {
    }
    /// <summary>
    /// Scans every row in AllData and keeps the last one whose num matches, so a duplicate num
    /// later in the table wins. If no row matches, FatalError.Raise is called with Database_Search,
    /// and the null result is then returned.
    /// </summary>
    internal static RaidBuffData GetFromNum( int num )
    {
        RaidBuffData result = null;
        foreach ( RaidBuffData data in AllData )
        {
            if ( data.num == num )
            {
                result = data;
            }
            else
            {
            }
        }
		if ( result == null )
		{
			FatalError.Raise( ErrorCode.Database_Search , null , "指定人数のデータは存在しません. database="+managerName+" num=["+num+"]" );
		}
        return result;
    }


	/// <summary>
	/// Builds an empty row and fills it from the reader with the default arguments, so the base
	/// fields are read as well.
	/// </summary>
	internal override DatabaseData Create( BinaryReader reader )
	{
		var data = new RaidBuffData();
		data.Deserialize( reader );
		return data;
	}
}
