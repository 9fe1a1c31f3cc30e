using System.Collections;
using System.Collections.Generic;

internal sealed class OpeningRaidBeforeContent : MenuContentBase
{
	[global::System.Reflection.ObfuscationAttribute(Exclude = true)]
	internal static readonly string PREFAB_NAME = "Menu/Content/OpeningRaidBeforeContent/OpeningRaidBeforeContent";

	/// <summary>オープニングのレイド (ベヒーモス)</summary>
	internal const int OPENING_RAID_ID = 90165;

	public override IEnumerator Open(ContentCompletedCallback onCompleted)
	{
		yield return StartCoroutine(base.Open(null));
		ContentManager.CallCompleted(onCompleted);

		int state = GameManager.GetTutorialState(TutorialType.Basic);
		if (state >= 0 && state < (int)TutorialBasicStep.CharaMake)
		{
			ContentManager.ReqChangeContentFromClass(typeof(CharacterMakeContent), CharacterMakeContentDelivery.CreateFirst(), null);
			yield break;
		}
		if (state >= 0 && state < (int)TutorialBasicStep.OpeningBattle)
		{
			yield return StartCoroutine(GameManager.SaveTutorialStateProcess(TutorialType.Basic, (int)TutorialBasicStep.OpeningBattle));
		}

		var recieveData = new MissionController.MissionStartRecieveData();
		recieveData.raidExtraData = new MissionController.RaidExtraData();
		recieveData.raidExtraData.user = GameManager.UserData.Value;
		recieveData.raidExtraData.raid_id = OPENING_RAID_ID;
		recieveData.raidExtraData.user_raid = null;
		recieveData.raidExtraData.job_abilities = new List<RaidJobAbilityStatusData>();
		recieveData.raidExtraData.team_members = new List<RaidTeamMemberData>();
		recieveData.raidExtraData.in_cooltime = false;
		recieveData.raidExtraData.exitContent = typeof(TutorialHomeContent);

		ContentManager.ReqChangeContentFromClass(typeof(OpeningRaidMissionContent), new RaidMissionContentDelivery(recieveData), null);
	}

	public override IEnumerator ReqClose(ContentFinishedCallback onFinished)
	{
		yield return StartCoroutine(base.ReqClose(null));
		ContentManager.CallFinished(onFinished, true);
	}
}
