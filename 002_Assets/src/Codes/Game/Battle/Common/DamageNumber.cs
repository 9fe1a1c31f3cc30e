/*
 * Floats a damage number up from its start point, bounces it back down, then removes it.
 * StartAnimation starts the rise, iTween's oncomplete calls Fall, and Fall starts DestroySelf.
 * Update hides the sprite while the mission camera is in its Summon state.
 */
using UnityEngine;
using System.Collections;
class DamageNumber: MonoBehaviour
{
	internal Vector3 origin;

	private UISprite sprite;

	private MissionCamera mCamera;
	/// <summary>
	/// Holds the last visibility applied, so Update writes the sprite alpha only when the camera
	/// state changes.
	/// </summary>
	private bool show = true;

	void Start()
	{
		mCamera = MissionCamera.Instance;

		sprite = GetComponentInChildren<UISprite>();
		sprite.alpha = 1;
	}

	void Update()
	{
		if(mCamera.currentState == MissionCamera.CameraState.Summon) {
			if(show) {
				sprite.alpha = 0;
				show = false;
			}
		}else {
			if(!show) {
				sprite.alpha = 1;
				show = true;
			}
		}
	}

	void OnDestroy()
	{
		mCamera = null;
	}

	internal void StartAnimation(int index, float offset, bool enlarge, int offsetX, int offsetY)
	{
		this.transform.localPosition = new Vector3(offset, 0);
		// The offsets are added to origin only after the start position is set, so the number
		// starts at x = offset and lands shifted by offsetX and offsetY.
		origin = this.transform.localPosition;
		// Later indexes rise higher: index 2 gives 70 + 30 = 100 units above origin.
		float range = 70 + (15 * index);
		origin.x += offsetX;
		origin.y += offsetY;

		Vector3 position = origin + Vector3.up * range;
		iTween.MoveTo(this.gameObject, iTween.Hash("position",position, "time", 0.1f, "islocal", true, "easetype", iTween.EaseType.linear,
			"oncompletetarget", this.gameObject, "oncomplete", "Fall", "ignoretimescale", true));
		if(enlarge) iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(1.5f, 1.5f, 1f), "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
	}

	internal void Fall()
	{
		iTween.MoveTo(this.gameObject, iTween.Hash("position", origin, "time", 0.55f, "islocal", true, "easetype", iTween.EaseType.easeOutBounce));
		StartCoroutine(DestroySelf());
	}

	internal IEnumerator DestroySelf()
	{
		yield return StartCoroutine(GetRealTime.WaitForSecondsByRealTime(1f));
		Destroy(this.gameObject);
		yield return true;
	}
	
}
