/*
 * A content screen that only supplies two static fields; Open delegates to the inherited
 * OpenFullInit coroutine and waits until it ends.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ミッションの部屋
/// </summary>
class MissionRoomContent : EvlatroContent
{
	#region 定数・列挙体定義
	[System.Reflection.ObfuscationAttribute( Exclude = true )]
	internal static readonly bool INTERNAL_RESOURCE = false;
	[System.Reflection.ObfuscationAttribute( Exclude = true )]
	internal static readonly string PREFAB_NAME = "Event/Content/MissionRoomContent/MissionRoomContent";
	#endregion

	#region コンストラクタ
	public MissionRoomContent()
	{
	}
	#endregion

	public override IEnumerator Open( ContentCompletedCallback onCompleted )
	{
		// onCompleted is forwarded as is to OpenFullInit.
		yield return this.StartCoroutine( this.OpenFullInit( onCompleted ) );
	}
}
