using UnityEngine;

// Spawn Point for NPCs
internal class SpawnPoint : MonoBehaviour
{
	/// <summary>
	/// Draws a translucent blue sphere of radius 0.5 in the Scene view only.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.color = new Color(0, 0, 1, 0.4f);
		Gizmos.DrawSphere(transform.position, 0.5f);
	}
}
