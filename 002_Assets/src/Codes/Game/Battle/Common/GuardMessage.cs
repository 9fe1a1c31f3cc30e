/*
 * Moves a guard message up by height over time with easeOutQuad, ignoring time scale. It then
 * destroys the message 0.1 seconds after the move should end.
 */
using UnityEngine;
using System.Collections;

internal class GuardMessage : MonoBehaviour {

	[SerializeField]
	internal float height = 70;

	[SerializeField]
	internal float time = 0.1f;

	internal void StartAnimation() {
		Vector3 position = transform.localPosition + Vector3.up * height;
		// Depth is fixed at 1 whatever the starting local z.
		position.z = 1;
		iTween.MoveTo(this.gameObject, iTween.Hash("position",position, "time", time, "islocal", true, "easetype", iTween.EaseType.easeOutQuad, "ignoretimescale", true));
		StartCoroutine(DestroySelf(time + 0.1f));
		
	}
	
	internal IEnumerator DestroySelf(float wait)
	{
		yield return StartCoroutine(GetRealTime.WaitForSecondsByRealTime(wait));
		Destroy(this.gameObject);
		yield return true;
	}
}
