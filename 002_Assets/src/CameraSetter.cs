// Written from its callers (EvlatroPlayerName, RaidContent): the camera set-up of a 3D scene; the field of view
// the scene's sizes are made for.
using UnityEngine;

internal sealed class CameraSetter : MonoBehaviour
{
	/// <summary>標準の視野角.</summary>
	internal const float DefaultFieldOfView = 60f;
}
