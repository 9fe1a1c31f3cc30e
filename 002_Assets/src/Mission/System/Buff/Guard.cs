using UnityEngine;

/// <summary>
/// ガード：防御を (100+Intensity)% にする。ガード終了で ForceEndRequest
/// </summary>
internal class Guard : Buff
{
}
