/*
 * Shows the bond value increase for a summoned character at the start of its exit, then after one
 * second reports 0, BondValueUpEnd.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
internal class AIFsmState_MissionSummonedNpc_Disappear_BondValueUp : AIFsmState
{
	//-------------------------------------------------------------------------
	private PlayerCharacterOnMission npc;
	private float timer;

	//-------------------------------------------------------------------------
	internal AIFsmState_MissionSummonedNpc_Disappear_BondValueUp( PlayerCharacterOnMission npc ) : base( "BondValueUp" )
	{
		this.npc = npc;
	}//AIFsmState_MissionSummonedNpc_Disappear_BondValueUp()

	//-------------------------------------------------------------------------
	internal override void Init()
	{
		base.Init();

		this.timer = 0.0f;
	}//Init()

	//-------------------------------------------------------------------------
	internal override void Start()
	{
		base.Start();
		bool isPlayer = npc.SummonedOwner.IsPlayer();
		// Summons with an owner that is not the player skip the display but still wait the full
		// second.
		if( isPlayer ) {
			MissionController.Instance.BondsValueUpDisp( npc );
		}
	}//Start()

	//-------------------------------------------------------------------------
	internal override void Update( float deltaTime )
	{
		base.Update( deltaTime );

		this.timer += deltaTime;
		// Keeps reporting 0 on every frame after the second has passed, until the state changes.
		if( this.timer >= 1.0f ) {
			TransitionValue = 0;
		}
	}//Update()
}//class AIFsmState_MissionSummonedNpc_Disappear_BondValueUp
