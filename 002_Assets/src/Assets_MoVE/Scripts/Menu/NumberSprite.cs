// Game class NumberSprite (missing from the first commit), written from its callers: the status gauges hold
// MenuNumberSprite fields and set the number shown through (field as NumberSprite).Value.
using UnityEngine;

/// <summary>
/// 数字をスプライトで表示する部品
/// </summary>
internal abstract class NumberSprite : MonoBehaviour
{
	/// <summary>表示する数</summary>
	internal abstract int Value { get; set; }
}
