/*
 * Content type given by a prefab path; its Open runs OpenFullInit with the callback as a nested
 * coroutine and finishes when it does.
 */
using System.Collections;
using System.Reflection;

class KazusaLabContent : EvlatroContent
{
	// リソースパス
	[Obfuscation( Exclude = true )]	internal static readonly string	PREFAB_NAME			= "Event/Content/KazusaLabContent/KazusaLabContent";
	// ReplacementListを使わない
	[Obfuscation( Exclude = true )]	internal static readonly bool	INTERNAL_RESOURCE	= false;
	
	public override IEnumerator Open( ContentCompletedCallback onCompleted )
	{
		// コルーチン内に戻り値が返るイベントがあるので
		yield return StartCoroutine( OpenFullInit( onCompleted ) );
	}
}
