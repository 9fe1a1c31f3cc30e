using UnityEngine;

/// <summary>
/// レイドボス・レラジェの属性反射
/// </summary>
internal class LerajeReturnElement : Buff
{
}
