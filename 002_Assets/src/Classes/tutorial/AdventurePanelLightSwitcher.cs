using UnityEngine;

internal sealed class AdventurePanelLightSwitcher : MonoBehaviour
{
}
