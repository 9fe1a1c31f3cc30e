/*
 * Instantiates the term-ranking result logo prefab under the given parent through MenuUtility and
 * returns its TermRankingResultLogo component; all other behaviour comes from ResultLogoBase.
 */
using UnityEngine;

[System.Serializable]
internal class TermRankingResultLogo : ResultLogoBase
{
	// prefab name
	internal static readonly string PREFAB_NAME = "Menu/Common/TermRankingResult/TermRankingResultLogo";

	//----------------------------------------------
	// 作成
	//----------------------------------------------
	internal static TermRankingResultLogo Create( GameObject parent )
	{
		return MenuUtility.CreateFromPrefab<TermRankingResultLogo>( parent,
																	PREFAB_NAME );
	}
}
