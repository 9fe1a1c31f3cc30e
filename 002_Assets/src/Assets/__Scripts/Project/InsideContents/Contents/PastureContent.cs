/*
 * A content screen that opens through the inherited OpenFullInit coroutine. It extends InitMap so
 * that, after the base map setup, an object named chocobo_all1 is hidden when the game is in the
 * phase given by GlobalDefinition.HIDE_PASTURE_CHOCOBO_PHASE.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// 牧場
/// </summary>
class PastureContent : EvlatroContent
{
	#region 定数・列挙体定義
	[System.Reflection.ObfuscationAttribute( Exclude = true )]
	internal static readonly bool INTERNAL_RESOURCE = false;
	[System.Reflection.ObfuscationAttribute( Exclude = true )]
	internal static readonly string PREFAB_NAME = "Event/Content/PastureContent/PastureContent";
	#endregion

	#region コンストラクタ
	public PastureContent()
	{
	}
	#endregion

	protected override IEnumerator InitMap()
	{
		// The base map setup finishes before the phase check runs.
		yield return this.StartCoroutine(base.InitMap());
		if (GameManager.GamePhase == GlobalDefinition.HIDE_PASTURE_CHOCOBO_PHASE)
		{
			GameObject choco = GameObject.Find("chocobo_all1");
			// GameObject.Find only returns active objects and gives null when none matches, so a
			// missing or already hidden object is skipped.
			if (choco != null)
			{
				choco.SetActive(false);
			}
		}
	}

	public override IEnumerator Open( ContentCompletedCallback onCompleted )
	{
		yield return this.StartCoroutine( this.OpenFullInit( onCompleted ) );

	}
}
