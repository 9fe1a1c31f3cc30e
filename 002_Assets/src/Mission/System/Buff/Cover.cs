using UnityEngine;

/// <summary>
/// かばう（レイドジョブ）：Intensity
/// </summary>
internal class Cover : Buff
{
}
