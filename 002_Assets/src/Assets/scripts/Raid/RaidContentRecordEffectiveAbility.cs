/*
 * Fills one effective-ability row with a job icon when RaidJobDatabase maps the ability to a job,
 * the ability's name, and the user's name.
 */
using System;
using UnityEngine;

[Serializable]
internal sealed class RaidContentRecordEffectiveAbility : MonoBehaviour
{
	[SerializeField]
	private UISprite spriteIcon;

	[SerializeField]
	private UILabel labelAbilityName;

	[SerializeField]
	private UILabel labelUserName;

	internal void Init(int abilityId, string userName)
	{
		RaidJobData jobId = RaidJobDatabase.GetJobId(abilityId);
		if (jobId != null)
		{
			string jobIconName = MenuUtility.GetJobIconName((Job)jobId.id);
			MenuUtility.ChangeSpriteTexture(spriteIcon, jobIconName);
		}
		((Component)spriteIcon).gameObject.SetActive(jobId != null);
		AbilityData abilityData = Database<AbilityDatabase, AbilityData>.Get(abilityId);
		labelAbilityName.text = abilityData.name;
		labelUserName.text = userName;
	}
}
