using UnityEngine;

/// <summary>
/// バーサーカー（レイドジョブ）：Intensity
/// </summary>
internal class Berserker : Buff
{
}
