/*
 * Runs a summoned character in to its raid position, 1.5 units along world forward and 0.7 units
 * along world right from its owner. It moves by the animation's own motion each frame and reports
 * 0, RunToPcEnd, once it is within 0.5 units.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
internal class AIFsmState_RaidSummonedNpc_Appear_RunToPc : AIFsmState
{
	//-------------------------------------------------------------------------
	private PlayerCharacterOnMission npc;

	//-------------------------------------------------------------------------
	internal AIFsmState_RaidSummonedNpc_Appear_RunToPc( PlayerCharacterOnMission npc ) : base( "RunToPc" )
	{
		this.npc = npc;
	}//AIFsmState_RaidSummonedNpc_Appear_RunToPc()

	//-------------------------------------------------------------------------
	internal override void Start()
	{
		base.Start();

		npc.charaController.enabled = false;
		npc.RequestPlayAnimation( PlayerCharacterOnMission.Animation.Summoned_Appear_Run );
	}//Start()

	//-------------------------------------------------------------------------
	internal override void Update( float deltaTime )
	{
		base.Update( deltaTime );

		PlayerCharacterOnMission owner = npc.SummonedOwner;
		// The offsets use world axes, not the owner's facing, so the spot does not depend on which
		// way the owner looks.
		Vector3 targetPos = owner.Position + Vector3.forward*1.5f+Vector3.right*0.7f;
		npc.SetLookAt( targetPos,0.0f );
		npc.charaController.enabled = false;
		float distance = npc.GetAnimationDeltaPosition().magnitude * 2;
		// Near the goal the step is clamped. For example, with an animation step of 0.2 the limit
		// is 0.4, so a remaining distance of 0.3 is moved straight along the NPC's forward
		// instead.
		if( distance > Vector3.Distance(targetPos,npc.Position) ) {
			npc.Move( Vector3.Distance(targetPos,npc.Position) * npc.transform.forward );
		}
		else {
			npc.Move( npc.GetAnimationDeltaPosition() );
		}
		if( Vector3.Distance(targetPos,npc.Position) < 0.5){
			npc.RequestPlayAnimation( PlayerCharacterOnMission.Animation.Summoned_Appear );
			npc.PlayVoice(PlayerCharacterOnMission.VoiceID.SummonedEntry, .0f);
			TransitionValue = 0;
		}
	}//Update()
}//class AIFsmState_RaidSummonedNpc_Appear_RunToPc
