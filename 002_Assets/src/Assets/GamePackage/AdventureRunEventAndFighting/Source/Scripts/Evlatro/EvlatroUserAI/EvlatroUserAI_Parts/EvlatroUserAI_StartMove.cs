/*
 * Walks the player in a straight line to the start waypoint of the content's camera point manager.
 * Start records that waypoint's position. Update waits 0.1 s, then each frame faces the target
 * horizontally and moves forward through the CharacterController at 3 units per second. When
 * within the stop distance, it calls MoveEnd and goes to End, which reports StartMoveEnd.
 */
using UnityEngine;

internal class AIFsmState_EvlatroPlayer_StartMove : AIFsmState 
{
	enum Step
	{
		None = 0  ,
		WaitTime,
		Move,
		End,
	};

		//コールバックメソッド
	EvlatroPlayer						player;
	Step									step;
	float									timer;
	/// <summary>
	/// This is the world position of the start waypoint, read once in Start and not updated if the
	/// waypoint moves later.
	/// </summary>
	Vector3									targetPos = Vector3.zero;

	//===========================================
	//コンストラクタ
	//===========================================
	internal AIFsmState_EvlatroPlayer_StartMove(EvlatroPlayer player)
		: base( "StartMove" )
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
		this.timer		=	0.0f;
		this.targetPos	=	Vector3.zero;
	}

	//===========================================
	//開始処理
	//===========================================
	internal override void Start() 
	{
		//基本クラスの処理
		base.Start();

		// The cast result is used without a null check, so this state expects the current content
		// to be an EvlatroContent with a start setting.
		EvlatroContent evlatroContetnt = ContentManager.NowContent as EvlatroContent;

		//待機時間計算ステップに変更
		this.step = Step.WaitTime;

		//スタート位置を保存
		RAIN.Path.Waypoint startPos = evlatroContetnt.cameraPointManager.startSetting.startPosObj;
		targetPos = startPos.transform.position;
	}

	//===========================================
	//更新処理
	//===========================================
	internal override void Update( float deltaTime ) 
	{
		//基本クラスの処理
		base.Update( deltaTime );

		//ゲームオブジェクトが存在しない場合はスキップ
		if (player == null)	step = Step.End;

		switch (step)
		{
			//待機時間計算中
			case Step.WaitTime:

				//1フレーム目は１つ前の動作が残ってしまうため、待機時間を設ける
				timer += deltaTime;
				// At 60 frames per second this takes about six frames.
				if (timer >= 0.1f)
				{
					step = Step.Move;
				}
				break;

			//移動中
			case Step.Move:

				//緯度を固定
				player.transform.LookAt(new Vector3(targetPos.x, player.transform.position.y, targetPos.z));

				//移動
				float	moveSpeed = 3.0f; 
				float	moveAdd = moveSpeed * deltaTime; 
				// Without a CharacterController the player does not move, and the step stays in
				// Move unless it already starts within the stop distance.
				CharacterController player_CharacterController = player.gameObject.GetComponent<CharacterController>();
				if (player_CharacterController != null)
				{
					player_CharacterController.Move(player.transform.forward * moveAdd);
					// A separate 2-unit downward Move each frame presses the player onto the
					// ground, because CharacterController.Move stops at colliders.
					player_CharacterController.Move(Vector3.down * 2.0f);
				}

				Vector3 dir = targetPos - player.transform.position;
				// Height is left out, so a difference in ground level cannot keep the move from
				// finishing.
				dir.y = 0;
				float endDistance = 0.2f;
				// The stop distance is at least 0.2 and grows with the frame step. At deltaTime
				// 0.1, moveAdd is 0.3 and the distance becomes 0.4, so one step cannot carry the
				// player past the target without stopping.
				if (endDistance < moveAdd + 0.1f)
				{
					endDistance = moveAdd + 0.1f;
				}
				// Squared lengths are compared, which avoids a square root.
				if (dir.sqrMagnitude <= endDistance * endDistance )
				{
					//移動終了
					player.MoveEnd();
					step = Step.End;
				}
				break;

			//終了
			case Step.End:
				// This is written on every Update in End. The state machine turns StartMoveEnd
				// into the 0.75 s wait.
				TransitionValue = (int)EvlatroPlayerAIModelFsm_RainTrace.Transition.StartMoveEnd;
				break;
		}
	}

	//===========================================
	//条件分岐メッセージを返す
	//===========================================
	internal override string DebugLogText()
	{
		string	message = base.DebugLogText();
				message += "Step = "+step+"\n";
		return message;
	}
}
