/// <summary>
/// Start ends the battle: it disables scene fog, hides the NGUI content, clears navigation and the
/// playing NPC dialogue, then requests a content change. Outside the opening raid battle it copies
/// mission start data and MissionController tallies into a MissionResultContentDelivery, which
/// stays null when there is no start data. It then sets isChangingToMissionResult and requests
/// MissionResultContent. Non-raid and missionRaid runs take post-event ids from the mission
/// database; other raids add raid id, level (user_raid's when present), boss death, total damage
/// and the used job ability if nonzero. The opening battle goes to exitContent, first saving basic
/// tutorial state 1000 unless it is -1. Update reports 6.
/// </summary>
internal class AIFsmState_RaidMissionController_End_BattleEnd : AIFsmState
{
	internal AIFsmState_RaidMissionController_End_BattleEnd() : base("BattleEnd")
	{
	}

	internal override void Start()
	{
		base.Start();
		MissionController instance = MissionController.Instance;
		UnityEngine.RenderSettings.fog = false;
		StandardContentAdapterForNGUI standardContentAdapterForNGUI = ContentManager.NowContent as StandardContentAdapterForNGUI;
		standardContentAdapterForNGUI.LocalVisible = false;
		NavigationManager.instance.Clear();
		instance.currentPlayNpcDialogueData = null;
		if (!instance.openingRaidBattle)
		{
			if (!instance.raidMission || (instance.missionStartRecieveData != null && instance.missionStartRecieveData.raidExtraData != null && instance.missionStartRecieveData.raidExtraData.missionRaid))
			{
				MissionResultContentDelivery missionResultContentDelivery = null;
				if (instance.missionStartRecieveData != null)
				{
					missionResultContentDelivery = new MissionResultContentDelivery();
					missionResultContentDelivery.transactionId = instance.missionStartRecieveData.transactionId;
					missionResultContentDelivery.missionId = instance.missionStartRecieveData.missionId;
					missionResultContentDelivery.companyData1 = instance.missionStartRecieveData.companyData1;
					missionResultContentDelivery.companyData2 = instance.missionStartRecieveData.companyData2;
					missionResultContentDelivery.getItems = instance.getDropItems;
					missionResultContentDelivery.firstBadgeItems = instance.firstBadgeItems;
					missionResultContentDelivery.killEnemies = instance.killEnemies;
					missionResultContentDelivery.clearTime = instance.clearTime;
					missionResultContentDelivery.abilityKillCount = instance.abilityKillCount;
					missionResultContentDelivery.sightKillCount = instance.sightKillCount;
					missionResultContentDelivery.useBondAbilityIds = new System.Collections.Generic.List<int>(instance.useSummonedNpcIdList);
					missionResultContentDelivery.raidMission = false;
					if (instance.missionStartRecieveData != null)
					{
						MissionData missionData = Database<MissionDatabase, MissionData>.Get(instance.missionStartRecieveData.missionId);
						missionResultContentDelivery.missionPostEventId = missionData.post_event_id;
						missionResultContentDelivery.eventRaidId = missionData.event_raid_enemy;
					}
				}
				instance.isChangingToMissionResult = true;
				ContentManager.ReqChangeContentFromClass(typeof(MissionResultContent), missionResultContentDelivery, null);
			}
			else
			{
				MissionResultContentDelivery missionResultContentDelivery2 = null;
				if (instance.missionStartRecieveData != null)
				{
					missionResultContentDelivery2 = new MissionResultContentDelivery();
					missionResultContentDelivery2.transactionId = instance.missionStartRecieveData.transactionId;
					missionResultContentDelivery2.missionId = instance.missionStartRecieveData.missionId;
					missionResultContentDelivery2.companyData1 = instance.missionStartRecieveData.companyData1;
					missionResultContentDelivery2.companyData2 = instance.missionStartRecieveData.companyData2;
					missionResultContentDelivery2.getItems = instance.getDropItems;
					missionResultContentDelivery2.firstBadgeItems = instance.firstBadgeItems;
					missionResultContentDelivery2.killEnemies = instance.killEnemies;
					missionResultContentDelivery2.clearTime = instance.clearTime;
					missionResultContentDelivery2.abilityKillCount = instance.abilityKillCount;
					missionResultContentDelivery2.sightKillCount = instance.sightKillCount;
					missionResultContentDelivery2.useBondAbilityIds = new System.Collections.Generic.List<int>(instance.useSummonedNpcIdList);
					missionResultContentDelivery2.raidMission = instance.raidMission;
					missionResultContentDelivery2.raidId = instance.missionStartRecieveData.raidExtraData.raid_id;
					if (instance.missionStartRecieveData.raidExtraData.user_raid != null)
					{
						missionResultContentDelivery2.raidLevel = instance.missionStartRecieveData.raidExtraData.user_raid.raid_level;
					}
					else
					{
						missionResultContentDelivery2.raidLevel = instance.missionStartRecieveData.raidExtraData.raid_level;
					}
					missionResultContentDelivery2.success = RaidMissionController.Instance.raid_boss_die;
					missionResultContentDelivery2.raid_enemy_damage = RaidMissionController.Instance.raid_boss_total_damage;
					missionResultContentDelivery2.ability_ids = new System.Collections.Generic.List<int>();
					if (RaidMissionController.Instance.raid_use_job_ability != 0)
					{
						missionResultContentDelivery2.ability_ids.Add(RaidMissionController.Instance.raid_use_job_ability);
					}
					missionResultContentDelivery2.taken_job_ability_ids = new System.Collections.Generic.List<string>();
					if (RaidMissionController.Instance != null)
					{
						RaidEnemyData raid_enemy_data = RaidMissionController.Instance.raid_enemy_data;
						missionResultContentDelivery2.missionPostEventId = raid_enemy_data.post_event_id;
					}
				}
				instance.isChangingToMissionResult = true;
				ContentManager.ReqChangeContentFromClass(typeof(MissionResultContent), missionResultContentDelivery2, null);
			}
		}
		else if (GameManager.GetTutorialState(TutorialType.Basic) != -1)
		{
			GameManager.SaveTutorialState(TutorialType.Basic, 1000, delegate
			{
				ContentManager.ReqChangeContentFromClass(instance.missionStartRecieveData.raidExtraData.exitContent, null, null);
			});
		}
		else
		{
			ContentManager.ReqChangeContentFromClass(instance.missionStartRecieveData.raidExtraData.exitContent, null, null);
		}
	}

	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);
		this.TransitionValue = 6;
	}
}
