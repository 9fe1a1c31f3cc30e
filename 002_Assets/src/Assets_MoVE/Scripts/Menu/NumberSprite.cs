using UnityEngine;

/// <summary>
/// 数字をスプライトで表示する部品
/// </summary>
internal abstract class NumberSprite : MonoBehaviour
{
	/// <summary>表示する数</summary>
	internal abstract int Value { get; set; }
}
