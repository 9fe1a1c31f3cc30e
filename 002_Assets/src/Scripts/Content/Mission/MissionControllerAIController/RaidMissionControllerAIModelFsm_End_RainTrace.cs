/*
 * Builds the state table for the raid end sequence, putting into the slot for each State value
 * from Init through End the state object that handles it. The array is sized by State.Max and
 * indexed by enum value, so any State value given no slot here stays null. DebugLogText puts a
 * header line before the base output.
 */
using UnityEngine;

internal class RaidMissionControllerAIModelFsm_End_RainTrace : MissionControllerAIModelFsm_EndComplete_RainTrace
{
	internal RaidMissionControllerAIModelFsm_End_RainTrace() : base()
	{
	}

	protected override void CreateStateArray()
	{
		stateArray = new AIFsmState[(int)State.Max];
		stateArray[(int)State.Init] = new AIFsmState_MissionController_EndComplete_Init();
		stateArray[(int)State.Wait1] = new AIFsmState_Utility_WaitTime(0.5f, (int)State.Wait1);
		stateArray[(int)State.NpcDialogue] = new AIFsmState_MissionController_EndComplete_NpcDialogue(4.5f, (int)State.NpcDialogue);
		stateArray[(int)State.Animation] = new AIFsmState_Utility_BattleFadeOut((int)State.Animation);
		stateArray[(int)State.Wait2] = new AIFsmState_Utility_WaitTime(1.0f, (int)State.Wait2);
		stateArray[(int)State.MissionEnd] = new AIFsmState_MissionController_EndComplete_EndEvent();
		stateArray[(int)State.BattleEnd_Endroll] = new AIFsmState_RaidMissionController_End_BattleEnd();
		stateArray[(int)State.End] = new AIFsmState_Utility_End();
	}

	internal override string DebugLogText()
	{
		string str = base.DebugLogText();
		str = "--RaidMissionControllerAIModelFsm_End_RainTrace--\n" + str;
		return str;
	}
}
