// Written from its callers (AdventurePanel, AdventureCommandBGLight): the corner light of the adventure panel;
// the commands only switch it on and off (enabled).
using UnityEngine;

internal sealed class AdventurePanelLightSwitcher : MonoBehaviour
{
}
