/*
 * Watches the RaidMissionTimeoutMonitor and, once time runs out, moves through an enum-driven
 * sequence of at most one step per frame. Outside the opening battle, expiry opens the game-over
 * screen, and its result chooses what follows. Revive refills the clock and revives the player
 * after one second, then checking resumes. The crystal shop path fades out, shows the shop and
 * then waits for the next result. Rescue or retire shows an end message. The opening battle, and
 * rescue or retire, then play the time-out dialogue, pause two seconds, fade out, and one second
 * later start a battle-end state directly.
 */
using UnityEngine;

internal class RaidMissionControllerBattleProcess_TimeUpCheck : MissionControllerBattleProcessBase
{
	private RaidMissionControllerBattleProcess_TimeUpCheck.Step step;

	private float timer;

	internal RaidMissionControllerBattleProcess_TimeUpCheck() : base("TimeUpCheck")
	{
	}

	internal override void Init()
	{
		base.Init();
		this.step = RaidMissionControllerBattleProcess_TimeUpCheck.Step.None;
		this.timer = 0f;
	}

	internal override void Start()
	{
		base.Start();
		this.step = RaidMissionControllerBattleProcess_TimeUpCheck.Step.Check;
	}

	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);
		MissionController instance = MissionController.Instance;
		// Only the Check step reads this component's TimeLeft.
		RaidMissionTimeoutMonitor component = instance.GetComponent<RaidMissionTimeoutMonitor>();
		switch (this.step)
		{
		case RaidMissionControllerBattleProcess_TimeUpCheck.Step.Check:
			// The test is strictly below zero, so a time left of exactly 0 keeps checking.
			if (component.TimeLeft < 0f)
			{
				if (!instance.openingRaidBattle)
				{
					this.step = RaidMissionControllerBattleProcess_TimeUpCheck.Step.GameOverStart;
				}
				else
				{
					this.step = RaidMissionControllerBattleProcess_TimeUpCheck.Step.NpcDialogue;
				}
			}
			break;
		case RaidMissionControllerBattleProcess_TimeUpCheck.Step.GameOverStart:
			instance.StartGameOver();
			this.step = RaidMissionControllerBattleProcess_TimeUpCheck.Step.GameOverEndWait;
			break;
		// Waits until the game-over content has started and ended, then records its result on the
		// controller; a result outside the handled cases keeps this step waiting.
		case RaidMissionControllerBattleProcess_TimeUpCheck.Step.GameOverEndWait: {
			MissionGameOverAdditionalContent missionGameOverAdditionalContent = instance.gameOverContent;
			if (missionGameOverAdditionalContent != null && missionGameOverAdditionalContent.isStart && missionGameOverAdditionalContent.IsEnd())
			{
				instance.gameOverResult = missionGameOverAdditionalContent.result;
				if (missionGameOverAdditionalContent.result == MissionGameOverAdditionalContent.Result.Revive)
				{
					this.step = RaidMissionControllerBattleProcess_TimeUpCheck.Step.ReviveStart;
				}
				else if (missionGameOverAdditionalContent.result == MissionGameOverAdditionalContent.Result.Rescue || missionGameOverAdditionalContent.result == MissionGameOverAdditionalContent.Result.Retire)
				{
					// exception_camera 2 selects the wave victory message and any other value the
					// complete message, matching how the go-sign state picks start messages.
					if (RaidMissionController.Instance.raid_enemy_paramerter_data.exception_camera != 2)
					{
						instance.ShowCompleteMessage();
					}
					else
					{
						instance.ShowWaveVictoryMessage();
					}
					instance.EndGameOver();
					this.step = RaidMissionControllerBattleProcess_TimeUpCheck.Step.NpcDialogue;
				}
				else if (missionGameOverAdditionalContent.result == MissionGameOverAdditionalContent.Result.TransShop)
				{
					this.step = RaidMissionControllerBattleProcess_TimeUpCheck.Step.CrystalShopStart;
				}
			}
			break;
		}
		case RaidMissionControllerBattleProcess_TimeUpCheck.Step.ReviveStart:
			this.step = RaidMissionControllerBattleProcess_TimeUpCheck.Step.Revive;
			this.timer = 0f;
			// Refills the clock to battle_time plus 0.99, so 180 becomes 180.99, and resets the
			// timer color and its flag before closing the game-over screen.
			RaidMissionTimeoutMonitor.Instance.timeLeft = RaidMissionController.Instance.raid_data.battle_time + 0.99f;
			if (RaidMissionTimeoutMonitor.Instance.timeLeftUI != null)
			{
				RaidMissionTimeoutMonitor.Instance.timeLeftUI.ChengeColor(Color.white);
			}
			RaidMissionTimeoutMonitor.Instance.chengeColor = false;
			instance.EndGameOver();
			break;
		case RaidMissionControllerBattleProcess_TimeUpCheck.Step.Revive:
			this.timer += deltaTime;
			// After one second the player revives, surrender is re-enabled and the step returns to
			// Check, so a later time-out can repeat the cycle.
			if (this.timer >= 1f)
			{
				instance.PlayerRevive();
				instance.surrenderButton.SetEnable(true);
				this.step = RaidMissionControllerBattleProcess_TimeUpCheck.Step.Check;
			}
			break;
		case RaidMissionControllerBattleProcess_TimeUpCheck.Step.CrystalShopStart:
			// Fast battle speed passes 0.5 to FadeOut; other speeds use its default.
			if (SaveDataManager.Instance.battleSpeed != BattleSpeed.Fast)
			{
				instance.screen.FadeOut();
			}
			else
			{
				instance.screen.FadeOut(0.5f);
			}
			this.step = RaidMissionControllerBattleProcess_TimeUpCheck.Step.CrystalShopWait;
			break;
		case RaidMissionControllerBattleProcess_TimeUpCheck.Step.CrystalShopWait:
			if (instance.screen.IsFadeOutEnd())
			{
				instance.HideGameOver();
				this.step = RaidMissionControllerBattleProcess_TimeUpCheck.Step.CrystalShop;
			}
			break;
		case RaidMissionControllerBattleProcess_TimeUpCheck.Step.CrystalShop:
			instance.ShowGameOverShopContent();
			// After the shop opens, the step returns to GameOverEndWait to read the next game-over
			// result.
			this.step = RaidMissionControllerBattleProcess_TimeUpCheck.Step.GameOverEndWait;
			break;
		case RaidMissionControllerBattleProcess_TimeUpCheck.Step.NpcDialogue:
			// The opening battle skips the time-out dialogue but still waits until no NPC dialogue
			// is playing.
			if (!instance.openingRaidBattle)
			{
				instance.StartNpcDialogue(BattleNpcDialogueHappenTimingType.RaidBossTimeOut);
			}
			this.step = RaidMissionControllerBattleProcess_TimeUpCheck.Step.NpcDialogueEndWait;
			break;
		case RaidMissionControllerBattleProcess_TimeUpCheck.Step.NpcDialogueEndWait:
			if (MissionController.Instance.currentPlayNpcDialogueData == null)
			{
				this.step = RaidMissionControllerBattleProcess_TimeUpCheck.Step.FadeOut;
			}
			break;
		case RaidMissionControllerBattleProcess_TimeUpCheck.Step.FadeOut:
			this.timer += deltaTime;
			if (this.timer >= 2f)
			{
				// After two seconds surrender is disabled and the screen fades, then the timer
				// restarts for the battle-end delay.
				instance.surrenderButton.SetEnable(false);
				if (SaveDataManager.Instance.battleSpeed != BattleSpeed.Fast)
				{
					instance.screen.FadeOut();
				}
				else
				{
					instance.screen.FadeOut(0.5f);
				}
				this.step = RaidMissionControllerBattleProcess_TimeUpCheck.Step.BattleEnd;
				this.timer = 0f;
			}
			break;
		case RaidMissionControllerBattleProcess_TimeUpCheck.Step.BattleEnd:
			this.timer += deltaTime;
			if (this.timer >= 1f)
			{
				// The battle-end state is created and started directly here, and the step moves to
				// End, which Update no longer handles.
				AIFsmState_RaidMissionController_End_BattleEnd aifsmState_RaidMissionController_End_BattleEnd = new AIFsmState_RaidMissionController_End_BattleEnd();
				aifsmState_RaidMissionController_End_BattleEnd.Start();
				this.step = RaidMissionControllerBattleProcess_TimeUpCheck.Step.End;
			}
			break;
		}
	}

	internal override string DebugLogText()
	{
		string text = base.DebugLogText();
		string text2 = text;
		text = string.Concat(new object[]
		{
			text2,
			"Step = ",
			this.step,
			"\n"
		});
		return text;
	}

	/// <summary>
	/// None (after Init) and End have no case in Update, so the process stays idle in them.
	/// </summary>
	private enum Step
	{
		None,
		Check,
		GameOverStart,
		GameOverEndWait,
		ReviveStart,
		Revive,
		CrystalShopStart,
		CrystalShopWait,
		CrystalShop,
		NpcDialogue,
		NpcDialogueEndWait,
		FadeOut,
		BattleEnd,
		End
	}
}
