/*
 * Waits each frame until player.isMove becomes true, then reports TapWaitEnd. The player state
 * machine turns that into hiding the icons, starting the menu event and entering TapMove.
 */
using UnityEngine;

internal class AIFsmState_EvlatroPlayer_TapWait : AIFsmState 
{

		//コールバックメソッド
	EvlatroPlayer					player;

	//===========================================
	//コンストラクタ
	//===========================================
	internal AIFsmState_EvlatroPlayer_TapWait(EvlatroPlayer player)
		: base( "TapWait" )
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

		//移動開始していれば次のステートへ
		if (player.isMove)
		{
			TransitionValue = (int)EvlatroPlayerAIModelFsm_RainTrace.Transition.TapWaitEnd;
		}
	}
}
