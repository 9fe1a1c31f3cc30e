using UnityEngine;

/// <summary>
/// Runs the player's talk with the object in player.lookTarget. Start locks the camera and starts
/// the target's IFlavumEvent. For an EvlatroAdventureStarter with lookToPlayer, it turns the target
/// toward the player, over 0.45 s or at once. Update turns the player toward the target once, waits
/// for player.isEvent to go false, and restores the target's saved rotation. It then calls MoveEnd,
/// unlocks the camera and reports TalkEnd. During a quest or adventure, Start goes straight to End,
/// which still unlocks the camera.
/// </summary>
internal class AIFsmState_EvlatroPlayer_Talk : AIFsmState 
{
	enum Step
	{
		None = 0  ,
		Look,
		EndWait,
		End,
	};

		//コールバックメソッド
	EvlatroPlayer					player;
	/// <summary>
	/// Step is None until Start runs, and Update does nothing while in None.
	/// </summary>
	Step								step;
	EvlatroAdventureStarter				npcPoint;
	GameObject							lookTarget;
	/// <summary>
	/// Holds the target's world Euler angles taken at Start. They are restored when the event ends.
	/// </summary>
	Vector3								pointEulerAngles = Vector3.zero;
	
	//===========================================
	//コンストラクタ
	//===========================================
	internal AIFsmState_EvlatroPlayer_Talk(EvlatroPlayer player)
		: base( "Talk" )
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
		this.step				=	Step.None;
		this.npcPoint			=	null;
		this.lookTarget			=	null;
		this.pointEulerAngles	=	Vector3.zero;
	}

	//===========================================
	//開始処理
	//===========================================
	internal override void Start() 
	{
		//基本クラスの処理
		base.Start();

		//ペリステリウムコンテンツ取得
		EvlatroContent evlatroContetnt = ContentManager.NowContent as EvlatroContent;


		if (evlatroContetnt != null)
		{
			//カメラ移動の停止
			evlatroContetnt.cameraController.Lock();
		}

		//クエスト・アドベンチャー中はスキップ
		if (QuestManager.IsInProgress || AdventureManager.IsPlaying)
		{
			// Returning here leaves npcPoint and lookTarget null, so only the End case, which uses
			// neither, ever runs.
			step = Step.End;
			return;
		}
		//イベント取得
		IFlavumEvent	flavumEvent = player.lookTarget.GetComponent(typeof(IFlavumEvent)) as IFlavumEvent;
						if (flavumEvent != null)
						{
							//イベント開始
							player.isEvent = true;
							// isEvent is raised before StartEvent, and EndWait waits for it to
							// become false again.
							flavumEvent.StartEvent();
						}

		//モデル角度を戻すためにウェイポイントで保存しておく
		npcPoint			=	flavumEvent as EvlatroAdventureStarter;
		// lookTarget is kept so Update still aims at the same object even if player.lookTarget
		// changes during the event.
		lookTarget			=	player.lookTarget;
		// The angles are saved before any turning, so EndWait returns the target to its facing
		// from before the talk.
		pointEulerAngles	=	player.lookTarget.transform.eulerAngles;

		//一時変数に保存
		Vector3 pos = new Vector3(player.transform.position.x, player.lookTarget.transform.position.y, player.transform.position.z);

		//見つめるモードの場合はモデルをプレイヤーの方に見つめる処理
		if (npcPoint != null && npcPoint.lookToPlayer)
		{
			// The point aimed at uses the player's x and z with the target's own y, so the target
			// turns only about its vertical axis.
			if (!npcPoint.isStartSettingSkip)
			{
				iTween.LookTo(player.lookTarget, iTween.Hash(
					"looktarget"	,	pos,
					"time"			,	0.45f,
					"easetype"		,	iTween.EaseType.linear
					));
			}
			else
			{
				// With isStartSettingSkip set, the target snaps to face the player in this frame
				// instead of tweening.
				player.lookTarget.transform.LookAt(pos);
			}
		}

		//会話開始ステップに変更
		step = Step.Look;
	}

	//===========================================
	//更新処理
	//===========================================
	internal override void Update( float deltaTime ) 
	{
		//基本クラスの処理
		base.Update( deltaTime );

		switch (step)
		{
			//首見つめる処理中
			case Step.Look:

				//首見つめる処理
				if (player.isLookAt)
				{
					//緯度を固定
					Vector3 v = lookTarget.transform.position;
					// Using the player's own height keeps LookAt to a yaw, so the player never
					// tilts up or down toward the target.
					v.y = player.transform.position.y;
					player.transform.LookAt(v);
				}

				//終了待ちへ
				step = Step.EndWait;
				// Look lasts exactly one Update, and from the next frame on the state waits for
				// the event.
				break;

			//終了待ち
			case Step.EndWait:

				//イベント終了待ち
				if (!player.isEvent)
				{
					//住民モデルの向きを戻す
					if (npcPoint != null)
					{
						// Only an EvlatroAdventureStarter target is turned back. Any other target
						// keeps the rotation it has.
						if (!npcPoint.isEndSettingSkip)
						{
							iTween.RotateTo(player.lookTarget, iTween.Hash(
							"rotation"		,	pointEulerAngles,
							"time"			,	0.45f,
							"easetype"		,	iTween.EaseType.linear
							));
						}
						else
						{
							// The skip flag for the end works like the start flag: the rotation is
							// set at once instead of over 0.45 s.
							player.lookTarget.transform.eulerAngles = pointEulerAngles;
						}
					}
					//移動終了
					player.MoveEnd();

					//終了ステップへ
					step = Step.End;
				}
				break;

			// Every Update in End calls UnLock and writes TalkEnd again until the state machine
			// moves on.
			case Step.End:

				//ペリステリウムコンテンツ取得
				EvlatroContent evlatroContetnt = ContentManager.NowContent as EvlatroContent;

				if (evlatroContetnt != null)
				{
					//カメラ移動
					evlatroContetnt.cameraController.UnLock();
				}

				//調査終了
				TransitionValue = (int)EvlatroPlayerAIModelFsm_RainTrace.Transition.TalkEnd;
				// The player state machine turns TalkEnd into fading the icons in, ending the menu
				// event and entering End.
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
