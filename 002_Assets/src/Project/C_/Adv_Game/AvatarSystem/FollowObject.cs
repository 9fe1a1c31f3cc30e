using UnityEngine;

internal sealed class FollowObject : MonoBehaviour
{
	/// <summary>追従する骨.</summary>
	internal Transform target;

	void LateUpdate()
	{
		if (target != null)
		{
			transform.position = target.position;
			transform.rotation = target.rotation;
		}
	}
}
