/*
 * Runs three mission-controller AI models in a fixed order, ready then battle then end, and
 * updates only the current one each frame. Initialize must run first; until it has, AIUpdate
 * returns without doing anything. A switch happens only when the current model reports IsEnd. The
 * next model is started in that same frame, before its first Update, and once the end model is
 * current it is never left.
 */
using UnityEngine;

internal class RaidMissionControllerAIController : AIController
{
	RaidMissionControllerAIModelFsm_Ready_RainTrace readyAI = null;
	RaidMissionControllerAIModel_Battle_RainTrace battleAI = null;
	RaidMissionControllerAIModelFsm_End_RainTrace endAI = null;
	AIModel currentAI = null;

	internal override void Initialize()
	{
		this.readyAI = new RaidMissionControllerAIModelFsm_Ready_RainTrace();
		this.readyAI.Initialize();
		this.battleAI = new RaidMissionControllerAIModel_Battle_RainTrace();
		this.battleAI.Initialize();
		this.endAI = new RaidMissionControllerAIModelFsm_End_RainTrace();
		this.endAI.Initialize();

		this.readyAI.Start();
		this.currentAI = this.readyAI;
	}

	override protected void AIUpdate(float deltaTime)
	{
		if (this.readyAI == null ||
			this.battleAI == null ||
			this.endAI == null)
		{
			return;
		}

		// The two checks are chained with else, so at most one switch happens per frame.
		if (this.currentAI == this.readyAI && this.readyAI.IsEnd() == true)
		{
			this.battleAI.Start();
			this.currentAI = this.battleAI;
		}
		else if (this.currentAI == this.battleAI && this.battleAI.IsEnd() == true)
		{
			this.endAI.Start();
			this.currentAI = this.endAI;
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
			return (this.currentAI.DebugLogText());
		}
		return (string.Empty);
	}
}
