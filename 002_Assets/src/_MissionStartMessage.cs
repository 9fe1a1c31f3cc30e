/*
 * Slides the message up to local y 100, waits real time for time + 0.35 s, then slides it to the
 * mirrored x and destroys it after time + 0.1 s. The tweens ignore the time scale and the waits
 * use real time, so it plays while the game is paused.
 */
using System.Collections;
using UnityEngine;

internal class MissionStartMessage : MonoBehaviour
{
	[SerializeField]
	internal float time;

	internal IEnumerator StartAnimation()
	{
		transform.localScale = new Vector3(1, 1, 1);        // scale it up

		var origin = transform.localPosition;
		var pos = Vector3.up * 100;
		pos.z = 1;
		iTween.MoveTo(this.gameObject, iTween.Hash("position", pos, "time", time, "islocal", true, "easetype", iTween.EaseType.linear, "ignoretimescale", true));

		yield return StartCoroutine(GetRealTime.WaitForSecondsByRealTime(time + 0.35f));

		// Negating the starting x sends the message off toward the opposite side.
		iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(-origin.x, 100, 1), "time", time, "islocal", true, "easetype", iTween.EaseType.linear, "ignoretimescale", true));

		StartCoroutine(DestroySelf(time + 0.1f));

		yield return true;
	}

	internal IEnumerator DestroySelf(float wait)
	{
		yield return StartCoroutine(GetRealTime.WaitForSecondsByRealTime(wait));

		GameObject.Destroy(this.gameObject);
		yield return true;
	}
}
