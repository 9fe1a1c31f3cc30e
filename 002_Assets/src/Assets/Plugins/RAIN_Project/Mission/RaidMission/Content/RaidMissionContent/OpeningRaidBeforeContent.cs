// OpeningRaidBeforeContent (missing from the first commit, written from its caller GameManager.GotoTutorial, which
// opens it while the basic tutorial is before the opening battle): the step before the opening raid. It marks the
// tutorial as at the opening battle and starts the opening Behemoth raid the way the story history replays it
// (HistoryContentSubEvlatroHistory: raid 90165, no team, no cool time), leaving it for the tutorial home.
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
		// before the opening raid the new user makes the character (TutorialBasicStep: Create, then CharaMake): character
		// make sends it, saves CharaMake and opens the first gacha, whose end brings the user back here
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
