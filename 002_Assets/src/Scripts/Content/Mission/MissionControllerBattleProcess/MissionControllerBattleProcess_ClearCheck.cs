/*
 * Decides once per frame whether the current wave of a mission has been cleared. When it has, it
 * sets the clear on the shared MissionController, ends every AbilityEffect in the scene and
 * restores time scale and camera. Start moves the step from None to Check, and Update only works
 * while in Check. After a clear the step stays at Clear, so the clean-up runs once and IsClear
 * keeps returning true until Init.
 */
using UnityEngine;

internal class MissionControllerBattleProcess_ClearCheck : MissionControllerBattleProcessBase
{
	private enum Step
	{
		None = 0,
		Check,
		Clear,
	};

	private Step step = Step.None;

	internal MissionControllerBattleProcess_ClearCheck() : base("ClearCheck")
	{
	}

	internal override void Init()
	{
		base.Init();
		step = Step.None;
	}

	internal override void Start()
	{
		base.Start();
		step = Step.Check;
	}

	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);

		MissionController missionController = MissionController.Instance;

		// The checks run in order and the first match wins. An opening raid battle, enemies left
		// in the current wave, pending reinforcements, or a true result from CheckPlayersLife (the
		// call GameOverCheck treats as game over) each block the clear. missionProgress is
		// 1-based, so at progress 2 the wave data read is index 1.
		if (step == Step.Check)
		{
			bool isClear = false;
			if (missionController.openingRaidBattle)
			{
				isClear = false;
			}
			else if (missionController.enemyNumbers[missionController.missionProgress - 1] != 0)
			{
				isClear = false;
			}
			else if (missionController.enemyNumbers[missionController.missionProgress - 1] == 0 &&
					 missionController.objectives[missionController.missionProgress - 1].reinforcementsOn == true &&
					 missionController.objectives[missionController.missionProgress - 1].IsReinforceEnd() == false)
			{
				isClear = false;
			}
			else if (missionController.CheckPlayersLife() == true)
			{
				isClear = false;
			}
			else
			{
				if (missionController.thePlayer != null)
				{
					missionController.thePlayer.ChangeTarget(null, false);
				}

				missionController.inBattle = false;
				missionController.clearBattle = true;
				isClear = true;
			}

			if (isClear == true)
			{
				missionController.ResetPlayerCharactersStatus();
				missionController.ChangeTimeScale(1.0f);
				MissionCamera.Instance.GrayscaleEffectOnOff(false);

				AbilityEffect[] aes = UnityEngine.Object.FindObjectsOfType(typeof(AbilityEffect)) as AbilityEffect[];
				foreach (AbilityEffect ae in aes)
				{
					ae.End();
				}

				if (missionController.raidMission == true)
				{
					if (missionController.missionProgress == missionController.missionLevels)
					{
						if (missionController.friendA != null)
						{
							missionController.friendA.ShowDialogue(PlayerCharacterOnMission.dialogueDefine.MissionEnd, 4.0f);
						}
						if (missionController.friendB != null)
						{
							missionController.friendB.ShowDialogue(PlayerCharacterOnMission.dialogueDefine.MissionEnd, 4.0f);
						}
					}
				}

				this.step = Step.Clear;
			}
		}
	}

	internal bool IsClear()
	{
		return (this.step == Step.Clear);
	}

	internal override string DebugLogText()
	{
		string str = base.DebugLogText();
		str += "Step = " + this.step + "\n";
		return str;
	}
}
