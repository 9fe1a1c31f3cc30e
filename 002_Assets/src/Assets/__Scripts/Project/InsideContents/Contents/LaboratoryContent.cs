/*
 * A content screen with no behaviour of its own beyond two static fields and an Open override that
 * defers entirely to the inherited OpenFullInit coroutine.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ラボ
/// </summary>
sealed class LaboratoryContent : EvlatroContent
{
    #region 定数・列挙体定義
    [System.Reflection.ObfuscationAttribute( Exclude = true )]
    internal static readonly bool INTERNAL_RESOURCE = false;
    [System.Reflection.ObfuscationAttribute( Exclude = true )]
    internal static readonly string PREFAB_NAME = "Event/Content/LaboratoryContent/LaboratoryContent";
    #endregion

    #region コンストラクタ
    public LaboratoryContent()
    {
    }
    #endregion

    public override IEnumerator Open( ContentCompletedCallback onCompleted )
    {
        // Open does not finish until OpenFullInit finishes, and the callback is handed on
        // unchanged.
        yield return this.StartCoroutine( this.OpenFullInit( onCompleted ) );

    }
}
