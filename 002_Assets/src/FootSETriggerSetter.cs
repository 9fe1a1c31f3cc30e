using UnityEngine;

/// <summary>
/// 足音SEのトリガー設定（PlayerCharacterOnMission.seSetter が指すもの; 何も呼ばれない）.
/// </summary>
internal class FootSETriggerSetter : MonoBehaviour
{
}
