/*
 * Shows one job's icon in a raid ability slot, with a numbered badge when job_count is positive
 * and a mask over the icon when it is zero or less.
 */
using System;
using UnityEngine;

[Serializable]
internal sealed class RaidContentIconAbility : MonoBehaviour
{
	[SerializeField]
	private UISprite spriteJob;

	[SerializeField]
	private UISprite spriteJobMask;

	[SerializeField]
	private GameObject groupNumber;

	[SerializeField]
	private UISprite spriteNumber;

	internal void Renew(RaidJobData data, int job_count)
	{
		string jobIconName = MenuUtility.GetJobIconName((Job)data.id);
		MenuUtility.ChangeSpriteTexture(spriteJob, jobIconName);
		if (job_count > 0)
		{
			// Counts of 10 or more are shown as 9, so the sprite name never goes past
			// "JobAbility9"; for example 12 becomes "JobAbility9".
			if (job_count >= 10)
			{
				job_count = 9;
			}
			MenuUtility.ChangeSpriteTexture(spriteNumber, "JobAbility" + job_count);
			((Component)spriteNumber).gameObject.SetActive(true);
			((Component)spriteJobMask).gameObject.SetActive(false);
			groupNumber.SetActive(true);
		}
		else
		{
			((Component)spriteJobMask).gameObject.SetActive(true);
			groupNumber.SetActive(false);
		}
	}
}
