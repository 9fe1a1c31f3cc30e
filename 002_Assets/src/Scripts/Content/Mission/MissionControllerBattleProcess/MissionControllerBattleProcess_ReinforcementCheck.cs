/*
 * Adds reinforcements to the current wave each frame once its remaining enemy count has fallen to
 * the threshold of the objective. For example, a threshold of 2 and reinforcements of 5 raise a
 * count of 2 to 7. It also raises the flags that the tutorial and NPC dialogue processes wait on.
 */
using UnityEngine;

internal class MissionControllerBattleProcess_ReinforcementCheck : MissionControllerBattleProcessBase
{
	internal MissionControllerBattleProcess_ReinforcementCheck() : base("ReinforcementCheck")
	{
	}

	internal override void Update(float deltaTime)
	{
		MissionController missionController = MissionController.Instance;

		// During an opening raid battle the first objective is used, but the enemy count is still
		// read at missionProgress - 1.
		MissionObjective objective = missionController.objectives[0];
		if (missionController.openingRaidBattle == false)
		{
			objective = missionController.objectives[missionController.missionProgress - 1];
		}
		if (objective.reinforcementsOn == true &&
			missionController.enemyNumbers[missionController.missionProgress - 1] <= objective.reinforcementsCondition &&
			objective.IsReinforceEnd() == false)
		{
			missionController.enemyNumbers[missionController.missionProgress - 1] += objective.reinforcements;
			missionController.Reinforce();
			missionController.isTutorialReinforcement = true;
			missionController.isNpcDialogueReinforcement = true;
		}
		base.Update(deltaTime);
	}
}
