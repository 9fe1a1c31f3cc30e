/*
 * Plays battle NPC dialogue at three moments: battle start, when reinforcements arrive and when a
 * rare enemy appears. Start plays the battle-start line at once and arms two independent step
 * machines. Both are advanced on every Update, and each plays its line at most once until Start
 * runs again. After Init both sit at None and do nothing.
 */
using UnityEngine;

internal class MissionControllerBattleProcess_NpcDialogueCheck : MissionControllerBattleProcessBase
{
	private enum StepReinforcement
	{
		None = 0,
		ReinforcementWait,
		WaitTime,
		ShowDialogue,
		End,
	};

	private StepReinforcement stepReinforcement = StepReinforcement.None;
	private float reinforcementTimer = 0.0f;

	private enum StepRareEnemyPop
	{
		None = 0,
		RareEnemyPopWait,
		ShowDialogueWait,
		ShowDialogue,
		End,
	};

	private StepRareEnemyPop stepRareEnemyPop = StepRareEnemyPop.None;
	private float rareEnemyPoptTimer = 0.0f;

	internal MissionControllerBattleProcess_NpcDialogueCheck() : base("NpcDialogueCheck")
	{
	}

	internal override void Init()
	{
		base.Init();

		this.stepReinforcement = StepReinforcement.None;
		this.reinforcementTimer = 0.0f;

		this.stepRareEnemyPop = StepRareEnemyPop.None;
		this.rareEnemyPoptTimer = 0.0f;
	}

	internal override void Start()
	{
		base.Start();

		MissionController missionController = MissionController.Instance;

		missionController.StartNpcDialogue(BattleNpcDialogueHappenTimingType.BattleStart);

		// The reinforcement flag is cleared here, so only a flag raised after battle start, as
		// ReinforcementCheck does, triggers the line.
		missionController.isNpcDialogueReinforcement = false;
		this.stepReinforcement = StepReinforcement.ReinforcementWait;

		this.stepRareEnemyPop = StepRareEnemyPop.RareEnemyPopWait;
	}

	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);

		MissionController missionController = MissionController.Instance;

		switch (this.stepReinforcement)
		{
			case StepReinforcement.ReinforcementWait:
				if (missionController.isNpcDialogueReinforcement == true)
				{
					this.stepReinforcement = StepReinforcement.WaitTime;
				}
				break;

			case StepReinforcement.WaitTime:
				// The timer counts only in this step, so the reinforcement line plays one second
				// after the flag was first seen.
				this.reinforcementTimer += deltaTime;
				if (this.reinforcementTimer >= 1.0f)
				{
					this.stepReinforcement = StepReinforcement.ShowDialogue;
				}
				break;

			case StepReinforcement.ShowDialogue:
				missionController.StartNpcDialogue(BattleNpcDialogueHappenTimingType.Reinforcement);
				this.stepReinforcement = StepReinforcement.End;
				break;
		}

		switch (this.stepRareEnemyPop)
		{
			case StepRareEnemyPop.RareEnemyPopWait:
				if (missionController.isNpcDialogueRareEnemyPop == true)
				{
					// If the battle-start dialogue is still the one playing, the rare-enemy line
					// is held until currentPlayNpcDialogueTimingType reports another timing.
					if (missionController.currentPlayNpcDialogueTimingType == BattleNpcDialogueHappenTimingType.BattleStart)
					{
						this.stepRareEnemyPop = StepRareEnemyPop.ShowDialogueWait;
					}
					else
					{
						this.stepRareEnemyPop = StepRareEnemyPop.ShowDialogue;
					}
				}
				break;

			case StepRareEnemyPop.ShowDialogueWait:
				if (missionController.currentPlayNpcDialogueTimingType != BattleNpcDialogueHappenTimingType.BattleStart)
				{
					this.stepRareEnemyPop = StepRareEnemyPop.ShowDialogue;
				}
				break;

			case StepRareEnemyPop.ShowDialogue:
				// The two-second delay counts from entering this step, that is after any
				// battle-start timing has changed, not from the moment the flag was set.
				this.rareEnemyPoptTimer += deltaTime;
				if (this.rareEnemyPoptTimer >= 2.0f)
				{
					missionController.StartNpcDialogue(BattleNpcDialogueHappenTimingType.RareEnemyPop);
					this.stepRareEnemyPop = StepRareEnemyPop.End;
				}
				break;
		}
	}

	internal override string DebugLogText()
	{
		string str = base.DebugLogText();
		str += "StepReinforcement = " + this.stepReinforcement + "\n";
		str += "StepRareEnemyPop = " + this.stepRareEnemyPop + "\n";
		return str;
	}
}
