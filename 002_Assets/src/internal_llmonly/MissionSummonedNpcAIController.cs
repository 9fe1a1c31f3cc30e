/// <summary>
/// Sequences a summoned NPC through three FSMs in order, appear, ability and disappear, updating
/// only the current one each frame. Initialize builds and initializes all three but starts only
/// appear. AIUpdate switches when the current FSM reports IsEnd, or jumps to disappear once the
/// battle is over and cleared. The switch happens before the update, so the new FSM runs in the
/// same frame. Disappear is never left.
/// </summary>
internal class MissionSummonedNpcAIController : AIController
{
	internal MissionSummonedNpcAIController(PlayerCharacterOnMission npc)
	{
		this.npc = npc;
	}

	internal PlayerCharacterOnMission Npc
	{
		get
		{
			return this.npc;
		}
	}

	internal override void Initialize()
	{
		this.npc.InitializeMission();
		this.appearAI = new MissionSummonedNpcAIModelFsm_Appear_RainTrace(this.npc);
		this.appearAI.Initialize();
		this.abilityAI = new MissionSummonedNpcAIModelFsm_Ability_RainTrace(this.npc);
		this.abilityAI.Initialize();
		this.disappearAI = new MissionSummonedNpcAIModelFsm_Disappear_RainTrace(this.npc);
		this.disappearAI.Initialize();
		this.appearAI.Start();
		this.currentAI = this.appearAI;
	}

	protected override void AIUpdate(float deltaTime)
	{
		// Before Initialize the three FSMs are null, so updates are ignored.
		if (this.appearAI == null || this.abilityAI == null || this.disappearAI == null)
		{
			return;
		}
		if (this.currentAI == this.appearAI || this.currentAI == this.abilityAI)
		{
			if (this.currentAI == this.appearAI && this.appearAI.IsEnd())
			{
				this.abilityAI.Start();
				this.currentAI = this.abilityAI;
			}
			else if (this.currentAI == this.abilityAI && this.abilityAI.IsEnd())
			{
				this.disappearAI.Start();
				this.currentAI = this.disappearAI;
			}
			else
			{
				MissionController instance = MissionController.Instance;
				// Checked only while appear or ability is current and has not just ended; a
				// cleared battle then cuts the sequence short straight to disappear.
				if (!instance.inBattle && instance.clearBattle)
				{
					this.disappearAI.Start();
					this.currentAI = this.disappearAI;
				}
			}
		}
		if (this.currentAI != null)
		{
			this.currentAI.Update(deltaTime);
		}
	}

	internal override string DebugLogText()
	{
		if (this.currentAI != null)
		{
			return this.currentAI.DebugLogText();
		}
		return string.Empty;
	}

	private PlayerCharacterOnMission npc;

	private MissionSummonedNpcAIModelFsm_Appear_RainTrace appearAI;

	private MissionSummonedNpcAIModelFsm_Ability_RainTrace abilityAI;

	private MissionSummonedNpcAIModelFsm_Disappear_RainTrace disappearAI;

	private AIModelFsm currentAI;
}
