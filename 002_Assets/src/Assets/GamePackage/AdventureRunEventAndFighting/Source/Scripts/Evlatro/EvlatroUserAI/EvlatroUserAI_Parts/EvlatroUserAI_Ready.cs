/*
 * Waits, one step per condition over later frames, until the player can start. The current content
 * must be a visible, opened EvlatroContent, and the player must be created, which sets isStartRun.
 * The player must also have an EvlatroPlayerJoystickMove, whose camera control is then turned off.
 * Next it places the player. In an OpenSpaceContent with a delivery and a start camera, it places
 * the player unless a "start point" sibling exists. Without the start camera, placement is left to
 * the scenario. Outside open space, it uses SetStartPos. The last two cases then move to End,
 * which reports ReadyEnd.
 */
using UnityEngine;

internal class AIFsmState_EvlatroPlayer_Ready : AIFsmState 
{
	enum Step
	{
		None = 0  ,
		WaitEvlatroContentReady,
		WaitPlayerReady,
		WaitMoveControllReady,
		CheckOpenSpaceContent,
		End,
	};

		//コールバックメソッド
	EvlatroPlayer				player;
	/// <summary>
	/// Step is None until Start sets the first wait step. Update has no case for None.
	/// </summary>
	Step							step;
	
	//===========================================
	//コンストラクタ
	//===========================================
	internal AIFsmState_EvlatroPlayer_Ready(EvlatroPlayer player)
		: base( "Ready" )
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
		this.step	=	Step.None;
	}

	//===========================================
	//開始処理
	//===========================================
	internal override void Start() 
	{
		//基本クラスの処理
		base.Start();

		//最初のステップ
		this.step = Step.WaitEvlatroContentReady;
	}

	//===========================================
	//更新処理
	//===========================================
	internal override void Update( float deltaTime ) 
	{
		//基本クラスの処理
		base.Update( deltaTime );

		//ステップごとに処理
		switch (this.step)
		{
			//ペリステリウムコンテンツ準備待ち
			case Step.WaitEvlatroContentReady:
				if (ContentManager.NowContent != null)
				{
					EvlatroContent evlatroContetnt = ContentManager.NowContent as EvlatroContent;
					// isOpened must also be true, so a visible but still-opening content keeps
					// this step waiting.
					if (evlatroContetnt != null && evlatroContetnt.LocalVisible && evlatroContetnt.isOpened)
					{
						step = Step.WaitPlayerReady;
					}
				}
				break;

			//ユーザ準備完了
			case Step.WaitPlayerReady:
				if (player != null && player.isCreated)
				{
					// isStartRun is raised here and cleared again by the StartCamera state.
					player.isStartRun = true;

					//次ステップもセット
					step = Step.WaitMoveControllReady;
				}
				break;

			//ムーブコントロールにカメラ情報を渡す
			case Step.WaitMoveControllReady:
				// The player is used without a null check here. This step is reached only after
				// WaitPlayerReady found a non-null player.
				EvlatroPlayerJoystickMove evlatroMoveControll = player.GetComponent<EvlatroPlayerJoystickMove>();
				if (evlatroMoveControll != null)
				{
					//カメラ情報を保存
					evlatroMoveControll.isCameraControll = false;

					//処理終了
					step = Step.CheckOpenSpaceContent;
				}
				break;

			//オープンスペースの状態によって開始位置をセットする処理など
			case Step.CheckOpenSpaceContent:
				// The content is cast again here, so an open-space content that is not an
				// EvlatroContent reaches this branch as well.
				OpenSpaceContent openSpaceConetnt = ContentManager.NowContent as OpenSpaceContent;
				if (openSpaceConetnt != null && openSpaceConetnt.contentDelivery != null)
				{
					//スタートTimeline演出あるかどうか
					if (openSpaceConetnt.isPlayStartEventCamera)
					{
						//開始位置をまだセットしていない場合
						bool isHaveStartPoint = false;
						// The search scans the player's siblings for the marker that SetStartPos
						// creates, so the open-space placement is done at most once.
						for (int i = 0; i < player.transform.parent.childCount; i++)
						{
							if (player.transform.parent.GetChild(i).name == "start point")
							{
								isHaveStartPoint = true;
							}
						}
						if (!isHaveStartPoint)
						{
							//開始位置を決める　※先にジョイスティックをOFFにしている
							SetStartPos(ContentManager.NowContent as EvlatroContent);
						}
					}
					else
					{
						//何もしない
						//シナリオ側から直接　player.SetPos()を呼び出しているため
						step = Step.End;
					}
				}
				else
				{
					// Outside open space the cast may give null. SetStartPos then only logs, and
					// the step still moves to End.
					EvlatroContent evlatroContetnt = ContentManager.NowContent as EvlatroContent;
					SetStartPos(evlatroContetnt);
					step = Step.End;
				}
				break;

			case Step.End:
				TransitionValue = (int)EvlatroPlayerAIModelFsm_RainTrace.Transition.ReadyEnd;
				break;
		}
	}

	/// <summary>
	/// 開始位置を決める
	/// </summary>
	private void SetStartPos(EvlatroContent content)
	{
		// When the content is missing or has no start setting, it logs and returns without moving
		// the player or creating the marker.
		if (content == null || content.cameraPointManager.startSetting == null)
		{
			Debug.Log("SetStartPos is Failed");
			return;
		}

		//開始位置決める
		RAIN.Path.Waypoint startPos = content.cameraPointManager.startSetting.startPosObj;
		// The marker is created under the player's parent at the start waypoint. Its name is what
		// the open-space check looks for.
		GameObject obj = new GameObject();
		obj.name = "start point";
		obj.transform.parent = player.transform.parent;
		obj.transform.position = startPos.transform.position;
		// Puts the player 3 units behind the start waypoint along its facing and 0.15 units up. A
		// waypoint at (10,0,5) facing +z gives (10,0.15,2).
		player.SetPos(startPos.transform.position + startPos.transform.rotation * Vector3.back * 3.0f + new Vector3(0, 0.15f, 0));
		// The player takes the waypoint's facing, so it already faces the point that StartMove
		// then walks it to.
		player.transform.rotation = startPos.transform.rotation;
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
