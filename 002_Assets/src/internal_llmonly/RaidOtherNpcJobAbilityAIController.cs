/// <summary>
/// Runs a raid NPC's job ability through the single FSM
/// RaidOtherNpcJobAbilityAIModelFsm_Ability_RainTrace, which Initialize builds and starts and
/// AIUpdate advances each frame. No other FSM follows, so the same FSM keeps updating after End,
/// and updates do nothing before Initialize.
/// </summary>
internal class RaidOtherNpcJobAbilityAIController : AIController
{
	internal RaidOtherNpcJobAbilityAIController(PlayerCharacterOnMission character)
	{
		this.character = character;
	}

	internal PlayerCharacterOnMission Character
	{
		get
		{
			return this.character;
		}
	}

	internal override void Initialize()
	{
		this.character.InitializeMission();
		this.abilityAI = new RaidOtherNpcJobAbilityAIModelFsm_Ability_RainTrace(this.character);
		this.abilityAI.Initialize();
		this.abilityAI.Start();
	}

	protected override void AIUpdate(float deltaTime)
	{
		if (this.abilityAI != null)
		{
			this.abilityAI.Update(deltaTime);
		}
	}

	internal override string DebugLogText()
	{
		if (this.abilityAI != null)
		{
			return this.abilityAI.DebugLogText();
		}
		return string.Empty;
	}

	private PlayerCharacterOnMission character;

	private RaidOtherNpcJobAbilityAIModelFsm_Ability_RainTrace abilityAI;
}
