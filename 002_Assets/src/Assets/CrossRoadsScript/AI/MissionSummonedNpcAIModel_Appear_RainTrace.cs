/*
 * Drives a summoned character's mission entrance as a fixed sequence: run to the owner, wait half
 * a second, set off the appearance bomb, then stop in End. Each step is a state object built once
 * in CreateStateArray and stored at the index of its State value. TransitionCheck moves forward
 * only when the running state reports the matching Transition value, and IsEnd lets a caller see
 * that the last step was reached.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
internal class MissionSummonedNpcAIModelFsm_Appear_RainTrace : AIModelFsm
{
	//-------------------------------------------------------------------------
	internal enum State
	{
		/// <summary>
		/// State values double as indexes into stateArray, so they must stay contiguous from 0, and
		/// Max must equal the number of real states.
		/// </summary>
		RunToPc		= 0,
		BombWaitTime	= 1,
		Bomb			= 2,
		End				= 3,
		Max				= 4,
	}//enum State

	//-------------------------------------------------------------------------
	internal enum Transition
	{
		/// <summary>
		/// These numbers must equal what each state reports: RunToPc reports 0, the wait state is
		/// handed 1, and the bomb state reports 2.
		/// </summary>
		RunToPcEnd	= 0,
		BombWaitTimeEnd	= 1,
		BombEnd		= 2,
	}//enum Transition

	//-------------------------------------------------------------------------
	protected PlayerCharacterOnMission npc;

	//-------------------------------------------------------------------------
	internal MissionSummonedNpcAIModelFsm_Appear_RainTrace( PlayerCharacterOnMission npc ) : base ( (int)State.RunToPc )
	{
		this.npc = npc;
	}//MissionSummonedNpcAIModelFsm_Appear_RainTrace()

	//-------------------------------------------------------------------------
	protected override void CreateStateArray()
	{
		this.stateArray = new AIFsmState[ (int)State.Max ];

		this.stateArray[ (int)State.RunToPc		] = new AIFsmState_MissionSummonedNpc_Appear_RunToPc( npc );
		// The shared wait state is given this machine's own BombWaitTimeEnd value, so what it
		// reports lines up with the check below.
		this.stateArray[ (int)State.BombWaitTime	] = new AIFsmState_Utility_WaitTime( 0.5f, (int)Transition.BombWaitTimeEnd );
		this.stateArray[ (int)State.Bomb		] = new AIFsmState_MissionSummonedNpc_Appear_Bomb( npc );
		this.stateArray[ (int)State.End			] = new AIFsmState_Utility_End();
	}//CreateStateArray()

	//-------------------------------------------------------------------------
	protected override void TransitionCheck( int currentState, int transitionValue )
	{
		State state = (State)currentState;
		
		// A value that does not match the current state's expected transition is ignored, and End
		// has no case, so once the machine is there it stays.
		switch( state ) {
		case State.RunToPc :
			if( transitionValue == (int)Transition.RunToPcEnd ) {
				TransitionState( (int)State.BombWaitTime);
			}
			break;

		case State.BombWaitTime :
			if( transitionValue == (int)Transition.BombWaitTimeEnd ) {
				TransitionState( (int)State.Bomb );
			}
			break;

		case State.Bomb :
			if( transitionValue == (int)Transition.BombEnd ) {
				TransitionState( (int)State.End );
			}
			break;
		}//switch( state )
	}//TransitionCheck()

	//-------------------------------------------------------------------------
	internal bool IsEnd()
	{
		return ( CurrentState == (int)State.End );
	}//IsEnd()

	//-------------------------------------------------------------------------
	internal override string DebugLogText()
	{
		string baseText = base.DebugLogText();

		string text = "--MissionSummonedNpcAIModelFsm_Appear_RainTrace--\n" + baseText;
		return text;
	}
}//class MissionSummonedNpcAIModelFsm_Appear_RainTrace
