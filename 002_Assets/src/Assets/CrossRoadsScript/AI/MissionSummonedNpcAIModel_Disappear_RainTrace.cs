/*
 * Drives a summoned character's mission exit in two steps: show the bond value gain for about a
 * second, then run off and fade out, ending in End. States are built once into stateArray at the
 * index of their State value. TransitionCheck moves forward only on the matching Transition value.
 * Unlike the entrance machine, it offers no IsEnd check.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
internal class MissionSummonedNpcAIModelFsm_Disappear_RainTrace : AIModelFsm
{
	//-------------------------------------------------------------------------
	internal enum State
	{
		/// <summary>
		/// These values are indexes into stateArray and Max sizes the array, so any new state goes
		/// before Max.
		/// </summary>
		BondValueUp	= 0,
		Disappear	= 1,
		End				= 2,
		Max				= 3,
	}//enum State

	//-------------------------------------------------------------------------
	internal enum Transition
	{
		/// <summary>
		/// The bond state reports 0 and the disappear state reports 1, so these values are tied to
		/// those two classes.
		/// </summary>
		BondValueUpEnd	= 0,
		DisappearEnd	= 1,
	}//enum Transition

	//-------------------------------------------------------------------------
	protected PlayerCharacterOnMission npc;

	//-------------------------------------------------------------------------
	internal MissionSummonedNpcAIModelFsm_Disappear_RainTrace( PlayerCharacterOnMission npc ) : base ( (int)State.BondValueUp )
	{
		this.npc = npc;
	}//MissionSummonedNpcAIModelFsm_Disappear_RainTrace()

	//-------------------------------------------------------------------------
	protected override void CreateStateArray()
	{
		this.stateArray = new AIFsmState[ (int)State.Max ];

		this.stateArray[ (int)State.BondValueUp ] = new AIFsmState_MissionSummonedNpc_Disappear_BondValueUp( npc );
		this.stateArray[ (int)State.Disappear  ] = new AIFsmState_MissionSummonedNpc_Disappear_Disappear( npc );
		this.stateArray[ (int)State.End 		   ] = new AIFsmState_Utility_End();
	}//CreateStateArray()

	//-------------------------------------------------------------------------
	protected override void TransitionCheck( int currentState, int transitionValue )
	{
		State state = (State)currentState;

		// Unexpected values are ignored, and End has no case, so the machine stops there.
		switch( state ) {
		case State.BondValueUp :
			if (transitionValue == (int)Transition.BondValueUpEnd) {
				TransitionState ((int)State.Disappear);
			}
			break;

		case State.Disappear :
			if( transitionValue == (int)Transition.DisappearEnd ) {
				TransitionState( (int)State.End );
			}
			break;
		}//switch( state )
	}//TransitionCheck()

	//-------------------------------------------------------------------------
	internal override string DebugLogText()
	{
		string baseText = base.DebugLogText();

		string text = "--MissionSummonedNpcAIModelFsm_Disappear_RainTrace--\n" + baseText;
		return text;
	}
}//class MissionSummonedNpcAIModelFsm_Disappear_RainTrace
