/*
 * Shows the current time of day on the home screen and animates the change when it switches. Awake
 * adds the status gauge prefab as a child and sets the current sprite. In Wait, Update polls the
 * time slot; when it changes, Change rotates the next sprite into place and then makes it current.
 */
using UnityEngine;
using static Dialog;


public class HomeContentStatusWindow : MonoBehaviour
{
	[SerializeField] UISprite spriteCurrentStatusTime;
	[SerializeField] UISprite spriteNextStatusTime;

	enum StatusTime
	{
		Wait,
		Change
	};

	internal static readonly string[] StatusTimeSpriteName = new string[]
	{
		"uiHomeStatusTimeDay",			// Common.TimeDivision.Day
		"uiHomeStatusTimeEvening",		// Common.TimeDivision.Evening
		"uiHomeStatusTimeNight"			// Common.TimeDivision.Night
	};
	internal static readonly float StatusTimeChangeTime = 1.0f;


	StatusTime statusTime;
	float statusTimeChangeElapsedTime;
	TimeDivision currentTimeDivision = TimeDivision.Day;
	TimeDivision nextTimeDivision = TimeDivision.Day;


	internal void Awake()
	{
		GameObject statusPrefabBase = Resources.Load(MenuStatusUserDataGauge.PREFAB_NAME) as GameObject;
		if (statusPrefabBase != null)
		{
			GameObject gameObject = Utility.Instantiate(base.gameObject, statusPrefabBase);
			gameObject.transform.localPosition += new Vector3(0, 0, -2.0f);
		}
		currentTimeDivision = GetTimeDivision();
		statusTime = StatusTime.Wait;
		// The sprite table is indexed by the division value minus one, so it expects values that
		// start at 1.
		spriteCurrentStatusTime.spriteName = StatusTimeSpriteName[(int)currentTimeDivision - 1];
		spriteNextStatusTime.transform.localRotation = Quaternion.Euler(0, 0, -90);
	}

	internal void Update()
	{
		switch (statusTime)
		{
		case StatusTime.Wait:
			{
				// Changes are checked only in Wait, so a slot change during an animation is
				// noticed after the animation ends.
				TimeDivision timeDivision = GetTimeDivision();
				if (currentTimeDivision != timeDivision)
				{
					nextTimeDivision = timeDivision;
					spriteNextStatusTime.spriteName = StatusTimeSpriteName[(int)nextTimeDivision - 1];
					statusTime = StatusTime.Change;
					statusTimeChangeElapsedTime = 0.0f;
				}
			}
			break;
		case StatusTime.Change:
			{
				statusTimeChangeElapsedTime += Time.deltaTime;
				// The rotation goes from -90 to 0 degrees over StatusTimeChangeTime; for example,
				// 0.5 s into a 1 s change gives rate 0.5 and -45 degrees.
				float rate = statusTimeChangeElapsedTime / StatusTimeChangeTime;
				rate = Mathf.Clamp(rate, 0.0f, 1.0f);
				spriteNextStatusTime.transform.localRotation = Quaternion.Euler(0, 0, -90 * (1.0f - rate));
				if (rate >= 1.0f)
				{
					// When the change ends, the next sprite becomes current and the next sprite is
					// turned back to -90, ready for the following change.
					currentTimeDivision = nextTimeDivision;
					spriteCurrentStatusTime.spriteName = StatusTimeSpriteName[(int)currentTimeDivision - 1];
					spriteNextStatusTime.transform.localRotation = Quaternion.Euler(0, 0, -90);
					statusTime = StatusTime.Wait;
				}
			}
			break;
		}
	}

	TimeDivision GetTimeDivision()
	{
		TimeSlotData timeSlot = TimeSlotDatabase.GetTimeSlot(GameManager.GameTime);
		return timeSlot.time_division;
	}
}
