/*
 * Runs follow-up events after a mission. Open optionally loads a map, reports completion, waits
 * for ManagementControl and then runs the raid step. The raid step pushes
 * ResultRaidMissionContent, whose successful callback starts the talk step. That step ends by
 * changing to the content named in the delivery, or to HomeContent without one. With a null
 * delivery RunEvent does nothing at all.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Passed in as the delivery. An id equal to GlobalDefinition.INVALID_ID skips the raid or talk
/// step.
/// </summary>
internal class MissionResultEventContentDelivery
{
	internal System.Type transContentType;

	internal object transContentDeliveryData;

	internal long eventId;

	internal int eventRaidId;
}

internal sealed class MissionResultEventContent : StandardContentAdapterForNGUI
{
	internal enum EventType
	{
		Raid,
		Talk
	}

	[global::System.Reflection.Obfuscation(Exclude = true)]
	internal static readonly string PREFAB_NAME = "Menu/Content/MissionResultEventContent/MissionResultEventContent";

	private MissionResultEventContentDelivery contentDelivery;

	public override void OnInitialize(object delivery)
	{
		base.OnInitialize(delivery);
		// A delivery of another type throws InvalidCastException, and null is stored as null.
		contentDelivery = (MissionResultEventContentDelivery)delivery;
	}

	public override IEnumerator Open(ContentCompletedCallback onCompleted)
	{
		Debug.Log("MissionResultEventContent.Open() S");
		yield return StartCoroutine(base.Open(null));
		SaveData saveData = SaveDataManager.Instance;
		// The map is loaded only when the save data enables event talk animation, and the loop
		// waits for the load callback.
		if (saveData.IsEnableEventTalkAnimation())
		{
			bool isComplete = false;
			MapManager.Load("sch04_06", base.gameObject, delegate
			{
				isComplete = true;
			});
			while (!isComplete)
			{
				yield return null;
			}
		}
		else
		{
			yield return null;
		}
		// Completion is reported before the 0.1 s pause and the wait for ManagementControl.
		ContentManager.CallCompleted(onCompleted);
		yield return new WaitForSeconds(0.1f);
		while (!ManagementControl)
		{
			yield return null;
		}
		StartCoroutine(RunEvent(EventType.Raid));
		Debug.Log("MissionResultEventContent.Open() E");
	}

	public override IEnumerator ReqClose(ContentFinishedCallback OnFinished)
	{
		yield return StartCoroutine(base.ReqClose(null));
		ContentManager.CallFinished(OnFinished, true);
	}

	private IEnumerator RunTalkEventProcess()
	{
		yield return StartCoroutine(RunEvent(EventType.Talk));
		yield return new WaitForSeconds(0.1f);
		if (contentDelivery != null)
		{
			ContentManager.ReqChangeContentFromClass(contentDelivery.transContentType, contentDelivery.transContentDeliveryData);
		}
		else
		{
			ContentManager.ReqChangeContentFromClass(typeof(HomeContent));
		}
	}

	private IEnumerator RunEvent(EventType eventType)
	{
		if (contentDelivery != null)
		{
			switch (eventType)
			{
			case EventType.Raid:
				if (contentDelivery.eventRaidId != GlobalDefinition.INVALID_ID)
				{
					// The talk step starts only if the raid content reports success.
					ResultRaidMissionContentDelivery dataSet = new ResultRaidMissionContentDelivery(contentDelivery.eventRaidId, ContentManager.NowContent, delegate(bool success)
					{
						if (success)
						{
							StartCoroutine(RunTalkEventProcess());
						}
					});
					ContentManager.ReqPushContentFromClass(typeof(ResultRaidMissionContent), dataSet);
				}
				else
				{
					StartCoroutine(RunTalkEventProcess());
				}
				break;
			case EventType.Talk:
			{
				long eventId = contentDelivery.eventId;
				Debug.Log("MissionResultEventContent::RunEvent eventId = " + eventId);
				if (eventId != GlobalDefinition.INVALID_ID)
				{
					EventStatusSet.Item listItemAtType = GameManager.EventStatuses.GetListItemAtType(eventId);
					// Only an event not yet cleared is started. The content is hidden while it
					// runs, and after QuestManager stops reporting progress it waits one more
					// frame and shows again.
					if (!listItemAtType.IsCleared)
					{
						Debug.Log("MissionResultEventContent::RunEvent::StartEvent eventId = " + eventId);
						QuestManager.StartEvent(eventId);
						LocalVisible = false;
						yield return new WaitForSeconds(0.1f);
					}
					while (QuestManager.IsInProgress)
					{
						yield return null;
					}
					yield return null;
					LocalVisible = true;
				}
				break;
			}
			}
		}
	}
}
