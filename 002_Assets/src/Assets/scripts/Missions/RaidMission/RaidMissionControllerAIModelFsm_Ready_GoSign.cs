/*
 * Raid go-sign state: Start places units and sets up the HUD and the opening message. Update then
 * waits until two seconds of frame time have added up, enables surrender, raises goSign and
 * reports transition 6. Init must run first so the timer starts at zero.
 */
using UnityEngine;

internal class AIFsmState_RaidMissionController_Ready_GoSign : AIFsmState
{
	private float waitTimer;

	internal AIFsmState_RaidMissionController_Ready_GoSign() : base("GoSign")
	{
	}

	internal override void Init()
	{
		base.Init();
		this.waitTimer = 0f;
	}

	internal override void Start()
	{
		base.Start();
		MissionController instance = MissionController.Instance;
		// In the opening raid battle, the player and the first friend are moved to the raid
		// controller's default positions.
		if (instance.openingRaidBattle)
		{
			instance.thePlayer.transform.position = RaidMissionController.Instance.player_def_pos;
			instance.friendA.transform.position = RaidMissionController.Instance.friend_a_def_pos;
		}
		// The time-left number is hidden for the opening battle and for missionRaid raids; the
		// null checks guard against missing start or raid data.
		if (instance.openingRaidBattle || (instance.missionStartRecieveData != null && instance.missionStartRecieveData.raidExtraData != null && instance.missionStartRecieveData.raidExtraData.missionRaid))
		{
			GameObject gameObject = GameObject.Find("LeftTimeNumber");
			gameObject.SetActive(false);
		}
		// The opening battle hides the surrender button and shows no message; otherwise
		// exception_camera 2 selects the start message and any other value selects the boss
		// encounter message.
		if (instance.openingRaidBattle)
		{
			GameObject gameObject2 = GameObject.Find("Surrender Button");
			gameObject2.SetActive(false);
		}
		else if (RaidMissionController.Instance.raid_enemy_paramerter_data.exception_camera != 2)
		{
			instance.ShowBossEncounterMessage();
		}
		else
		{
			instance.ShowStartMessage();
		}
		instance.ShowPlayersName();
	}

	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);
		this.waitTimer += deltaTime;
		if (this.waitTimer >= 2f)
		{
			MissionController.Instance.surrenderButton.SetEnable(true);
			MissionController instance = MissionController.Instance;
			// Outside the opening battle, friends are notified and the entrance of the objective
			// at index missionProgress is activated.
			if (!instance.openingRaidBattle)
			{
				instance.goSign = true;
				instance.NotifyGoSignToFriends();
				instance.objectives[instance.missionProgress].entrance.gameObject.SetActive(true);
			}
			else
			{
				instance.goSign = true;
			}
			this.TransitionValue = 6;
		}
	}
}
