/*
 * Takes a mission character from loading to the start of battle as a one-way chain: Init,
 * GoSignWait, WarCry, MoveToEntranceWait, MoveToEntrance, StartCameraWait, BattleStartWaitTime and
 * End. Each state posts its Transition value, and TransitionCheck moves it to the next state in
 * that order. The states wait on MissionController flags, the start camera and timers, while
 * friends also wait for model loading and for reaching their entrance, and may proceed on their
 * own go sign. The final wait is built from game constants, so friends can start before the
 * player. IsEnd reports reaching End, which has no exit.
 */
using UnityEngine;

/// <summary>
/// ミッションのPlayer準備AI：レインの滝
/// </summary>
internal class MissionPlayerAIModelFsm_Ready_RainTrace : AIModelFsm
{
	/// <summary>
	/// ステート
	/// </summary>
	internal enum State
	{
		Init = 0,		//初期化待ち
		GoSignWait,		//スタンバイ戦闘音楽開始	
		WarCry,			//戦闘開始とき声をする
		MoveToEntranceWait,	//ENEMY_TRACEの出撃ボタンを押して移動指示が出て移動開始（計算して必要なパラメータを求める処理）するまでの待ち時間
		MoveToEntrance,	//Entranceに移動して準備完了
		StartCameraWait,	//開始カメラ終了待ち
		BattleStartWaitTime,	//戦闘開始までのウェイト時間

		End,		//終了

		/// <summary>
		/// Max counts the eight real states and sizes stateArray.
		/// </summary>
		Max
	};

	/// <summary>
	/// トランジション
	/// </summary>
	internal enum Transition
	{
		InitEnd = 0,	
		GoSignWaitEnd,
		WarCryEnd,
		MoveToEntranceWaitEnd,	//ENEMY_TRACEの出撃ボタンを押して移動指示が出て移動開始（計算して必要なパラメータを求める処理）するまでの待ち時間
		MoveToEntranceEnd,
		StartCameraWaitEnd,
		BattleStartWaitTimeEnd,
		/// <summary>
		/// These names are aliases: MoveToEntranceAfterWaitTimeEnd equals MoveToEntranceWaitEnd and
		/// GoSignEnd equals GoSignWaitEnd.
		/// </summary>
		MoveToEntranceAfterWaitTimeEnd = MoveToEntranceWaitEnd,
		GoSignEnd = GoSignWaitEnd,
	};

	protected PlayerCharacterOnMission character;
	

	internal MissionPlayerAIModelFsm_Ready_RainTrace(PlayerCharacterOnMission character) : base(0)
	{
		this.character = character;
	}

	protected override void CreateStateArray()
	{
		this.stateArray = new AIFsmState[(int)State.Max];

		//初期化
		this.stateArray[(int)State.Init] = new AIFsmState_MissionPlayer_Ready_Init(this.character);
		//スタンバイ戦闘音楽開始
		this.stateArray[(int)State.GoSignWait] = new AIFsmState_MissionPlayer_Ready_GoSignWait(this.character);
		//戦闘開始とき声をする
		this.stateArray[(int)State.WarCry] = new AIFsmState_MissionPlayer_Ready_WarCry(this.character);
		//ENEMY_TRACEの出撃ボタンを押して移動指示が出て移動開始（計算して必要なパラメータを求める処理）するまでの待ち時間
		this.stateArray[(int)State.MoveToEntranceWait] = new AIFsmState_MissionPlayer_Ready_MoveToEntranceWait(this.character);
		//移動開始
		this.stateArray[(int)State.MoveToEntrance] = new AIFsmState_MissionPlayer_Ready_MoveToEntrance(this.character);
		//出撃ボタン押して、カメラの切り替えセリフを表示するタイミングまで待つ
		this.stateArray[(int)State.StartCameraWait] = new AIFsmState_MissionPlayer_Ready_StartCameraWait();
		//MISSION_START_FRIEND_LEAD_ENABLE が有効なら、プレイヤーは MISSION_START_FRIEND_LEAD_TIME の分だけ追加で待つ
		GameConstantData data =  Database<GameConstantDatabase, GameConstantData>.Get( "MISSION_START_FRIEND_LEAD_ENABLE");
		// With the flag at 0 every character waits 0.2 s. Otherwise the player waits 0.1 s plus
		// the lead time and the others wait 0.1 s; for example, a lead time of 1.5 gives the
		// player 1.6 s.
		if (data.IntValue == 0)
		{
			this.stateArray[(int)State.BattleStartWaitTime] = new AIFsmState_Utility_WaitTime(0.2f, (int)Transition.BattleStartWaitTimeEnd);
		}
		else
		{
			float offsetTime = 0.1f;
			if (this.character.IsPlayer())
			{
				GameConstantData waitTimeData = Database<GameConstantDatabase, GameConstantData>.Get("MISSION_START_FRIEND_LEAD_TIME");
				float waitTime = waitTimeData.FloatValue;
				this.stateArray[(int)State.BattleStartWaitTime] = new AIFsmState_Utility_WaitTime(offsetTime + waitTime, (int)Transition.BattleStartWaitTimeEnd);
			}
			else
			{
				this.stateArray[(int)State.BattleStartWaitTime] = new AIFsmState_Utility_WaitTime(offsetTime, (int)Transition.BattleStartWaitTimeEnd);
			}
		}
		this.stateArray[(int)State.End] = new AIFsmState_Utility_End();
	}

	protected override void TransitionCheck(int currentState, int transitionValue)
	{
		// Each state moves only to the next one in the fixed order; any other posted value is
		// ignored.
		switch (currentState)
		{
			case (int)State.Init:
			{
				if (transitionValue == (int)Transition.InitEnd)
				{
					this.TransitionState((int)State.GoSignWait);
				}
				break;
			}
			case (int)State.GoSignWait:
			{
				if (transitionValue == (int)Transition.GoSignWaitEnd)
				{
					this.TransitionState((int)State.WarCry);
				}

				break;
			}

			case (int)State.WarCry:
			{
				if (transitionValue == (int)Transition.WarCryEnd)
				{
					this.TransitionState((int)State.MoveToEntranceWait);
				}

				break;
			}

			case (int)State.MoveToEntranceWait:
			{
				if (transitionValue == (int)Transition.MoveToEntranceWaitEnd)
				{
					this.TransitionState((int)State.MoveToEntrance);
				}

				break;
			}

			case (int)State.MoveToEntrance:
			{
				if (transitionValue == (int)Transition.MoveToEntranceEnd)
				{
					//出撃ボタン押して、カメラの切り替えセリフを表示するタイミングまで待つ
					this.TransitionState((int)State.StartCameraWait);
				}

				break;
			}
			case (int)State.StartCameraWait:
			{
				if (transitionValue == (int)Transition.StartCameraWaitEnd)
				{
					//BattleStartWaitTimeに飛ばす
					this.TransitionState((int)State.BattleStartWaitTime);
				}
				break;
			}
			case (int)State.BattleStartWaitTime:
			{
				if (transitionValue == (int)Transition.BattleStartWaitTimeEnd)
				{
					this.TransitionState((int)State.End);
				}
				break;
			}
		}
	}

	
	/// <summary>
	/// End has no case in TransitionCheck, so once this returns true it stays true.
	/// </summary>
	internal bool IsEnd()
	{
		return this.CurrentState == (int)State.End;
	}

	internal override string DebugLogText()
	{
		string str = base.DebugLogText();
		str = "--MissionPlayerAIModelFsm_Ready_RainTrace--\n" + str;
		return str;
	}
}


/// <summary>
/// 準備：初期化中
/// </summary>
internal class AIFsmState_MissionPlayer_Ready_Init : AIFsmState
{
	PlayerCharacterOnMission character;

	internal AIFsmState_MissionPlayer_Ready_Init(PlayerCharacterOnMission character)
		: base("Init")
	{
		this.character = character;
	}

	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);
		//フレンドの場合、データロード待つ
		if (this.character != null && this.character.IsFriend())
		{
			// A friend is held here while its Unity object reports destroyed, or while a Normal
			// model has no avatar controller yet.
			if (!this.character || (this.character.modelType == PlayerCharacterOnMission.ModelType.Normal && this.character.HasAvatarController() == false)){
				return;
			}
		}  
		MissionController mc = MissionController.Instance;

		// After that, every character waits until prepareTheNext is false before mission setup and
		// the idle animation.
		if (!mc.prepareTheNext)
		{
			//ミッション中の処理をInitialize
			this.character.InitializeMission();

			//ASBをミッション中待機へ
			this.character.RequestPlayIdleAnimation();

			this.TransitionValue = (int)MissionPlayerAIModelFsm_Ready_RainTrace.Transition.InitEnd;
		}
	}
}

/// <summary>
/// 準備：出撃ボタン押して戦闘音楽開始される待ち
/// </summary>
internal class AIFsmState_MissionPlayer_Ready_GoSignWait : AIFsmState
{
	PlayerCharacterOnMission character;
	internal AIFsmState_MissionPlayer_Ready_GoSignWait(PlayerCharacterOnMission character)
		: base("GoSignWait")
	{
		this.character = character;
	}

	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);
		bool nextProgress = false;
		MissionController mc = MissionController.Instance;

		// Moves on when the controller's goSign is set; a friend also moves on when its own
		// IsDetectedGoSign is set.
		if (mc.goSign == true)
		{
			nextProgress = true;
		}


		if (this.character != null && this.character.IsFriend())
		{
			if (!this.character || this.character.IsDetectedGoSign == true){
				nextProgress = true;
			}
		}


		if (nextProgress)
		{
			this.TransitionValue = (int)MissionPlayerAIModelFsm_Ready_RainTrace.Transition.GoSignWaitEnd;
		}
	}
}

/// <summary>
/// 準備：戦闘開始の掛け声をする
/// </summary>
internal class AIFsmState_MissionPlayer_Ready_WarCry : AIFsmState
{
	PlayerCharacterOnMission character;
	
	internal AIFsmState_MissionPlayer_Ready_WarCry(PlayerCharacterOnMission character)
		: base("WarCry")
	{
		this.character = character;
	}

	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);

		MissionController mc = MissionController.Instance;

		//オープニング戦闘中
		if (mc.openingBattle || mc.openingRaidBattle)
		{
			this.TransitionValue = (int)MissionPlayerAIModelFsm_Ready_RainTrace.Transition.WarCryEnd;
			return;
		}

		int missionProgress = mc.missionProgress;

		//フレンド
		if (this.character.IsFriend())
		{
			// Friends read CurrentMissionProgress instead of missionProgress.
			missionProgress = mc.CurrentMissionProgress;
		}

		//ミッション最終発生
		if (missionProgress == mc.missionLevels - 1 &&
			mc.raidMission == false)
		{
			if (this.character.IsDead() == false)
			{
				this.character.PlayStartVoice();
			}
		}
		else if (missionProgress == 0 && this.character.IsDead() == false)
		{
			//ミッション開始
			this.character.ShowDialogue(PlayerCharacterOnMission.dialogueDefine.Start, 3.0f);
			this.character.PlayStartVoice();		
			
		}

		// WarCryEnd is posted in the same Update whatever was played.
		this.TransitionValue = (int)MissionPlayerAIModelFsm_Ready_RainTrace.Transition.WarCryEnd;
	}
}


/// <summary>
/// 準備：ENEMY_TRACEの出撃ボタンを押して移動指示が出て移動開始（計算して必要なパラメータを求める処理）するまでの待ち時間
/// </summary>
internal class AIFsmState_MissionPlayer_Ready_MoveToEntranceWait : AIFsmState
{
	PlayerCharacterOnMission character;
	/// <summary>
	/// Facing target; it stays at the zero vector, plus any friend offset, when the progress index
	/// is out of range or the objective has no entrance.
	/// </summary>
	Vector3 entrancePos = Vector3.zero;
	float moveWaitTimer;

	internal AIFsmState_MissionPlayer_Ready_MoveToEntranceWait(PlayerCharacterOnMission character)
		: base("MoveToEntranceWait")
	{
		this.character = character;
	}

	internal override void Init()
	{
		base.Init();
		this.entrancePos = Vector3.zero;
		this.moveWaitTimer = 0.0f;
	}

	internal override void Start()
	{
		base.Start();

		int missionProgress = MissionController.Instance.missionProgress;
		if (missionProgress < MissionController.Instance.objectives.Length)
		{
			MissionObjective mo = MissionController.Instance.objectives[missionProgress];
			if (mo.entrance != null)
			{
				this.entrancePos = mo.entrance.position;
			}
			// friendA stands 2.4 units toward -x and friendB 2.4 units toward +x of the entrance,
			// so the three characters do not share one point.
			if (MissionController.Instance.friendA == this.character)
			{
				this.entrancePos = this.entrancePos + new Vector3(-2.4f, 0, 0);
			}
			else if (MissionController.Instance.friendB == this.character)
			{
				this.entrancePos = this.entrancePos + new Vector3(2.4f, 0, 0);
			}
		}
		this.character.SetLookAt(this.entrancePos);
	}

	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);

		this.moveWaitTimer = this.moveWaitTimer + deltaTime;

		// A fixed 0.11 s delay; at 60 fps (about 0.0167 s per frame) it ends on the seventh
		// Update.
		if (this.moveWaitTimer >= 0.11f)
		{
			this.TransitionValue = (int)MissionPlayerAIModelFsm_Ready_RainTrace.Transition.MoveToEntranceWaitEnd;
		}
	}
}

/// <summary>
/// 準備：出撃ボタン押した後、入口まで移動
/// </summary>
internal class AIFsmState_MissionPlayer_Ready_MoveToEntrance : AIFsmState
{
	PlayerCharacterOnMission character;
	Vector3 entrancePos = Vector3.zero;
	Vector3 lastCharacterPos = Vector3.zero;

	/// <summary>
	/// Radius of the finish sphere around the entrance; the squared form allows the standing-still
	/// check without a square root.
	/// </summary>
	private static readonly float RUNNING_FINISH_RADIUS = 1.0f;
	private static readonly float RUNNING_FINISH_RADIUS_SQR = RUNNING_FINISH_RADIUS * RUNNING_FINISH_RADIUS;
	private float runningTime = 0.0f;
	/// <summary>
	/// After this many seconds of tracked movement a friend finishes even if it never reached the
	/// entrance.
	/// </summary>
	private static readonly float RUNNING_ALLOW_TIME = 2.0f;

	internal AIFsmState_MissionPlayer_Ready_MoveToEntrance(PlayerCharacterOnMission character)
		: base("MoveToEntrance")
	{
		this.character = character;
	}

	internal override void Init()
	{
		base.Init();
		this.entrancePos = Vector3.zero;
		this.lastCharacterPos = Vector3.zero;
		this.runningTime = 0.0f;
	}

	internal override void Start()
	{
		base.Start();
		
		int missionProgress = MissionController.Instance.missionProgress;
		if (missionProgress < MissionController.Instance.objectives.Length)
		{
			MissionObjective mo = MissionController.Instance.objectives[missionProgress];
			if (mo.entrance != null)
			{
				this.entrancePos = mo.entrance.position;
			}
			if (MissionController.Instance.friendA == this.character)
			{
				this.entrancePos = this.entrancePos + new Vector3(-2.4f, 0, 0);
			}
			else if (MissionController.Instance.friendB == this.character)
			{
				this.entrancePos = this.entrancePos + new Vector3(2.4f, 0, 0);
			}
		}

		
		// The character controller stays enabled until this state finishes.
		this.character.charaController.enabled = true;
		
		// A dead character is moved inside the walls, keeps Die_Loop and uses its own position as
		// the entrance; a living one plays Run toward an entrance set to its own height.
		if (this.character.IsDead())
		{
			this.character.Position = MissionController.Instance.GetPosInsideTheWalls(this.character.Position, true);
			this.entrancePos = this.character.Position;
			this.character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Die_Loop);
		}
		else
		{
			this.entrancePos.y = this.character.Position.y;
			this.character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Run);
		}
	}

	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);

		MissionController mc = MissionController.Instance;

		// Nothing finishes before inBattle is set; a non-friend finishes on the first Update in
		// battle.
		if (mc.inBattle)
		{
			if (this.character.IsFriend())
			{
				Vector3 destPos = this.entrancePos;
				Vector3 lastPos = this.lastCharacterPos;
				Vector3 characterPos = this.character.Position;
				this.lastCharacterPos = this.character.Position;

				// lastCharacterPos starts as zero, so the first sample only compares the plain
				// distance; later samples pass the segment from the previous position to the
				// current one to CheckSphereLine against the finish sphere.
				if (lastPos.sqrMagnitude > 0.0f)
				{
					this.runningTime += deltaTime;

					if (this.runningTime <= RUNNING_ALLOW_TIME)
					{
						if (Utility.CheckSphereLine(destPos, RUNNING_FINISH_RADIUS, lastPos, characterPos) == false)
						{
							return;
						}
					}
					else
					{
						//ForceFinish
						Debug.Log("Running Over");
					}
				}
				else if ((destPos - characterPos).sqrMagnitude >= RUNNING_FINISH_RADIUS_SQR)
				{
					//その場待機

					return;
				}
			}

			// Finishing turns the controller off and goes back to the idle animation.
			this.character.charaController.enabled = false;
			this.character.RequestPlayIdleAnimation();

			this.TransitionValue = (int)MissionPlayerAIModelFsm_Ready_RainTrace.Transition.MoveToEntranceEnd;
		}
	}
}

/// <summary>
/// 出撃ボタン押して、カメラの切り替えセリフタイミングまで待つ
/// </summary>
internal class AIFsmState_MissionPlayer_Ready_StartCameraWait : AIFsmState
{
	internal AIFsmState_MissionPlayer_Ready_StartCameraWait()
		: base("StartCameraWait")
	{
	}
	
	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);

		MissionController mc = MissionController.Instance;
		// Outside opening battles the state waits for the start camera to end; an opening battle
		// moves on at once.
		if (mc.openingBattle == false)
		{
			MissionCamera mcInstance = MissionCamera.Instance;
			if (mcInstance.IsEndStartCamera() == false)
			{
				return;
			}
		}
		this.TransitionValue = (int)MissionPlayerAIModelFsm_Ready_RainTrace.Transition.StartCameraWaitEnd;
	}
}
