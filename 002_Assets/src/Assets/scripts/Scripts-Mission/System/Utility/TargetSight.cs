/*
 * Places the sight over the player's current target each frame by projecting the target's pivot
 * from the main camera into the GUI camera's world space. Show turns on the blue square and the
 * reticle and plays a short pulse; Hide turns them off. The pulse scales the reticle up to
 * targetScale and back to the size recorded in Start. While isNew is set, the circle spins at 45
 * degrees per second.
 */
using UnityEngine;
using System.Collections;

class TargetSight : MonoBehaviour
{
	[SerializeField]
	internal UISprite orangeSquare;
	[SerializeField]
	internal UISprite blueSquare;
	[SerializeField]
	internal UISprite reticle;
	float time;
	Vector3 originalScale;
	MissionController mission;
	Vector3 pos;
	internal EnemyCommonData enemySelf;
	[SerializeField]
	internal GameObject circle;
	internal bool show;
    internal bool isNew;

	[SerializeField]
	internal float animWait = 2.5f;
	[SerializeField]
	internal float targetScale = 1.3f;
	[SerializeField]
	internal float animTime = 0.2f;
	void Start()
	{
		mission = MissionController.Instance;
		// Recorded once, so every pulse returns the reticle to the scale it had at Start, however
		// often Show is called.
		originalScale = reticle.transform.localScale;
	}

	void Update()
	{
        if(isNew)
		    circle.transform.Rotate(Vector3.forward * Time.deltaTime * 45);
		time += Time.deltaTime;
		if (time >= animWait)
		{
			time = 0.0f;
		}

		enemySelf = mission.thePlayer.targetEnemy;
		// With no target, the sight keeps its last position.
		if (enemySelf != null)
		{
			pos = enemySelf.targetPivot.position;
			pos = mission.mainCamera.WorldToViewportPoint(pos);
			pos = mission.guiCamera.ViewportToWorldPoint(pos);
			pos.z = 0;
			transform.position = pos;
		}
	}

	IEnumerator ReticleAnimation()
	{
		iTween.ScaleTo(
			reticle.gameObject,
			iTween.Hash(
			"scale", new Vector3(targetScale, targetScale, 1),
			"time", animTime,
			"easeType", iTween.EaseType.easeOutQuad));
		// Waits for the grow tween before starting the shrink. With animTime 0.2, the full pulse
		// takes 0.4 seconds.
		yield return new WaitForSeconds(animTime);
		iTween.ScaleTo(
			reticle.gameObject,
			iTween.Hash(
			"scale", originalScale,
			"time", animTime,
			"easeType", iTween.EaseType.easeInQuad));
		yield return true;
	}

	internal void Show()
	{
		blueSquare.gameObject.SetActive(true);
		reticle.gameObject.SetActive(true);
		StartCoroutine(ReticleAnimation());
		show = true;
	}
	internal void Hide()
	{
		blueSquare.gameObject.SetActive(false);
		reticle.gameObject.SetActive(false);
		show = false;
	}
}
