using UnityEngine;

/// <summary>
/// レイドボス・レラジェの物理反射
/// </summary>
internal class LerajeReturnPhysical : Buff
{
}
