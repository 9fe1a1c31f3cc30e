/*
 * Watches for the defeat of the player party and handles everything after it: waiting out the
 * death, starting MissionFailedApi for non-raid missions, showing the game-over screen and acting
 * on its result. Each Update runs one case of the Step switch. The timer field carries elapsed
 * time between frames and is reset at most transitions. A revive loops back to CheckPlayerDie, so
 * repeated defeats are handled. Retiring ends at End, which has no case and leaves Update idle.
 * The shop route returns to GameOverEndWait to wait for a new result.
 */
using UnityEngine;

internal class MissionControllerBattleProcess_GameOverCheck : MissionControllerBattleProcessBase
{
	enum Step
	{
		None = 0,
		CheckPlayerDie,
		DieMotionWait,
		FailedApiCall,
		FailedApiCallWait,
		RaidWaitTime,
		GameOverStart,
		GameOverEndWait,
		ReviveStart,
		Revive,
		RetireStart,
		Retire,
		CrystalShopStart,
		CrystalShopWait,
		CrystalShop,
		End,
	};

	private Step step = Step.None;
	private float timer = 0.0f;

	internal MissionControllerBattleProcess_GameOverCheck() : base("GameOverCheck")
	{
	}

	internal override void Init()
	{
		base.Init();

		step = Step.None;
		timer = 0.0f;
	}

	internal override void Start()
	{
		base.Start();
		step = Step.CheckPlayerDie;
	}

	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);

		MissionController missionController = MissionController.Instance;

		switch (step)
		{
			case Step.CheckPlayerDie:
				{
					bool bGameOver = missionController.CheckPlayersLife();
					// During openingRaidBattle a defeat is ignored here. On a defeat the surrender
					// button is disabled until a revive turns it back on.
					if (bGameOver == true && missionController.openingRaidBattle == false)
					{
						missionController.surrenderButton.SetEnable(false);
						step = Step.DieMotionWait;
					}
				}
				break;

			case Step.DieMotionWait:
				{
					bool flag = false;
					// With no player the timer never advances and the step never leaves. If the
					// die animation reports playing, the step moves on at once; otherwise it waits
					// for 3 seconds of accumulated time.
					if (missionController.thePlayer != null)
					{
						timer += deltaTime;
						if (missionController.thePlayer.isPlayingDieAnimation() == false)
						{
							if (timer >= 3.0f)
							{
								flag = true;
							}
						}
						else
						{
							flag = true;
						}
					}

					if (flag == true)
					{
						if (missionController.raidMission == false)
						{
							step = Step.FailedApiCall;
						}
						else
						{
							step = Step.RaidWaitTime;
						}
						timer = 0.0f;
					}
				}
				break;

			case Step.FailedApiCall:
				timer += deltaTime;
				if (timer >= 3.0f)
				{
					missionController.StartCoroutine(missionController.MissionFailedApi());
					step = Step.FailedApiCallWait;
					timer = 0.0f;
				}
				break;

			case Step.FailedApiCallWait:
				timer += deltaTime;
				// Both conditions are needed: at least one second since the call was started, and
				// the flag set when MissionFailedApi finishes. A fast reply therefore still waits
				// the full second. Together with the earlier 3 seconds, non-raid game over starts
				// no sooner than 4 seconds after the die wait ends.
				if (timer >= 1.0f && missionController.missionFailedApiEnd == true)
				{
					step = Step.GameOverStart;
				}
				break;

			case Step.RaidWaitTime:
				timer += deltaTime;
				if (timer >= 2.0f)
				{
					step = Step.GameOverStart;
				}
				break;

			case Step.GameOverStart:
				missionController.StartGameOver();
				step = Step.GameOverEndWait;
				break;

			case Step.GameOverEndWait:
				{
					MissionGameOverAdditionalContent gameOverContent = missionController.gameOverContent;
					// The result is copied to gameOverResult because Retire reads it later. A
					// result other than the four handled ones keeps this step waiting.
					if (gameOverContent != null && gameOverContent.isStart == true && gameOverContent.IsEnd() == true)
					{
						missionController.gameOverResult = gameOverContent.result;
						if (gameOverContent.result == MissionGameOverAdditionalContent.Result.Revive)
						{
							step = Step.ReviveStart;
						}
						else if (gameOverContent.result == MissionGameOverAdditionalContent.Result.Rescue ||
								 gameOverContent.result == MissionGameOverAdditionalContent.Result.Retire)
						{
							step = Step.RetireStart;
						}
						else if (gameOverContent.result == MissionGameOverAdditionalContent.Result.TransShop)
						{
							step = Step.CrystalShopStart;
						}
					}
				}
				break;

			case Step.ReviveStart:
				if (missionController.raidMission == true)
				{
					// The raid clock is refilled to the full battle time plus 0.99, so a
					// battle_time of 180 gives 180.99, and its display colour is set back to
					// white.
					RaidMissionTimeoutMonitor.Instance.timeLeft = RaidMissionController.Instance.raid_data.battle_time+0.99f;
					if (RaidMissionTimeoutMonitor.Instance.timeLeftUI != null)
					{
						RaidMissionTimeoutMonitor.Instance.timeLeftUI.ChengeColor(Color.white);
					}
					RaidMissionTimeoutMonitor.Instance.chengeColor = false;
				}

				missionController.EndGameOver();
				step = Step.Revive;
				timer = 0.0f;
				break;

			case Step.Revive:
				timer += deltaTime;
				if (timer >= 1.0f)
				{
					missionController.PlayerRevive();
					missionController.surrenderButton.SetEnable(true);
					step = Step.CheckPlayerDie;
				}
				break;

			case Step.RetireStart:
				// Fast battle speed uses a 0.5 second fade; any other speed uses the default of
				// FadeOut.
				if (SaveDataManager.Instance.battleSpeed != BattleSpeed.Fast)
				{
					missionController.screen.FadeOut();
				}
				else
				{
					missionController.screen.FadeOut(0.5f);
				}
				missionController.EndGameOver();
				step = Step.Retire;
				timer = 0.0f;
				break;

			case Step.Retire:
				timer += deltaTime;
				if (timer >= 1.0f)
				{
					RenderSettings.fog = false;

					// Non-raid missions, and sorties whose start data has missionRaid set, go to a
					// destination chosen by the result; any other raid returns to RaidContent.
					if (missionController.raidMission == false ||
					   (missionController.missionStartRecieveData != null &&
						missionController.missionStartRecieveData.raidExtraData != null &&
						missionController.missionStartRecieveData.raidExtraData.missionRaid == true))
					{
						// 救援依頼かレイド出撃
						if (missionController.gameOverResult == MissionGameOverAdditionalContent.Result.Rescue)
						{
							ContentManager.ReqChangeContentFromClass(typeof(HomeContent));
						}
						else if (missionController.gameOverResult == MissionGameOverAdditionalContent.Result.Retire)
						{
							// Without start data there is no mission id to find the area from, so
							// this falls back to HomeContent.
							if (missionController.missionStartRecieveData != null)
							{
								MissionData missionData = MissionDatabase.Get(missionController.missionStartRecieveData.missionId);

								MissionSelectContentDelivery delivery = new MissionSelectContentDelivery(MissionSelectContent.SubScene.AreaStage, missionData.area_id, GlobalDefinition.InvalidId, GlobalDefinition.InvalidId);
								ContentManager.ReqChangeContentFromClass(typeof(MissionSelectContent), delivery);
							}
							else
							{
								ContentManager.ReqChangeContentFromClass(typeof(HomeContent));
							}
						}
						else
						{
							ContentManager.ReqChangeContentFromClass(typeof(HomeContent));
						}
					}
					else
					{
						// レイド募集出撃
						ContentManager.ReqChangeContentFromClass(typeof(RaidContent));
					}
					step = Step.End;
				}
				break;

			case Step.CrystalShopStart:

				if (SaveDataManager.Instance.battleSpeed != BattleSpeed.Fast)
				{
					missionController.screen.FadeOut();
				}
				else
				{
					missionController.screen.FadeOut(0.5f);
				}
				step = Step.CrystalShopWait;
				break;

			case Step.CrystalShopWait:

				// The game-over view is hidden only after the fade has finished, and the shop
				// opens on the next frame. After that, GameOverEndWait polls the game-over content
				// again for a new result.
				if (missionController.screen.IsFadeOutEnd() == true)
				{
					missionController.HideGameOver();
					step = Step.CrystalShop;
				}
				break;

			case Step.CrystalShop:

				missionController.ShowGameOverShopContent();
				step = Step.GameOverEndWait;
				break;
		}
	}

	internal override string DebugLogText()
	{
		string str = base.DebugLogText();
		str += "Step = " + this.step + "\n";
		return str;
	}
}
