/*
 * Runs a summoned character off the raid field toward a point 20 units along world left and 2
 * units along world forward from its owner, driven by animation motion. Once it is within 0.5
 * units, it destroys its GameObject and reports 0, DisappearEnd. Start disables the character
 * controller, clears effects, and starts the exit run, the exit voice and the DisappearRun state.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
internal class AIFsmState_RaidSummonedNpc_Disappear_Disappear : AIFsmState
{
	//-------------------------------------------------------------------------
	private PlayerCharacterOnMission npc;


	//-------------------------------------------------------------------------
	internal AIFsmState_RaidSummonedNpc_Disappear_Disappear( PlayerCharacterOnMission npc ) : base( "Disappear" )
	{
		this.npc = npc;
	}//AIFsmState_RaidSummonedNpc_Disappear_Disappear()

	//-------------------------------------------------------------------------
	internal override void Start()
	{
		base.Start();


		npc.charaController.enabled = false;
		npc.DestroyMagicEffects();
		npc.RequestPlayAnimation( PlayerCharacterOnMission.Animation.Summoned_Disappear_Run );
		npc.PlayVoice(PlayerCharacterOnMission.VoiceID.SummonedExit, .0f);
		npc.SetState( PlayerCharacterOnMission.PlayerState.DisappearRun );
	}//Start()

	//-------------------------------------------------------------------------
	internal override void Update( float deltaTime )
	{
		base.Update( deltaTime );

		PlayerCharacterOnMission owner = npc.SummonedOwner;
		// Recomputed from the owner's current position on every frame, so the goal moves with the
		// owner.
		Vector3 targetPos = owner.Position + Vector3.forward*2.0f+Vector3.left*20.0f;
		npc.SetLookAt( targetPos,0.0f );
		npc.Move( npc.GetAnimationDeltaPosition() );
		if( Vector3.Distance(targetPos,npc.Position) < 0.5f){
			npc.RequestPlayAnimation( PlayerCharacterOnMission.Animation.Idle );
			// Unity defers Destroy to the end of the frame, so the transition value below is still
			// set on this frame.
			GameObject.Destroy(npc.gameObject);
			TransitionValue = 0;
		}
	}//Update()
}//class AIFsmState_RaidSummonedNpc_Disappear_Disappear
