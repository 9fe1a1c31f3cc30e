/*
 * Declares only a prefab path and an INTERNAL_RESOURCE flag of false on top of the NGUI content
 * adapter.
 */
using System.Reflection;

class ArenaContent : StandardContentAdapterForNGUI
{
	// リソースパス
	[Obfuscation( Exclude = true )]	internal static readonly string	PREFAB_NAME			= "Event/Content/ArenaContent/ArenaContent";
	// ReplacementListを使わない
	[Obfuscation( Exclude = true )]	internal static readonly bool	INTERNAL_RESOURCE	= false;
}
