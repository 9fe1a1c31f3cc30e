/*
 * Counts duration down each frame once started is true, and destroys its GameObject when the
 * duration drops below zero.
 */
using UnityEngine;

internal class GravityEffect : MonoBehaviour
{
	internal float duration;

	internal bool started;

	private void Update()
	{
		if (this.started)
		{
			this.duration -= Time.deltaTime;
			if (this.duration < 0f)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
	}
}
