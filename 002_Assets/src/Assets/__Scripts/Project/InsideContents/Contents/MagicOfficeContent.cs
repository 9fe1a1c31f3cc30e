/*
 * A content screen that adds nothing beyond two static fields; opening it runs the inherited
 * OpenFullInit coroutine and waits for it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 魔法事務所
/// </summary>
sealed class MagicOfficeContent : EvlatroContent
{
	#region 定数・列挙体定義
	[System.Reflection.ObfuscationAttribute( Exclude = true )]
	internal static readonly bool INTERNAL_RESOURCE = false;
	[System.Reflection.ObfuscationAttribute( Exclude = true )]
	internal static readonly string PREFAB_NAME = "Event/Content/MagicOfficeContent/MagicOfficeContent";
	#endregion

	#region コンストラクタ
	public MagicOfficeContent()
	{
	}
	#endregion

	public override IEnumerator Open( ContentCompletedCallback onCompleted )
	{
		// The caller's onCompleted is passed straight through, so completion handling rests with
		// OpenFullInit.
		yield return this.StartCoroutine( this.OpenFullInit( onCompleted ) );

	}
}
