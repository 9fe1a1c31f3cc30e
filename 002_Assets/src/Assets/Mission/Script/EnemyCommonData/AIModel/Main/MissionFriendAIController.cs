/// <summary>
/// Moves a friend character through a ready machine and then a battle machine. Initialize builds
/// both but starts only the ready one. AIUpdate switches to battle once ready has ended and ticks
/// whichever machine is current. A set resetBehavior flag clears magic effects and abilities, idles
/// the character, resets both machines and restarts from ready.
/// </summary>
internal class MissionFriendAIController : AIController
{
	private PlayerCharacterOnMission character;

	private MissionFriendAIModelFsm_Ready_RainTrace readyAI;

	private MissionFriendAIModelFsm_Battle_RainTrace battleAI;

	private AIModelFsm currentAI;

	internal PlayerCharacterOnMission Character
	{
		get
		{
			return character;
		}
	}

	internal MissionFriendAIController(PlayerCharacterOnMission character)
	{
		this.character = character;
	}

	internal override void Initialize()
	{
		character.InitializeMission();
		readyAI = new MissionFriendAIModelFsm_Ready_RainTrace(character);
		readyAI.Initialize();
		battleAI = new MissionFriendAIModelFsm_Battle_RainTrace(character);
		battleAI.Initialize();
		readyAI.Start();
		currentAI = readyAI;
	}

	protected override void AIUpdate(float deltaTime)
	{
		// This guards against AIUpdate being called before Initialize has built the machines.
		if (readyAI == null)
		{
			return;
		}
		if (currentAI == readyAI && readyAI.IsEnd())
		{
			battleAI.Start();
			currentAI = battleAI;
		}
		if (currentAI != null)
		{
			currentAI.Update(deltaTime);
		}
		// The flag is checked after the tick and cleared at once, so each request causes exactly
		// one restart from ready.
		if (character.resetBehavior)
		{
			character.DestroyMagicEffects();
			character.ability.Reset();
			character.resetBehavior = false;
			character.SetState(PlayerCharacterOnMission.PlayerState.Idle);
			readyAI.Reset();
			battleAI.Reset();
			readyAI.Start();
			currentAI = readyAI;
		}
	}

	internal override string DebugLogText()
	{
		if (currentAI != null)
		{
			return currentAI.DebugLogText();
		}
		return string.Empty;
	}
}
