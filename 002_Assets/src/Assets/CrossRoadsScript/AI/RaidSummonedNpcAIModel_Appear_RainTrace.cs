/*
 * Drives a summoned character's raid entrance. The character runs to a spot beside the owner,
 * waits until its ability slots exist, pauses half a second, sets off the appearance bomb, and
 * then rests in End. Start raises the raid controller's kizunaSummonAttackFlag, and the raid exit
 * machine lowers it again. States live in stateArray at the index of their State value and move
 * forward only on the matching Transition value.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
internal class RaidSummonedNpcAIModelFsm_Appear_RainTrace : AIModelFsm
{
	//-------------------------------------------------------------------------
	internal enum State
	{
		/// <summary>
		/// Compared with the mission entrance, ChainReadyWait is inserted at 1, which shifts every
		/// later index up by one.
		/// </summary>
		RunToPc		= 0,
		ChainReadyWait		= 1,
		BombWaitTime	= 2,
		Bomb		= 3,
		End			= 4,
		Max			= 5,
	}//enum State

	//-------------------------------------------------------------------------
	internal enum Transition
	{
		/// <summary>
		/// Shifted in the same way: ChainReadyWait reports 1 and the raid bomb state reports 3, so
		/// these values are tied to those classes.
		/// </summary>
		RunToPcEnd	= 0,
		ChainReadyWaitEnd	= 1,
		BombWaitTimeEnd	= 2,
		BombEnd		= 3,
	}//enum Transition

	//-------------------------------------------------------------------------
	protected PlayerCharacterOnMission npc;

	//-------------------------------------------------------------------------
	internal RaidSummonedNpcAIModelFsm_Appear_RainTrace( PlayerCharacterOnMission npc ) : base ( (int)State.RunToPc )
	{
		this.npc = npc;
	}//RaidSummonedNpcAIModelFsm_Appear_RainTrace()

	//-------------------------------------------------------------------------
	protected override void CreateStateArray()
	{
		this.stateArray = new AIFsmState[ (int)State.Max ];

		this.stateArray[ (int)State.RunToPc		] = new AIFsmState_RaidSummonedNpc_Appear_RunToPc( npc );
		this.stateArray[ (int)State.ChainReadyWait		] = new AIFsmState_RaidSummonedNpc_Appear_ChainReadyWait( npc );
		// Passing BombWaitTimeEnd (2 here, 1 in the mission machine) keeps the shared wait state
		// matched to this enum.
		this.stateArray[ (int)State.BombWaitTime	] = new AIFsmState_Utility_WaitTime( 0.5f, (int)Transition.BombWaitTimeEnd );
		this.stateArray[ (int)State.Bomb		] = new AIFsmState_RaidSummonedNpc_Appear_Bomb( npc );
		this.stateArray[ (int)State.End			] = new AIFsmState_Utility_End();
	}//CreateStateArray()

	//-------------------------------------------------------------------------
	internal override void Start()
	{
		// The flag is raised on every start of this machine, before base.Start runs.
		RaidMissionController.Instance.kizunaSummonAttackFlag = true;
		base.Start ();
	}

	//-------------------------------------------------------------------------
	protected override void TransitionCheck( int currentState, int transitionValue )
	{
		State state = (State)currentState;
		
		// Values that do not match are ignored, and End has no case, so End is final.
		switch( state ) {
		case State.RunToPc :
			if( transitionValue == (int)Transition.RunToPcEnd ) {
				TransitionState( (int)State.ChainReadyWait );
			}
			break;

		case State.ChainReadyWait :
			if( transitionValue == (int)Transition.ChainReadyWaitEnd ) {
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

		string text = "--RaidSummonedNpcAIModelFsm_Appear_RainTrace--\n" + baseText;
		return text;
	}
}//class RaidSummonedNpcAIModelFsm_Appear_RainTrace
