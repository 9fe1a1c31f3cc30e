using System.Collections;
using UnityEngine;
using System.Reflection;

/// <summary>
/// レイドのバトルコンテント
/// </summary>
internal class SampleRaidMissionContent : StandardContentAdapterForNGUI
{
	[Obfuscation(Exclude = true)]
	internal static readonly string PREFAB_NAME = "Mission/Content/SampleRaidMissionContent/SampleRaidMissionContent";

	private CommonUIAdditionalContent commonUIContent = null;
	private MissionUIAdditionalContent missionUIContent = null;
	private RaidMissionContentDelivery contentDelivery = null;

	public override void OnInitialize(object delivery)
	{
		base.OnInitialize(delivery);

		this.contentDelivery = delivery as RaidMissionContentDelivery;

		MissionController controller = MissionController.Instance;
		controller.raidMission = true;
		controller.isEventPlaying = true;

		base.StartCoroutine(CommonUIAdditionalContent.Create(this.gameObject, delegate(CommonUIAdditionalContent obj) {
			this.commonUIContent = obj;
			ContentManager.AddContent(commonUIContent.gameObject);
			controller.SetupUIAdditionalContent(this.commonUIContent);
		}));

		base.StartCoroutine(MissionUIAdditionalContent.Create(this.gameObject, delegate(MissionUIAdditionalContent obj) {
			this.missionUIContent = obj;
			ContentManager.AddContent(missionUIContent.gameObject);
		}));

		if (this.contentDelivery != null && this.contentDelivery.missionData != null)
		{
			controller.missionStartRecieveData = this.contentDelivery.missionData;
			MissionController.RaidExtraData raid = this.contentDelivery.missionData.raidExtraData;
			RaidMissionController raidController = RaidMissionController.Instance;
			if (raid != null && raidController != null)
			{
				raidController.raid_id = raid.raid_id;
				raidController.raid_data = Database<RaidDatabase, RaidData>.Get(raid.raid_id);
				raidController.raid_lv = raid.raid_level;
				raidController.act_type = raid.act_type;
				int raid_enemy_id = raidController.raid_data.raid_enemy_id;
				raidController.tmp_raid_enemy_id = raidController.raid_data.origin_id;
				raidController.raid_enemy_data = RaidEnemyDatabase.GetFromIdLv(raid_enemy_id, raid.raid_level);
				raidController.raid_enemy_name = raidController.raid_data.raid_enemy_name;
				raidController.raid_enemy_paramerter_data = Database<RaidEnemyParamerterDatabase, RaidEnemyParamerterData>.Get(raid_enemy_id);
			}
		}
		else
		{
			controller.standAloneMode = true;
		}
		controller.isTutorial = false;

		SoundUtility.PushAudioListener3D(controller.mainCamera.gameObject);
	}

	public override void OnFinalize()
	{
		MissionController.Instance.StoreFriendAvatar();

		if (this.missionUIContent != null)
		{
			ContentManager.RemoveContent(missionUIContent.gameObject);
			Destroy(this.missionUIContent.gameObject);
		}
		if (this.commonUIContent != null)
		{
			ContentManager.RemoveContent(commonUIContent.gameObject);
			Destroy(this.commonUIContent.gameObject);
		}

		SoundUtility.PopAudioListener();

		base.OnFinalize();
	}

	public override IEnumerator Open(ContentCompletedCallback onCompleted)
	{
		while (commonUIContent == null || !commonUIContent.isStart) yield return null;
		while (missionUIContent == null || !missionUIContent.isStart) yield return null;

		yield return StartCoroutine(PreloadManager.ClearPreload());

		yield return StartCoroutine(base.Open(null));
		LocalVisible = false;

		yield return null;

		ContentManager.CallCompleted(onCompleted);

		while (!ManagementControl) yield return null;
		LocalVisible = true;

		MissionController controller = MissionController.Instance;
		controller.isEventPlaying = false;
		this.commonUIContent.LocalVisible = true;
		this.missionUIContent.LocalVisible = true;
		controller.PostLoadFriends();
	}

	public override IEnumerator ReqClose(ContentFinishedCallback onFinished)
	{
		yield return StartCoroutine(base.ReqClose(null));
		ContentManager.CallFinished(onFinished, true);
	}

	private void OnDestroy()
	{
		Time.timeScale = 1.0f;
	}
}

/// <summary>
/// オープニングのレイド (ストーリー履歴から見直すベヒーモス戦)
/// </summary>
internal sealed class OpeningRaidMissionContent : SampleRaidMissionContent
{
	[Obfuscation(Exclude = true)]
	internal static new readonly string PREFAB_NAME = "Mission/Content/OpeningRaidMissionContent/OpeningRaidMissionContent";

	public override void OnInitialize(object delivery)
	{
		RaidMissionContentDelivery raidDelivery = delivery as RaidMissionContentDelivery;
		if (raidDelivery != null && raidDelivery.missionData != null && raidDelivery.missionData.raidExtraData != null)
		{
			raidDelivery.missionData.raidExtraData.raid_level = 1;
		}
		base.OnInitialize(delivery);
	}
}
