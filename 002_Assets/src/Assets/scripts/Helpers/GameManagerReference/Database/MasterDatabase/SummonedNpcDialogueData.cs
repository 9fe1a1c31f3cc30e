/*
 * Holds one dialogue line for summoned NPCs: a table id that groups the lines, a situation value
 * and a localized text. Rows are read from a column list or a binary stream, and SummonedNpcData
 * collects the ones sharing its dialogue_table_id.
 */
using System.IO;
using System.Collections.Generic;
using System;

[System.Serializable]
internal sealed class SummonedNpcDialogueData : DatabaseData
{
	internal int id;
	internal int dialogue_table_id;
	internal string description;
	/// <summary>
	/// Stored as an Int32 in both the binary and the column form and cast back on read. C# allows
	/// any integer here, including values that no enum member names.
	/// </summary>
	internal SummonedNpcDialogueSituation situation_id;
	[LocalizationField]
	internal string text;

	internal SummonedNpcDialogueData()
	{

	}

	private SummonedNpcDialogueData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
	{
		SerializeUtility.Constructor( this, info, context );
	}

	public override void AfterSetup()
	{
	}

	/// <summary>
	/// Uses the same base and isDeclaredOnly handling as the other data rows. Strings go through
	/// writeStringWithNull and must be read back with readStringWithNull in the same positions.
	/// </summary>
	internal override void Serialize( BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null )
	{
		checkBaseClassType( ref baseClassType );

		if ( !isDeclaredOnly ) {
			base.Serialize( writer, isDeclaredOnly, baseClassType );
		}

		if ( baseClassType != null ) {
			return;
		}
		writer.Write( this.id );
		writer.Write( this.dialogue_table_id );
		writeStringWithNull( writer, this.description );
		// Convert.ChangeType turns the enum into its Int32 value, which Deserialize casts back.
		writer.Write( (Int32)System.Convert.ChangeType( this.situation_id, typeof( Int32 ) ) );
		writeStringWithNull( writer, this.text );
	}

	private static void checkBaseClassType( ref Type baseClassType )
	{
		if ( ( baseClassType != null ) && ( typeof( SummonedNpcDialogueData ) == baseClassType ) ) {
			baseClassType = null;
		}
	}

	internal override void Deserialize( BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null )
	{
		checkBaseClassType( ref baseClassType );

		if ( !isDeclaredOnly ) {
			base.Deserialize( reader, isDeclaredOnly, baseClassType );
		}

		if ( baseClassType != null ) {
			return;
		}
		this.id = reader.ReadInt32();
		this.dialogue_table_id = reader.ReadInt32();
		this.description = readStringWithNull( reader );
		this.situation_id = (SummonedNpcDialogueSituation)reader.ReadInt32();
		this.text = readStringWithNull( reader );
	}

	internal override void Deserialize( List<string> columns )
	{
		Int32 tempInt32 = 0;

		base.tryParse( columns, ref this.id, "id", 1 );
		base.tryParse( columns, ref this.dialogue_table_id, "dialogue_table_id", 2 );
		base.tryParse( columns, ref this.description, "description", 3 );
		// The situation column is parsed into a temporary Int32 because the enum field cannot be
		// passed by ref to the int overload.
		base.tryParse( columns, ref tempInt32, "tempInt32", 4 );
		this.situation_id = (SummonedNpcDialogueSituation)tempInt32;
		// text uses the multi-column tryParse overload with columns 5 and 6, the same form
		// SystemItemData uses for name and description.
		tryParse( columns, ref this.text, "text", -1, -1, 5, 6 );
	}
}
