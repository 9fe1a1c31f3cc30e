/*
 * Holds the raid entrance until the NPC's ability slots exist, then reports 1, ChainReadyWaitEnd.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
internal class AIFsmState_RaidSummonedNpc_Appear_ChainReadyWait : AIFsmState
{
	//-------------------------------------------------------------------------
	private PlayerCharacterOnMission npc;


	//-------------------------------------------------------------------------
	internal AIFsmState_RaidSummonedNpc_Appear_ChainReadyWait( PlayerCharacterOnMission npc ) : base( "ChainReadyWait" )
	{
		this.npc = npc;
	}//AIFsmState_RaidSummonedNpc_Appear_ChainReadyWait()




	//-------------------------------------------------------------------------
	internal override void Update( float deltaTime )
	{
		base.Update( deltaTime );
		
		// Only a non-null array is checked, so an empty slot array also passes.
		if( npc.ability.abilitySlots != null ) {
			TransitionValue = 1;
		}
	}//Update()
}//class AIFsmState_RaidSummonedNpc_Appear_ChainReadyWait
