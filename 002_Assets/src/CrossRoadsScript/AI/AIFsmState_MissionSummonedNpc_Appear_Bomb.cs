/*
 * Sets off the summoned character's appearance bomb when the state starts. After 1.5 seconds it
 * reports 2, which is the mission entrance machine's BombEnd.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
internal class AIFsmState_MissionSummonedNpc_Appear_Bomb : AIFsmState
{
	//-------------------------------------------------------------------------
	private PlayerCharacterOnMission npc;
	private float timer;

	//-------------------------------------------------------------------------
	internal AIFsmState_MissionSummonedNpc_Appear_Bomb( PlayerCharacterOnMission npc ) : base( "Bomb" )
	{
		this.npc = npc;
	}//AIFsmState_MissionSummonedNpc_Appear_Bomb()

	//-------------------------------------------------------------------------
	internal override void Init()
	{
		base.Init();

		// Reset on each Init, so every entry waits the full 1.5 s again.
		this.timer = 0.0f;
	}//Init()

	//-------------------------------------------------------------------------
	internal override void Start()
	{
		base.Start();

		NPCAbilityController nac = npc.GetComponent<NPCAbilityController>();
		nac.BombInAppearance();
	}//Start()

	//-------------------------------------------------------------------------
	internal override void Update( float deltaTime )
	{
		base.Update( deltaTime );

		timer += deltaTime;
		// The timer keeps counting after 1.5 s, so 2 is reported again on every later frame until
		// the state changes.
		if( timer >= 1.5f ) {
			TransitionValue = 2;
		}
	}//Update()
}//class AIFsmState_MissionSummonedNpc_Appear_Bomb
