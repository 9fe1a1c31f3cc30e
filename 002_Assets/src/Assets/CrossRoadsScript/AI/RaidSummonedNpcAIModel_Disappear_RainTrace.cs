/*
 * Drives a summoned character's raid exit as one step: it runs off until its object is destroyed,
 * then goes to End. Start lowers the raid controller's kizunaSummonAttackFlag that the raid
 * entrance raised. Because of this, the flag drops whether the exit follows the ability or cuts in
 * while the entrance is still running.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
internal class RaidSummonedNpcAIModelFsm_Disappear_RainTrace : AIModelFsm
{
	//-------------------------------------------------------------------------
	internal enum State
	{
		/// <summary>
		/// Only two entries, and Max sizes stateArray.
		/// </summary>
		Disappear		= 0,
		End				= 1,
		Max				= 2,
	}//enum State

	//-------------------------------------------------------------------------
	internal enum Transition
	{
		/// <summary>
		/// Must match the 0 that the raid Disappear state reports once it reaches its goal.
		/// </summary>
		DisappearEnd	= 0,
	}//enum Transition

	//-------------------------------------------------------------------------
	protected PlayerCharacterOnMission npc;

	//-------------------------------------------------------------------------
	internal RaidSummonedNpcAIModelFsm_Disappear_RainTrace( PlayerCharacterOnMission npc ) : base ( (int)State.Disappear )
	{
		this.npc = npc;
	}//RaidSummonedNpcAIModelFsm_Disappear_RainTrace()

	//-------------------------------------------------------------------------
	protected override void CreateStateArray()
	{
		this.stateArray = new AIFsmState[ (int)State.Max ];

		this.stateArray[ (int)State.Disappear  ] = new AIFsmState_RaidSummonedNpc_Disappear_Disappear( npc );
		this.stateArray[ (int)State.End 		   ] = new AIFsmState_Utility_End();
	}//CreateStateArray()


	//-------------------------------------------------------------------------
	internal override void Start()
	{
		// Cleared on every start of this machine, before base.Start runs.
		RaidMissionController.Instance.kizunaSummonAttackFlag = false;
		base.Start ();
	}//Start()

	//-------------------------------------------------------------------------
	protected override void TransitionCheck( int currentState, int transitionValue )
	{
		State state = (State)currentState;

		switch( state ) {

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

		string text = "--RaidSummonedNpcAIModelFsm_Disappear_RainTrace--\n" + baseText;
		return text;
	}
}//class RaidSummonedNpcAIModelFsm_Disappear_RainTrace
