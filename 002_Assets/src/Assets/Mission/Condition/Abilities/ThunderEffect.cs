/*
 * Turns the object toward target every frame while a target is assigned.
 */
using UnityEngine;

internal class ThunderEffect : MonoBehaviour
{
	internal Transform target;

	private void Start()
	{
	}

	private void Update()
	{
		if (target != null)
		{
			base.transform.LookAt(target);
		}
	}
}
