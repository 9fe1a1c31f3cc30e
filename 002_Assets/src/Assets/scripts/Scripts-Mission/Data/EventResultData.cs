/*
 * Holds the inputs and outcome of one event run: which event to play, where that event id came
 * from, and the callback for when it completes. Each constructor takes the event id from a
 * different source: a raw id, a quest's met event, or a requirement record. Readonly fields that a
 * constructor does not set keep their initial values. isUpdateQuestStatus, incrementBond and
 * selectedEventResult are not set by any constructor.
 */
using System;
using GameResources;


[System.Serializable]
sealed class EventResultData : DataBasis
{
	internal readonly long eventId = GlobalDefinition.INVALID_ID;
	internal readonly int npcId = GlobalDefinition.INVALID_ID;
	internal readonly int questGroupId;
	internal readonly RequirementCommonData requirementData = null;
	internal readonly QuestData metQuestData = null;
	internal readonly System.Action onCompleted = null;
	internal bool isUpdateQuestStatus = false;
    internal int incrementBond = 0;

	internal int selectedEventResult = GlobalDefinition.INVALID_ID;
	internal string infoText;
	internal string infoUrl;


	EventResultData() {}
	internal EventResultData(long eventId, System.Action onCompleted = null)
	{
		this.eventId = eventId;
		this.onCompleted = onCompleted;
	}
	internal EventResultData(long eventId, string infoText, string infoUrl, System.Action onCompleted)
	{
		this.eventId = eventId;
		this.infoText = infoText;
		this.infoUrl = infoUrl;

		this.onCompleted = onCompleted;
	}
	internal EventResultData(QuestData questData, System.Action onCompleted)
	{
		// questData must not be null here; its met_event_id becomes the event to run.
		eventId = questData.met_event_id;
		metQuestData = questData;
		this.onCompleted = onCompleted;
	}
	internal EventResultData(RequirementCommonData requirementData, System.Action onCompleted)
	{
		eventId = requirementData.event_id;
		this.requirementData = requirementData;
		this.onCompleted = onCompleted;

		// Only NPC requirements carry an NPC and a quest group. For any other requirement, npcId
		// stays INVALID_ID and questGroupId stays 0.
		if (requirementData is RequirementCommonNpcData) {
			RequirementCommonNpcData data = (RequirementCommonNpcData)requirementData;
			npcId = data.npc_id;
			questGroupId = data.quest_group_id;
		}
	}
}
