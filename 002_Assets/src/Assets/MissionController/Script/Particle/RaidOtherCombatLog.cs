/*
 * Slides a combat log entry in from x 800 to -280 over inTime, holds it, moves it toward -1200
 * over outTime, and destroys it after it passes -1150.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class RaidOtherCombatLog : MonoBehaviour
{
	internal bool exitOut;

	internal float nowTime;

	internal float inTime = 0.25f;

	internal float waitTime = 1.5f;

	internal float outTime = 0.32f;

	private void Start()
	{
		Vector3 startPosition = new Vector3(800f, 160f, 0f);
		base.transform.localPosition = startPosition;
		UILabel label = GetComponentInChildren<UILabel>();
		if (label != null)
		{
			label.SetFontWH(32, 32);
		}
		iTween.MoveTo(base.gameObject, iTween.Hash("position", new Vector3(-280f, 160f, 0f), "islocal", true, "time", inTime, "easetype", iTween.EaseType.easeOutCubic));
	}

	private void Update()
	{
		nowTime += Time.deltaTime;
		// nowTime counts from creation, so with the defaults the exit starts after 0.25 + 1.5 =
		// 1.75 seconds.
		if (nowTime > inTime + waitTime && !exitOut)
		{
			iTween.MoveTo(base.gameObject, iTween.Hash("position", new Vector3(-1200f, 160f, 0f), "islocal", true, "time", outTime, "easetype", iTween.EaseType.easeInCubic));
			exitOut = true;
		}
		if (base.transform.localPosition.x < -1150f)
		{
			Object.Destroy(base.gameObject);
		}
	}
}
