/*
 * Runs two FSMs for one raid character in sequence: a ready phase, then a battle phase. Initialize
 * must be called first; until then readyAI is null and AIUpdate returns at once. Each AIUpdate
 * switches to the battle FSM when the ready one reports end, then updates the current FSM. If the
 * character's resetBehavior flag is set, AIUpdate clears effects and ability, idles the character,
 * resets both FSMs and restarts the ready one.
 */
using UnityEngine;

internal class RaidPlayerAIController : AIController
{
	PlayerCharacterOnMission character;

	RaidPlayerAIModelFsm_Ready_RainTrace readyAI;
	RaidPlayerAIModelFsm_Battle_RainTrace battleAI;
	AIModelFsm currentAI;

	internal RaidPlayerAIController(PlayerCharacterOnMission character)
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
		this.readyAI = new RaidPlayerAIModelFsm_Ready_RainTrace(this.character);
		this.readyAI.Initialize();
		this.battleAI = new RaidPlayerAIModelFsm_Battle_RainTrace(this.character);
		this.battleAI.Initialize();
		this.readyAI.Start();
		this.currentAI = this.readyAI;
	}

	protected override void AIUpdate(float deltaTime)
	{
		if (this.readyAI == null)
		{
			return;
		}

		// Because currentAI moves off readyAI here, the battle FSM is started only once per ready
		// cycle.
		if (this.currentAI == this.readyAI && this.readyAI.IsEnd())
		{
			this.battleAI.Start();
			this.currentAI = this.battleAI;
		}

		if (this.currentAI != null)
		{
			this.currentAI.Update(deltaTime);
		}

		// Checking the reset flag after the update means a reset raised during this frame's update
		// takes effect in the same frame.
		if (this.character.resetBehavior)
		{
			this.character.DestroyMagicEffects();
			this.character.ability.Reset();
			this.character.resetBehavior = false;
			this.character.SetState(PlayerCharacterOnMission.PlayerState.Idle);
			this.readyAI.Reset();
			this.battleAI.Reset();
			this.readyAI.Start();
			this.currentAI = this.readyAI;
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
}
