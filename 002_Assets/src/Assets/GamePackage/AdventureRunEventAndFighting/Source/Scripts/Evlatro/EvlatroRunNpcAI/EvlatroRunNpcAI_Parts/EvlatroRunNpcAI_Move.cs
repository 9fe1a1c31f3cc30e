/*
 * Moves the run NPC along its path from Waypoint_Start to Waypoint_End. Start places it just above
 * the start waypoint and sets up the path move toward the end waypoint. Update waits 0.1 s, then
 * calls MoveUpdate at a fixed speed of 2.0 each frame until IsMoveEnd, and reports MoveEnd from
 * the End step.
 */
using UnityEngine;

internal class AIFsmState_EvlatroRunNpc_Move : AIFsmState 
{
	enum Step
	{
		None = 0  ,
		WaitTime,
		Move,
		End,
	};

		//コールバックメソッド
	EvlatroRunNPC						npc;
	Step									step;
	/// <summary>
	/// Counts seconds spent in WaitTime. Init resets it, so every pass waits the full 0.1 s again.
	/// </summary>
	float									timer;

	//===========================================
	//コンストラクタ
	//===========================================
	internal AIFsmState_EvlatroRunNpc_Move(EvlatroRunNPC npc)
		: base( "Move" )
	{
		this.npc = npc;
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
		this.timer		=	0.0f;
	}

	//===========================================
	//開始処理
	//===========================================
	internal override void Start() 
	{
		//基本クラスの処理
		base.Start();

		//1つ目のウェイポイント保存
		WayPoint wayPoint = npc.pathManager.GetWayPointFromName("Waypoint_Start");
		//最後のウェイポイント保存
		WayPoint wayPoint_end = npc.pathManager.GetWayPointFromName("Waypoint_End");

		//初期ポジションをセット
		if (wayPoint != null)
		{
			// Lifted 0.05 on y. If the start waypoint is missing, the NPC stays where it is.
			npc.transform.position = wayPoint.transform.position + new Vector3(0, 0.05f, 0);
		}
		
		//移動初期化
		npc.pathManager.MoveInit(wayPoint_end, false);

		//待機時間計算ステップに変更
		step = Step.WaitTime;
	}

	//===========================================
	//更新処理
	//===========================================
	internal override void Update( float deltaTime ) 
	{
		//基本クラスの処理
		base.Update( deltaTime );

		//ゲームオブジェクトが存在しない場合はスキップ
		if (npc == null)	step = Step.End;

		switch (step)
		{
			//待機時間計算中
			case Step.WaitTime:
				
				//1フレーム目は１つ前の動作が残ってしまうため、待機時間を設ける
				timer += deltaTime;
				// At 60 frames per second, with deltaTime about 0.0167, this takes about six
				// frames.
				if (timer >= 0.1f)
				{
					step = Step.Move;
				}
				break;

			//移動中
			case Step.Move:
				
				//移動
				float	moveSpeed = 2.0f;
				float	deltaMove = 0.1f;
				// Speed 2.0 and step 0.1 are fixed here, unlike the player's tap move, where both
				// depend on distance.
				npc.pathManager.MoveUpdate(moveSpeed, deltaMove, 0.2f, 0.2f, deltaTime);

				//移動終了判定
				if (npc.pathManager.IsMoveEnd())
				{
					//移動終了
					step = Step.End;
				}
				break;

			//終了
			case Step.End:
				// This is written on every Update in End. The state machine turns MoveEnd into
				// ResetWaitTime.
				TransitionValue = (int)EvlatroRunNpcAIModelFsm_RainTrace.Transition.MoveEnd;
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
			message += npc.pathManager.MoveDebugLogText();
		}
		return message;
	}
}
