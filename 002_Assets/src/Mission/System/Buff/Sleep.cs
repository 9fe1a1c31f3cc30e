using UnityEngine;

/// <summary>
/// 睡眠：行動できない。ダメージを受けると ForceEndRequest で起きる
/// </summary>
internal class Sleep : Debuff
{
}
