using UnityEngine;

/// <summary>
/// ファストキャスト：準備時間を Intensity% 縮める
/// </summary>
internal class FastCast : Buff
{
}
