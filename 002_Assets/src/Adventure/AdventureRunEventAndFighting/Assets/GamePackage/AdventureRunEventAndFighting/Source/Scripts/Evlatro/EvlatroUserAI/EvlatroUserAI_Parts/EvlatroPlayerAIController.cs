/*
 * Wraps the player's state machine in an AIController. The constructor only stores the player.
 * Initialize builds a new EvlatroPlayerAIModelFsm_RainTrace for that player and calls Initialize
 * and then Start on it. AIUpdate passes each tick's deltaTime to the machine and does nothing
 * while it has not been built.
 */
using UnityEngine;

/// <summary>
/// AIコントローラー
/// </summary>
class EvlatroPlayerAIController : AIController 
{
	//ペリステリウムのプレイヤーユニット(キャラクター)
	EvlatroPlayer						player;

	//AI
	EvlatroPlayerAIModelFsm_RainTrace	playerAI;
	
	//===========================================================================
	//初期化処理
	//===========================================================================
	internal EvlatroPlayerAIController(EvlatroPlayer	player)
	{
		this.player = player;
	}
	
	internal EvlatroPlayer Player
	{
		get
		{
			return	player;
		}
	}

	//===========================================================================
	//AI初期化処理
	//===========================================================================
	internal override void Initialize() 
	{
		//AI初期化
		this.playerAI = new EvlatroPlayerAIModelFsm_RainTrace(player);
		// Calling Initialize again throws away the previous machine and starts a fresh one from
		// Ready.
		this.playerAI.Initialize();
		this.playerAI.Start();
	}

	//===========================================================================
	//更新処理
	//===========================================================================
	protected override void AIUpdate(float deltaTime)
	{
		//AI更新
		if(playerAI != null)
		{
			playerAI.Update(deltaTime);
		}
	}

	//===========================================
	//デバッグ用条件分岐メッセージを返す
	//===========================================
	internal override string DebugLogText()
	{
		// Initialize must have run first, because playerAI is assigned only there.
		return playerAI.DebugLogText();
	}
};
