/*
 * Raid variant of the ability machine: it takes its states and transitions wholly from its base
 * and changes only the debug label.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
internal class RaidSummonedNpcAIModelFsm_Ability_RainTrace : MissionSummonedNpcAIModelFsm_Ability_RainTrace
{
	//-------------------------------------------------------------------------
	internal RaidSummonedNpcAIModelFsm_Ability_RainTrace( PlayerCharacterOnMission npc ) : base ( npc )
	{
	}//RaidSummonedNpcAIModelFsm_Ability_RainTrace()

	//-------------------------------------------------------------------------
	internal override string DebugLogText()
	{
		// Puts this class's label in front of whatever text the base reports.
		string baseText = base.DebugLogText();

		string text = "--RaidSummonedNpcAIModelFsm_Ability_RainTrace--\n" + baseText;
		return text;
	}
}//class RaidSummonedNpcAIModelFsm_Ability_RainTrace
