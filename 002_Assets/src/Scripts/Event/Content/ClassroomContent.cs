/*
 * Opens like the other content types. Then, if the basic tutorial is at Classroom_ToEnd, it saves
 * End and waits for the save before Open completes.
 */
using System.Collections;
using System.Reflection;

/// <summary>
/// 教室
/// </summary>
internal sealed class ClassroomContent : EvlatroContent
{
	// リソースパス
	[Obfuscation( Exclude = true )]	internal static readonly string	PREFAB_NAME			= "Event/Content/ClassroomContent/ClassroomContent";
	// ReplacementListを使わない
	[Obfuscation( Exclude = true )]	internal static readonly bool	INTERNAL_RESOURCE	= false;
	
	public override IEnumerator Open( ContentCompletedCallback onCompleted )
	{
		// コルーチン内に戻り値が返るイベントがあるので
		yield return StartCoroutine( OpenFullInit( onCompleted ) );

		// Checked only after OpenFullInit returns, so the save follows the full setup.
		if( GameManager.GetTutorialState( TutorialType.Basic ) == (int)TutorialBasicStep.Classroom_ToEnd )
		{
			yield return StartCoroutine( GameManager.SaveTutorialStateProcess( TutorialType.Basic, (int)TutorialBasicStep.End ) );
		}
	}
}
