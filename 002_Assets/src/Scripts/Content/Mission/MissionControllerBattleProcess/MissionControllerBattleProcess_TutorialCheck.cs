/*
 * Runs the in-battle tutorial navigations for the current tutorial wave, and does nothing when the
 * mission is not a tutorial. The Start method resets every per-type step, timer and done flag. The
 * Step.Start case picks which tutorial types the wave uses, and TutorialProcess advances all of
 * them in parallel each frame until each reports done; after that, End keeps setting
 * isFinishAllWaveTutorial. Each handler for a type is a small numbered step machine: it waits for
 * its trigger, waits until a navigation may start, starts one navigation, then finishes once no
 * navigation or NPC dialogue is playing.
 */
using UnityEngine;

internal class MissionControllerBattleProcess_TutorialCheck : MissionControllerBattleProcessBase
{
	private enum Step
	{
		None = 0,
		Start,
		TutorialProcess,
		TutorialEndWait,
		End,
	};

	private Step step = Step.None;

	private enum TutorialType
	{
		BattleBase = 0,
		BreakSight,
		Reinforcement,
		EnemyDead,
		Ability,
		LimitBreak,
		Boss,
		Concentration,
		Max,
	};

	/// <summary>
	/// Tutorial types checked in the current wave; null until the Step.Start case first assigns it.
	/// </summary>
	private TutorialType[] checkTutorialTypeList = null;

	/// <summary>
	/// Progress for each type, indexed by the TutorialType value and passed by ref into the
	/// handlers, so step and elapsed time persist between frames.
	/// </summary>
	private int[] tutorialStep = new int[(int)TutorialType.Max];
	private float[] tutorialTimer = new float[(int)TutorialType.Max];
	private bool[] tutorialIsEnd = new bool[(int)TutorialType.Max];

	internal MissionControllerBattleProcess_TutorialCheck() : base("TutorialCheck")
	{
	}

	internal override void Start()
	{
		base.Start();

		MissionController missionController = MissionController.Instance;

		if (missionController.isTutorial == true)
		{
			step = Step.Start;
		}
		else
		{
			step = Step.None;
		}
		for(int index=0; index<(int)TutorialType.Max; ++index)
		{
			this.tutorialStep[index] = 0;
			this.tutorialTimer[index] = 0.0f;
			this.tutorialIsEnd[index] = false;
		}
	}


	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);

		MissionController missionController = MissionController.Instance;
		MissionTutorialManager tutorialManager = MissionTutorialManager.instance;

		switch (step)
		{
			case Step.Start:

				// Both shared flags are cleared here, so a reinforcement or wave completion set
				// before this point does not count for this wave.
				missionController.isTutorialReinforcement = false;
				missionController.isFinishAllWaveTutorial = false;

				if (tutorialManager != null)
				{
					if (BreakingSightManager.Instance != null)
					{
						BreakingSightManager.Instance.isTutorialInvalid = tutorialManager.IsBreakingSightInvalid();
					}
					// When the tutorial manager asks for it, the LIMIT_CHARGE of the player is set
					// to 100.
					if (tutorialManager.IsLimitBreakFullCharge() == true)
					{
						missionController.thePlayer.attribute.LIMIT_CHARGE = 100.0f;
					}
				}
				// Wave1 uses four types, and Wave2 and Wave3 use two each. For any other wave type
				// the list keeps its previous value, and a null list sends TutorialProcess
				// straight to End.
				if (tutorialManager.currentWaveType == MissionTutorialManager.WaveType.Wave1)
				{
					this.checkTutorialTypeList
						= new TutorialType[] {
							TutorialType.BattleBase,
							TutorialType.BreakSight,
							TutorialType.Reinforcement,
							TutorialType.EnemyDead,
						};
				}
				else if (tutorialManager.currentWaveType == MissionTutorialManager.WaveType.Wave2)
				{
					this.checkTutorialTypeList
						= new TutorialType[] {
							TutorialType.Ability,
							TutorialType.LimitBreak,
						};
				}
				else if (tutorialManager.currentWaveType == MissionTutorialManager.WaveType.Wave3)
				{
					this.checkTutorialTypeList
						= new TutorialType[] {
							TutorialType.Boss,
							TutorialType.Concentration,
						};
				}
				this.step = Step.TutorialProcess;
				break;

			case Step.TutorialProcess:
				if (this.checkTutorialTypeList != null)
				{
					bool allEnd = true;
					foreach (TutorialType tutorialType in this.checkTutorialTypeList)
					{
						int index = (int)tutorialType;
						// Each unfinished type has this frame's time added before its handler
						// runs, so handler thresholds compare accumulated time that includes the
						// current frame.
						if (this.tutorialIsEnd[index] == false)
						{
							this.tutorialTimer[index] += deltaTime;
							this.tutorialIsEnd[index] = this.ProcessTutorial(tutorialType,
																			ref this.tutorialStep[index],
																			ref this.tutorialTimer[index]);
							// allEnd is cleared even when the handler has just returned true, so
							// End is reached on the frame after the last type finishes.
							allEnd = false;
						}
					}
					if (allEnd == true)
					{
						this.step = Step.End;
					}
				}
				else
				{
					this.step = Step.End;
				}
				break;

			case Step.End:

				// This is set every frame while in End, and nothing here moves the step on.
				missionController.isFinishAllWaveTutorial = true;
				break;
		}
	}

	/// <summary>
	/// Calls the handler for type and returns whether it is done. A type with no case, such as Max,
	/// returns false and so never finishes.
	/// </summary>
	private bool ProcessTutorial(TutorialType type, ref int step, ref float timer)
	{
		bool isEnd = false;

		switch (type)
		{
			case TutorialType.BattleBase:
				isEnd = this.ProcessBattleBase(ref step, ref timer);
				break;

			case TutorialType.BreakSight:
				isEnd = this.ProcessBreakSight(ref step, ref timer);
				break;

			case TutorialType.Reinforcement:
				isEnd = this.ProcessReinforcement(ref step, ref timer);
				break;

			case TutorialType.EnemyDead:
				isEnd = this.ProcessEnemyDead(ref step, ref timer);
				break;

			case TutorialType.Ability:
				isEnd = this.ProcessAbility(ref step, ref timer);
				break;

			case TutorialType.LimitBreak:
				isEnd = this.ProcessLimitBreak(ref step, ref timer);
				break;

			case TutorialType.Boss:
				isEnd = this.ProcessBoss(ref step, ref timer);
				break;

			case TutorialType.Concentration:
				isEnd = this.ProcessConcentration(ref step, ref timer);
				break;
		}
		return (isEnd);
	}

	/// <summary>
	/// Waits one second, then starts the BattleBase navigation as soon as the manager allows it,
	/// and is done once that navigation and any NPC dialogue have stopped.
	/// </summary>
	private bool ProcessBattleBase(ref int step, ref float timer)
	{
		MissionTutorialManager tutorialManager = MissionTutorialManager.instance;
		MissionController missionController = MissionController.Instance;
		bool isEnd = false;

		switch (step)
		{
			case 0:
				if (timer >= 1.0f)
				{
					++step;
				}
				break;

			case 1:
				if (tutorialManager.IsNavigationStartEnable() == true)
				{
					tutorialManager.StartNavi(MissionTutorialManager.NaviType.BattleBase);
					++step;
				}
				break;

			case 2:
				if (tutorialManager.IsNavigation() == false &&
					missionController.currentPlayNpcDialogueData == null)
				{
					isEnd = true;
				}
				break;
		}
		return (isEnd);
	}

	private bool ProcessBreakSight(ref int step, ref float timer)
	{
		MissionTutorialManager tutorialManager = MissionTutorialManager.instance;
		MissionController missionController = MissionController.Instance;
		bool isEnd = false;

		switch (step)
		{
			case 0:
				// Without a BreakingSightManager the step moves on at once; with one it waits for
				// a breaking sight to exist. The timer is zeroed so that the 0.1 second delay in
				// step 1 counts from that moment.
				if (BreakingSightManager.Instance != null)
				{
					if (BreakingSightManager.Instance.IsBreakingSightExist() == true)
					{
						++step;
						timer = 0.0f;
					}
				}
				else
				{
					++step;
					timer = 0.0f;
				}
				break;

			case 1:
				if (timer >= 0.1f)
				{
					++step;
				}
				break;

			case 2:
				if (tutorialManager.IsNavigationStartEnable() == true)
				{
					tutorialManager.StartNavi(MissionTutorialManager.NaviType.BreakSight);
					++step;
				}
				break;

			case 3:
				if (tutorialManager.IsNavigation() == false &&
					missionController.currentPlayNpcDialogueData == null)
				{
					isEnd = true;
				}
				break;
		}
		return (isEnd);
	}

	private bool ProcessReinforcement(ref int step, ref float timer)
	{
		MissionTutorialManager tutorialManager = MissionTutorialManager.instance;
		MissionController missionController = MissionController.Instance;
		bool isEnd = false;

		switch (step)
		{
			case 0:
				// isTutorialReinforcement is set by ReinforcementCheck when reinforcements are
				// added, and cleared in the Step.Start case of this class.
				if (missionController.isTutorialReinforcement == true)
				{
					++step;
				}
				break;

			case 1:
				if (tutorialManager.IsNavigationStartEnable() == true)
				{
					tutorialManager.StartNavi(MissionTutorialManager.NaviType.Reinforcement);
					++step;
				}
				break;

			case 2:
				if (tutorialManager.IsNavigation() == false &&
					missionController.currentPlayNpcDialogueData == null)
				{
					isEnd = true;
				}
				break;
		}
		return (isEnd);
	}

	private bool ProcessEnemyDead(ref int step, ref float timer)
	{
		MissionTutorialManager tutorialManager = MissionTutorialManager.instance;
		MissionController missionController = MissionController.Instance;
		bool isEnd = false;

		switch (step)
		{
			case 0:
				// Follows the same navigation pattern as the other handlers, triggered once
				// IsKillEnemy reports true.
				if (missionController.IsKillEnemy() == true)
				{
					++step;
				}
				break;

			case 1:
				if (tutorialManager.IsNavigationStartEnable() == true)
				{
					tutorialManager.StartNavi(MissionTutorialManager.NaviType.EnemyDead);
					++step;
				}
				break;

			case 2:
				if (tutorialManager.IsNavigation() == false &&
					missionController.currentPlayNpcDialogueData == null)
				{
					isEnd = true;
				}
				break;
		}
		return (isEnd);
	}

	private bool ProcessAbility(ref int step, ref float timer)
	{
		MissionTutorialManager tutorialManager = MissionTutorialManager.instance;
		MissionController missionController = MissionController.Instance;
		bool isEnd = false;

		switch (step)
		{
			// Two navigations run in order here. AbilityUse starts once the player has a target
			// and no limit break sequence is running. AbilityUseAfter starts after the first has
			// finished.
			case 0:
				if (timer >= 1.0f)
				{
					++step;
				}
				break;

			case 1:
				if (missionController.thePlayer != null &&
					missionController.thePlayer.targetEnemy != null &&
					AbilityManager.Instance.isInLimitBreakSequence == false)
				{
					++step;
				}
				break;

			case 2:
				if (tutorialManager.IsNavigationStartEnable() == true)
				{
					tutorialManager.StartNavi(MissionTutorialManager.NaviType.AbilityUse);
					++step;
				}
				break;

			case 3:
				if (tutorialManager.IsNavigation() == false &&
					missionController.currentPlayNpcDialogueData == null)
				{
					++step;
				}
				break;

			case 4:
				// The timer is never reset in this handler. Having passed 1.0 in step 0, it is
				// already past 1.0 here, so this step passes on its first frame.
				if (timer >= 1.0f)
				{
					++step;
				}
				break;

			case 5:
				if (tutorialManager.IsNavigationStartEnable() == true)
				{
					tutorialManager.StartNavi(MissionTutorialManager.NaviType.AbilityUseAfter);
					++step;
				}
				break;

			case 6:
				if (tutorialManager.IsNavigation() == false &&
					missionController.currentPlayNpcDialogueData == null)
				{
					isEnd = true;
				}
				break;
		}
		return (isEnd);
	}

	private bool ProcessLimitBreak(ref int step, ref float timer)
	{
		MissionTutorialManager tutorialManager = MissionTutorialManager.instance;
		MissionController missionController = MissionController.Instance;
		bool isEnd = false;

		switch (step)
		{
			case 0:
				if (missionController.thePlayer != null &&
					missionController.thePlayer.targetEnemy != null)
				{
					// Reached only with a player and a target present. The LimitBreak component is
					// fetched from the player each frame, and the step advances once canBreakLimit
					// reports true.
					var limitBreak = MissionController.Instance.thePlayer.GetComponent<LimitBreak>();
					if (limitBreak.canBreakLimit() == true)
					{
						++step;
					}
				}
				break;

			case 1:
				if (tutorialManager.IsNavigationStartEnable() == true)
				{
					tutorialManager.StartNavi(MissionTutorialManager.NaviType.LimitBreak);
					++step;
				}
				break;

			case 2:
				if (tutorialManager.IsNavigation() == false &&
					missionController.currentPlayNpcDialogueData == null)
				{
					isEnd = true;
				}
				break;
		}
		return (isEnd);
	}

	private bool ProcessBoss(ref int step, ref float timer)
	{
		MissionTutorialManager tutorialManager = MissionTutorialManager.instance;
		MissionController missionController = MissionController.Instance;
		bool isEnd = false;

		switch (step)
		{
			// There is no trigger wait: the boss navigation starts on the first frame that
			// navigation is allowed.
			case 0:
				if (tutorialManager.IsNavigationStartEnable() == true)
				{
					tutorialManager.StartNavi(MissionTutorialManager.NaviType.Boss);
					++step;
				}
				break;

			case 1:
				if (tutorialManager.IsNavigation() == false &&
					missionController.currentPlayNpcDialogueData == null)
				{
					isEnd = true;
				}
				break;
		}
		return (isEnd);
	}

	private bool ProcessConcentration(ref int step, ref float timer)
	{
		MissionTutorialManager tutorialManager = MissionTutorialManager.instance;
		MissionController missionController = MissionController.Instance;
		bool isEnd = false;

		switch (step)
		{
			case 0:
				// Waits for 1.5 seconds of this type's accumulated time before offering the
				// concentration-change navigation.
				if (timer >= 1.5f)
				{
					++step;
				}
				break;

			case 1:
				if (tutorialManager.IsNavigationStartEnable() == true)
				{
					tutorialManager.StartNavi(MissionTutorialManager.NaviType.ConcentrationChange);
					++step;
				}
				break;

			case 2:
				if (tutorialManager.IsNavigation() == false &&
					missionController.currentPlayNpcDialogueData == null)
				{
					isEnd = true;
				}
				break;
		}
		return (isEnd);
	}

	internal override string DebugLogText()
	{
		string str = base.DebugLogText();
		str += "Step = " + this.step + "\n";
		return str;
	}
}
