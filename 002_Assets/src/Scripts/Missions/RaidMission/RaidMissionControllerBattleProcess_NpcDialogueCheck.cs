/// <summary>
/// Plays NPC dialogues at battle start and when the leader enemy's HP falls to half or to a tenth.
/// Init parks both HP trackers at None, which Update ignores; Start plays the start dialogue,
/// clears isNpcDialogueReinforcement and arms both trackers at Wait. Each frame, a waiting tracker
/// scans the current objective's enemies up to the first isLeader one and tests whether its HP is
/// at or below the threshold, for example 500 and 100 for HP_MAX 1000. A tracker that passes waits
/// one accumulated second, starts its dialogue once and settles at End; the trackers are
/// independent, so one hit may trigger both.
/// </summary>
internal class RaidMissionControllerBattleProcess_NpcDialogueCheck : MissionControllerBattleProcessBase
{
	private RaidMissionControllerBattleProcess_NpcDialogueCheck.StepRaidBossHpHalf stepRaidBossHpHalf;

	private float raidBossHpHalfTimer;

	private RaidMissionControllerBattleProcess_NpcDialogueCheck.StepRaidBossHpFew stepRaidBossHpFew;

	private float raidBossHpFewTimer;

	internal RaidMissionControllerBattleProcess_NpcDialogueCheck() : base("NpcDialogueCheck")
	{
	}

	internal override void Init()
	{
		base.Init();
		this.stepRaidBossHpHalf = RaidMissionControllerBattleProcess_NpcDialogueCheck.StepRaidBossHpHalf.None;
		this.raidBossHpHalfTimer = 0f;
		this.stepRaidBossHpFew = RaidMissionControllerBattleProcess_NpcDialogueCheck.StepRaidBossHpFew.None;
		this.raidBossHpFewTimer = 0f;
	}

	internal override void Start()
	{
		base.Start();
		MissionController instance = MissionController.Instance;
		instance.StartNpcDialogue(BattleNpcDialogueHappenTimingType.BattleStart);
		instance.isNpcDialogueReinforcement = false;
		this.stepRaidBossHpHalf = RaidMissionControllerBattleProcess_NpcDialogueCheck.StepRaidBossHpHalf.Wait;
		this.stepRaidBossHpFew = RaidMissionControllerBattleProcess_NpcDialogueCheck.StepRaidBossHpFew.Wait;
	}

	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);
		MissionController instance = MissionController.Instance;
		MissionObjective currentObjective = instance.GetCurrentObjective();
		switch (this.stepRaidBossHpHalf)
		{
		case RaidMissionControllerBattleProcess_NpcDialogueCheck.StepRaidBossHpHalf.Wait:
			if (currentObjective != null)
			{
				for (int i = 0; i < currentObjective.enemyInstances.Length; i++)
				{
					EnemyCommonData component = currentObjective.enemyInstances[i].GetComponent<EnemyCommonData>();
					if (component.isLeader)
					{
						if (component.attribute.HP <= component.attribute.HP_MAX / 2f)
						{
							this.stepRaidBossHpHalf = RaidMissionControllerBattleProcess_NpcDialogueCheck.StepRaidBossHpHalf.WaitTime;
						}
						break;
					}
				}
			}
			break;
		case RaidMissionControllerBattleProcess_NpcDialogueCheck.StepRaidBossHpHalf.WaitTime:
			this.raidBossHpHalfTimer += deltaTime;
			if (this.raidBossHpHalfTimer >= 1f)
			{
				this.stepRaidBossHpHalf = RaidMissionControllerBattleProcess_NpcDialogueCheck.StepRaidBossHpHalf.ShowDialogue;
			}
			break;
		case RaidMissionControllerBattleProcess_NpcDialogueCheck.StepRaidBossHpHalf.ShowDialogue:
			instance.StartNpcDialogue(BattleNpcDialogueHappenTimingType.RaidBossHpHalf);
			this.stepRaidBossHpHalf = RaidMissionControllerBattleProcess_NpcDialogueCheck.StepRaidBossHpHalf.End;
			break;
		}
		switch (this.stepRaidBossHpFew)
		{
		case RaidMissionControllerBattleProcess_NpcDialogueCheck.StepRaidBossHpFew.Wait:
			if (currentObjective != null)
			{
				for (int j = 0; j < currentObjective.enemyInstances.Length; j++)
				{
					EnemyCommonData component2 = currentObjective.enemyInstances[j].GetComponent<EnemyCommonData>();
					if (component2.isLeader)
					{
						if (component2.attribute.HP <= component2.attribute.HP_MAX * 0.1f)
						{
							this.stepRaidBossHpFew = RaidMissionControllerBattleProcess_NpcDialogueCheck.StepRaidBossHpFew.WaitTime;
						}
						break;
					}
				}
			}
			break;
		case RaidMissionControllerBattleProcess_NpcDialogueCheck.StepRaidBossHpFew.WaitTime:
			this.raidBossHpFewTimer += deltaTime;
			if (this.raidBossHpFewTimer >= 1f)
			{
				this.stepRaidBossHpFew = RaidMissionControllerBattleProcess_NpcDialogueCheck.StepRaidBossHpFew.ShowDialogue;
			}
			break;
		case RaidMissionControllerBattleProcess_NpcDialogueCheck.StepRaidBossHpFew.ShowDialogue:
			instance.StartNpcDialogue(BattleNpcDialogueHappenTimingType.RaidBossHpFew);
			this.stepRaidBossHpFew = RaidMissionControllerBattleProcess_NpcDialogueCheck.StepRaidBossHpFew.End;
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
			"StepRaidBossHpHalf = ",
			this.stepRaidBossHpHalf,
			"\n"
		});
		string text3 = text;
		text = string.Concat(new object[]
		{
			text3,
			"StepRaidBossHpFew = ",
			this.stepRaidBossHpFew,
			"\n"
		});
		return text;
	}

	private enum StepRaidBossHpFew
	{
		None,
		Wait,
		WaitTime,
		ShowDialogue,
		End
	}

	private enum StepRaidBossHpHalf
	{
		None,
		Wait,
		WaitTime,
		ShowDialogue,
		End
	}
}
