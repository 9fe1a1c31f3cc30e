/*
 * Sends a summoned character off after a mission. Start disables its character controller, clears
 * its effects, and starts the exit run, the exit voice and the DisappearRun state. Update steers
 * it toward the summons point nearest its owner. Once it is close, Update starts a 0.5 s fade-out
 * and reports 1, DisappearEnd.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
internal class AIFsmState_MissionSummonedNpc_Disappear_Disappear : AIFsmState
{
	//-------------------------------------------------------------------------
	private PlayerCharacterOnMission npc;

	//-------------------------------------------------------------------------
	internal AIFsmState_MissionSummonedNpc_Disappear_Disappear( PlayerCharacterOnMission npc ) : base( "Disappear" )
	{
		this.npc = npc;
	}//AIFsmState_MissionSummonedNpc_Disappear_Disappear()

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
		// The goal is recomputed from the owner's current position on every frame and flattened to
		// y 0.
		Vector3 targetPos = MissionController.Instance.GetNearestSummonsPoint( owner.Position );
		targetPos.y = 0.0f;
		Vector3 dir = targetPos - npc.Position;
		dir = dir.normalized;
		npc.SetLookAt( targetPos );
		// Uses the same arrival rule as the entrance run: being within twice this frame's
		// animation movement counts as reached.
		float distance = npc.GetAnimationDeltaPosition().magnitude * 2;
		bool passTarget = ( Vector3.Distance(targetPos,npc.Position) <= distance );
		if( passTarget == true ){
			npc.StartFadeOut( 0.5f );
			TransitionValue = 1;
		}
	}//Update()
}//class AIFsmState_MissionSummonedNpc_Disappear_Disappear
