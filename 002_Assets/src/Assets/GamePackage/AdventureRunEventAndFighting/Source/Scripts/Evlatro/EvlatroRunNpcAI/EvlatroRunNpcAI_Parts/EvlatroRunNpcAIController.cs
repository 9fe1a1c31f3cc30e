/*
 * Wraps the run NPC's state machine in an AIController. The constructor stores the NPC. Initialize
 * creates a new EvlatroRunNpcAIModelFsm_RainTrace for it and calls Initialize and then Start on
 * it. AIUpdate passes each tick's deltaTime to the machine and does nothing while it has not been
 * built.
 */
using UnityEngine;

/// <summary>
/// AIコントローラー
/// </summary>
class EvlatroRunNpcAIController : AIController 
{
	//ペリステリウムの住民ユニット(キャラクター)
	EvlatroRunNPC							npc;

	//AI
	EvlatroRunNpcAIModelFsm_RainTrace	npcAI;
	
	//===========================================================================
	//初期化処理
	//===========================================================================
	internal EvlatroRunNpcAIController(EvlatroRunNPC npc)
	{
		this.npc = npc;
	}
	
	internal EvlatroRunNPC Npc
	{
		get
		{
			return	npc;
		}
	}

	//===========================================================================
	//AI初期化処理
	//===========================================================================
	internal override void Initialize() 
	{
		//AI初期化
		this.npcAI = new EvlatroRunNpcAIModelFsm_RainTrace(npc);
		this.npcAI.Initialize();
		// A second call to Initialize replaces the machine and restarts it from Ready.
		this.npcAI.Start();
	}

	//===========================================================================
	//更新処理
	//===========================================================================
	protected override void AIUpdate(float deltaTime)
	{
		//AI更新
		if(npcAI != null)
		{
			npcAI.Update(deltaTime);
		}
	}

	//===========================================
	//デバッグ用条件分岐メッセージを返す
	//===========================================
	internal override string DebugLogText()
	{
		// Initialize must have run first, because npcAI is assigned only there.
		return npcAI.DebugLogText();
	}
};
