using UnityEngine;

/// <summary>
/// レイドボス・ニンバスのバリア
/// </summary>
internal class NinbusBarrier : Buff
{
}
