/*
 * Moves the player along its path to player.waypoint after a tap. Start sets up the path move
 * toward that object's position. Update calls MoveUpdate every frame until IsMoveEnd, then calls
 * MoveEnd and reports TapMoveEnd. Speed is the EVLATRO_TAP_MOVE_SPEED constant, except when
 * player.controller is set. Then it comes from the controller's frame displacement, scaled by a
 * ratio that ramps up with time and drops near the final point. isMoveEndForce sends the state
 * straight to End.
 */
using UnityEngine;

internal class AIFsmState_EvlatroPlayer_TapMove : AIFsmState 
{
	enum Step
	{
		None = 0  ,
		Move,
		End,
	};

		//コールバックメソッド
	EvlatroPlayer						player;
	/// <summary>
	/// Step is None until Start, and Update does nothing in None unless the forced-end check moves
	/// it to End.
	/// </summary>
	Step									step;

	//加速タイマー
	float									accelTimer;

	//===========================================
	//コンストラクタ
	//===========================================
	internal AIFsmState_EvlatroPlayer_TapMove(EvlatroPlayer player)
		: base( "TapMove" )
	{
		this.player = player;
	}

	//===========================================
	//開始処理
	//===========================================
	internal override void Init()
	{
		//基本クラスの処理
		base.Init();
		//初期化
		this.step		=	Step.None;
		// Reset on Init, so every tap move ramps its speed up from the start again.
		this.accelTimer	=	0.0f;
	}

	//===========================================
	//開始処理
	//===========================================
	internal override void Start() 
	{
		//基本クラスの処理
		base.Start();

		//移動ステップに変更
		this.step = Step.Move;

		//次の会話位置までの処理
		GameObject nextPointObj = player.waypoint;
		
		//ウェイポイントの移動初期化
		if (nextPointObj != null)
		{
			// With no waypoint object, the path is not set up and the move depends on whatever
			// state pathManager already holds.
			player.pathManager.MoveInit(nextPointObj.transform.position, true);
		}
	}

	//===========================================
	//更新処理
	//===========================================
	internal override void Update( float deltaTime ) 
	{
		//基本クラスの処理
		base.Update( deltaTime );

		//ゲームオブジェクトが存在しない場合はスキップ
		if (player == null || player.isMoveEndForce)	step = Step.End;

		// The forced-end check above runs before this switch, so it takes effect in the same
		// frame.
		switch (step)
		{
			//移動中
			case Step.Move:

				//強制的に会話位置まで移動する場合かどうかをチェック
					//次のウェイポイントが終点かどうか
				bool isNextEndPath	=	player.pathManager.IsMoveNextEndPath();
					//次のウェイポイントとの距離
				float	distanceNextPos	=	player.pathManager.GetMoveNextPosDistance();

				//移動
				float	moveSpeed			=	Database<GameConstantDatabase, GameConstantData>.Get("EVLATRO_TAP_MOVE_SPEED").FloatValue;
						//カーソル操作AIの場合はスピードを上げる
						if (player.controller != null)
						{
							//加速処理
							accelTimer += deltaTime;
							// This constant serves both as the ramp gain and as the largest ratio
							// allowed.
							float	accelTime				=	Database<GameConstantDatabase, GameConstantData>.Get("EVLATRO_TAP_MOVE_SPEED_RATIO_AICONTROLLER").FloatValue;
							// The ratio grows linearly and reaches the constant after 0.1 s. With
							// a constant of 3, a timer of 0.02 gives 0.6, raised to 1; 0.05 gives
							// 1.5; 0.2 gives 6, cut back to 3. If the constant is below 1, the
							// second clamp wins and the ratio equals the constant.
							float	moveSpeedRatio			=	(accelTimer / 0.1f) * accelTime;
									//速すぎないように補正
									if (moveSpeedRatio < 1.0f)
									{
										moveSpeedRatio = 1.0f;
									}
									if (moveSpeedRatio > accelTime)
									{
										moveSpeedRatio = accelTime;
									}

									//会話位置へ移動する場合は更に減速 かつ 高速で移動しすぎないように補正
									if (isNextEndPath && distanceNextPos <= 2.0f)
									{
										// Within 2 units of the end point, the ratio shrinks
										// linearly with distance. With a ratio of 3, 1.0 away
										// gives 1.5, and 0.5 away gives 0.75, which the check
										// below raises back to 1.
										moveSpeedRatio = (distanceNextPos/2.0f) * moveSpeedRatio;

										//速すぎないように再補正
										if (moveSpeedRatio <= 1.0f)
										{
											moveSpeedRatio = 1.0f;
										}
									}

							Vector3 controllerMove = player.controller.DeltaPosition * moveSpeedRatio;
							// The displacement is turned back into units per second, because
							// MoveUpdate takes a speed together with deltaTime.
							moveSpeed = controllerMove.magnitude / deltaTime;
						}
				// The value passed as MoveUpdate's second argument shrinks as the next point
				// nears: 0.1 beyond 4 units, 0.05 within 4, and 0.01 within 2.
				float	deltaMove		=	0.1f;
						//次のウェイポイントとの距離が近い場合
						if (distanceNextPos <= 4.0f)
						{
							deltaMove		=	0.05f;
						}
						//次のウェイポイントとの距離が更に近い場合
						if (distanceNextPos <= 2.0f)
						{
							deltaMove		=	0.01f;
						}
				float	rotateAngle			=	3.0f;
				// The rotate angle here is 3.0, while the run NPC's move passes 0.2 in the same
				// argument.
				player.pathManager.MoveUpdate(moveSpeed,	deltaMove,	rotateAngle,	0.2f,	deltaTime);

				//移動終了判定
				if (player.pathManager.IsMoveEnd())
				{
					// End is first processed on the next Update, so MoveEnd and the transition
					// come one frame after arrival.
					step = Step.End;	
				}
				break;

			//終了
			case Step.End:

				//移動終了
				player.MoveEnd();
				// MoveEnd and the transition value repeat on every Update until the state machine
				// moves to Talk.
				TransitionValue = (int)EvlatroPlayerAIModelFsm_RainTrace.Transition.TapMoveEnd;
				break;
		}
	}

	//===========================================
	//条件分岐メッセージを返す
	//===========================================
	internal override string DebugLogText()
	{
		string	message  = base.DebugLogText();
				message += "Step = "+step+"\n";
		if(step == Step.Move)
		{
			// Path debug text is added only while the step is Move.
			message += player.pathManager.MoveDebugLogText();
		}
		return message;
	}
}
