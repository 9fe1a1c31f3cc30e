/*
 * Sets up and fades in the battle timer only in the opening raid battle or a mission whose raid
 * data marks it a raid; otherwise deactivates itself.
 */
using UnityEngine;

internal class RightTimeNumber : MonoBehaviour
{
	[SerializeField]
	internal BattleTimerNum battleTimeNum;

	private void Start()
	{
		MissionController instance = MissionController.Instance;
		if (instance.openingRaidBattle || (instance.missionStartRecieveData != null && instance.missionStartRecieveData.raidExtraData != null && instance.missionStartRecieveData.raidExtraData.missionRaid))
		{
			this.battleTimeNum.Setup(instance);
			this.battleTimeNum.FadeIn();
		}
		else
		{
			base.gameObject.SetActive(false);
		}
	}
}
