/*
 * Runs four battle checks as one AI model: game over, raid time-up, NPC dialogue and clear.
 * Initialize creates the checks and inits them before the base initialization. Start and Update
 * forward to each check in array order, and Reset re-inits them without recreating them. IsEnd
 * reports whether the clear check says the mission is cleared.
 */
using UnityEngine;

internal class RaidMissionControllerAIModel_Battle_RainTrace : AIModel
{
	private MissionControllerBattleProcessBase[] processArray;

	internal RaidMissionControllerAIModel_Battle_RainTrace()
	{
	}

	internal override void Initialize()
	{
		// Slot order matches the Process enum; IsEnd relies on ClearCheck staying at index 3.
		this.processArray = new MissionControllerBattleProcessBase[4];
		this.processArray[0] = new MissionControllerBattleProcess_GameOverCheck();
		this.processArray[1] = new RaidMissionControllerBattleProcess_TimeUpCheck();
		this.processArray[2] = new RaidMissionControllerBattleProcess_NpcDialogueCheck();
		this.processArray[3] = new MissionControllerBattleProcess_ClearCheck();
		if (this.processArray != null)
		{
			foreach (MissionControllerBattleProcessBase missionControllerBattleProcessBase in this.processArray)
			{
				if (missionControllerBattleProcessBase != null)
				{
					missionControllerBattleProcessBase.Init();
				}
			}
		}
		base.Initialize();
	}

	internal override void Start()
	{
		if (this.processArray != null)
		{
			foreach (MissionControllerBattleProcessBase missionControllerBattleProcessBase in this.processArray)
			{
				if (missionControllerBattleProcessBase != null)
				{
					missionControllerBattleProcessBase.Start();
				}
			}
		}
	}

	/// <summary>
	/// Reset calls Init, not Start; for the shown time-up and dialogue checks this returns them to
	/// None, where Update does nothing until Start runs again.
	/// </summary>
	internal override void Reset()
	{
		if (this.processArray != null)
		{
			foreach (MissionControllerBattleProcessBase missionControllerBattleProcessBase in this.processArray)
			{
				if (missionControllerBattleProcessBase != null)
				{
					missionControllerBattleProcessBase.Init();
				}
			}
		}
	}

	internal override void Update(float deltaTime)
	{
		// Checks run in array order each frame, so time-up is evaluated before NPC dialogue and
		// clear within the same frame.
		if (this.processArray != null)
		{
			foreach (MissionControllerBattleProcessBase missionControllerBattleProcessBase in this.processArray)
			{
				if (missionControllerBattleProcessBase != null)
				{
					missionControllerBattleProcessBase.Update(deltaTime);
				}
			}
		}
		base.Update(deltaTime);
	}

	internal bool IsEnd()
	{
		// The cast assumes slot 3 holds a ClearCheck; a null slot yields false.
		return this.processArray[3] != null && (this.processArray[3] as MissionControllerBattleProcess_ClearCheck).IsClear();
	}

	internal override string DebugLogText()
	{
		string text = base.DebugLogText();
		if (this.processArray != null)
		{
			foreach (MissionControllerBattleProcessBase missionControllerBattleProcessBase in this.processArray)
			{
				if (missionControllerBattleProcessBase != null)
				{
					text = text + missionControllerBattleProcessBase.DebugLogText() + "\n";
				}
			}
		}
		return "--RaidMissionControllerAIModel_Battle_RainTrace--\n" + text;
	}

	/// <summary>
	/// Index names for processArray; Max equals its length, 4.
	/// </summary>
	internal enum Process
	{
		GameOverCheck,
		TimeUpCheck,
		NpcDialogueCheck,
		ClearCheck,
		Max
	}
}
