/*
 * Brings a summoned character into a mission by placing it ahead of its summoner and letting it
 * run back to just in front of the summoner. Start places it. Update re-aims at the summoner each
 * frame. On arrival, it plays the entrance, the summoner's back step and the entry voice, and
 * reports 0, RunToPcEnd.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
internal class AIFsmState_MissionSummonedNpc_Appear_RunToPc : AIFsmState
{
	//-------------------------------------------------------------------------
	private PlayerCharacterOnMission npc;

	//-------------------------------------------------------------------------
	internal AIFsmState_MissionSummonedNpc_Appear_RunToPc( PlayerCharacterOnMission npc ) : base( "RunToPc" )
	{
		this.npc = npc;
	}//AIFsmState_MissionSummonedNpc_Appear_RunToPc()

	//-------------------------------------------------------------------------
	internal override void Start()
	{
		base.Start();

		// The character controller is turned off so the position can be set directly, and it is
		// not turned back on in this state.
		npc.charaController.enabled = false;
		PlayerCharacterOnMission playerPc = npc.SummonedOwner;
		// The spawn point is 10 units along the summoner's facing, flattened to y 0.
		Vector3 startPos = playerPc.Position + playerPc.transform.forward*10.0f;
		startPos.y = 0.0f;
		npc.Position = startPos;
		npc.RequestPlayAnimation( PlayerCharacterOnMission.Animation.Summoned_Appear_Run );
	}//Start()

	//-------------------------------------------------------------------------
	internal override void Update( float deltaTime )
	{
		base.Update( deltaTime );

		// Restarts the run animation whenever something else has replaced it.
		if( !npc.IsCurrentAnimation( PlayerCharacterOnMission.Animation.Summoned_Appear_Run ) ) {
			npc.RequestPlayAnimation( PlayerCharacterOnMission.Animation.Summoned_Appear_Run );
		}

		PlayerCharacterOnMission owner = npc.SummonedOwner;
		Vector3 targetPos = owner.Position + owner.transform.forward*1.0f;
		targetPos.y = 0.0f;
		Vector3 dir = targetPos - npc.Position;
		dir = dir.normalized;
		npc.SetLookAt( targetPos );
		// The arrival threshold is twice this frame's animation movement; for example, a step of
		// 0.1 gives a threshold of 0.2.
		float distance = npc.GetAnimationDeltaPosition().magnitude * 2;
		if( Vector3.Distance(targetPos,npc.Position) <= distance ){
			owner.RequestPlayAnimation( PlayerCharacterOnMission.Animation.BackStep );
			npc.RequestPlayAnimation( PlayerCharacterOnMission.Animation.Summoned_Appear );
			npc.PlayVoice(PlayerCharacterOnMission.VoiceID.SummonedEntry, .0f);
			TransitionValue = 0;
		}
	}//Update()
}//class AIFsmState_MissionSummonedNpc_Appear_RunToPc
