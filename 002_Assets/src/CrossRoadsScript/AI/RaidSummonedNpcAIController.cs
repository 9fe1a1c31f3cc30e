/*
 * Takes a raid summon through three AI machines in order: entrance, ability, then exit. It keeps
 * one machine current and updates only that one each frame. Initialize builds and initializes all
 * three but starts only the entrance. AIUpdate switches machines before updating, so a newly
 * started machine gets its first update in the same frame. Once the exit machine is current,
 * nothing switches away from it.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
internal class RaidSummonedNpcAIController : AIController
{
	//-------------------------------------------------------------------------
	private PlayerCharacterOnMission npc;
		
	private RaidSummonedNpcAIModelFsm_Appear_RainTrace appearAI;
	private RaidSummonedNpcAIModelFsm_Ability_RainTrace abilityAI;
	private RaidSummonedNpcAIModelFsm_Disappear_RainTrace disappearAI;
	private AIModelFsm currentAI;

	//-------------------------------------------------------------------------
	internal RaidSummonedNpcAIController( PlayerCharacterOnMission npc )
	{
		this.npc = npc;
	}//RaidSummonedNpcAIController()

	//-------------------------------------------------------------------------
	internal PlayerCharacterOnMission Npc
	{
		get { return this.npc; }
	}//Npc

	//-------------------------------------------------------------------------
	internal override void Initialize()
	{
		npc.InitializeMission();

		this.appearAI = new RaidSummonedNpcAIModelFsm_Appear_RainTrace( npc );
		this.appearAI.Initialize();


		this.abilityAI = new RaidSummonedNpcAIModelFsm_Ability_RainTrace( npc );
		this.abilityAI.Initialize();


		this.disappearAI = new RaidSummonedNpcAIModelFsm_Disappear_RainTrace( npc );
		this.disappearAI.Initialize();


		this.appearAI.Start();
		this.currentAI = this.appearAI;
	}//Initialize()

	//-------------------------------------------------------------------------
	protected override void AIUpdate( float deltaTime )
	{
		// Guards against updates that arrive before Initialize has built all three machines.
		if( this.appearAI == null
		 || this.abilityAI == null
		 || this.disappearAI == null ) {
			return;
		}

		if( this.currentAI == this.appearAI
			|| this.currentAI == this.abilityAI ) {	//アビリティー使用
			if( this.currentAI == this.appearAI && this.appearAI.IsEnd() ) {
				this.abilityAI.Start();
				this.currentAI = this.abilityAI;
			}
			else if( this.currentAI == this.abilityAI && this.abilityAI.IsEnd() ) {
				this.disappearAI.Start();
				this.currentAI = this.disappearAI;
			}
			else { //絆スキル使っているときは変身が解けそう
				// While the entrance or ability machine is still running, a battle that is cleared
				// and no longer in progress skips straight to the exit machine.
				MissionController mc = MissionController.Instance;
				if( !mc.inBattle && mc.clearBattle ) {
					this.disappearAI.Start();
					this.currentAI = this.disappearAI;
				}
			}
		}

		if( currentAI != null ) {
			this.currentAI.Update( deltaTime );
		}
	}//AIUpdate()

	//-------------------------------------------------------------------------
	internal override string DebugLogText()
	{
		// Returns an empty string until a machine is current.
		if( currentAI != null) {
			return this.currentAI.DebugLogText();
		}
		return string.Empty;
	}//DebugLogText()
}//class RaidSummonedNpcAIController
