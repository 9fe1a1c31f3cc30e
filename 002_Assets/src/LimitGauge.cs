using UnityEngine;

/// <summary>
/// リミットブレイクのゲージ表示（PlayerCharacterOnMission.gauge100 が指すもの; 何も呼ばれない）.
/// </summary>
internal class LimitGauge : MonoBehaviour
{
}
