/*
 * Opens by running OpenFullInit as a nested coroutine and waiting on it. Its OnFinalize override
 * only defers to the base class, so base finalization still runs.
 */
using System.Collections;
using System.Reflection;

/// <summary>
/// 玄関
/// </summary>
internal sealed class EntranceContent : EvlatroContent
{
	// リソースパス
	[Obfuscation( Exclude = true )]	internal static readonly string	PREFAB_NAME			= "Event/Content/EntranceContent/EntranceContent";
	// ReplacementListを使わない
	[Obfuscation( Exclude = true )]	internal static readonly bool	INTERNAL_RESOURCE	= false;
	
	MapObjectSetter mapObjectSetter;
    public override void OnFinalize()
    {
        base.OnFinalize();
    }

	public override IEnumerator Open( ContentCompletedCallback onCompleted )
	{
		// コルーチン内に戻り値が返るイベントがあるので
		yield return StartCoroutine( OpenFullInit( onCompleted ) );
	}
}
