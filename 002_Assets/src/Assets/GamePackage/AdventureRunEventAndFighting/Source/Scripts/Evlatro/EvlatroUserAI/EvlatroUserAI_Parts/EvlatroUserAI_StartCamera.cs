/*
 * In a single Update it asks the player's joystick-move component to set up its start camera,
 * clears the player's isStartRun and isEvent flags, and reports StartCameraEnd.
 */
using UnityEngine;

internal class AIFsmState_EvlatroPlayer_StartCamera : AIFsmState 
{

		//コールバックメソッド
	EvlatroPlayer						player;

	//===========================================
	//コンストラクタ
	//===========================================
	internal AIFsmState_EvlatroPlayer_StartCamera(EvlatroPlayer player)
		: base( "StartCamera" )
	{
		this.player = player;
	}

	//===========================================
	//更新処理
	//===========================================
	internal override void Update( float deltaTime ) 
	{
		//基本クラスの処理
		base.Update( deltaTime );
		
		EvlatroPlayerJoystickMove evlatroMoveControll = player.GetComponent<EvlatroPlayerJoystickMove>();
		if (evlatroMoveControll != null)
		{
			//カメラのセットアップ
			evlatroMoveControll.setting.StartCamera();
		}
		// The flags are cleared only when an EvlatroPlayer is found on the player's own object.
		EvlatroPlayer evlatroPlayer = player.GetComponent<EvlatroPlayer>();
		if (evlatroPlayer != null)
		{
			//イベントをOFFにする
			evlatroPlayer.isStartRun = false;
			evlatroPlayer.isEvent = false;
		}
		TransitionValue = (int)EvlatroPlayerAIModelFsm_RainTrace.Transition.StartCameraEnd;
	}

}
