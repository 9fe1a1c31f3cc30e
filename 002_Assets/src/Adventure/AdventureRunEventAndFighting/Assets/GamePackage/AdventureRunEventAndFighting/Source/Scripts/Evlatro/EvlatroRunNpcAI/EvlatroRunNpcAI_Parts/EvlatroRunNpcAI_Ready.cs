/*
 * Polls every frame until the current content is a visible StandardContentAdapter and the run NPC
 * exists and is initialised. It then starts that NPC's motion and reports ReadyEnd, which the run
 * NPC state machine turns into Move.
 */
using UnityEngine;

internal class AIFsmState_EvlatroRunNpc_Ready : AIFsmState 
{
		//コールバックメソッド
	EvlatroRunNPC npc;

	//===========================================
	//コンストラクタ
	//===========================================
	internal AIFsmState_EvlatroRunNpc_Ready(EvlatroRunNPC npc)
		: base( "Ready" )
	{
		this.npc = npc;
	}

	//===========================================
	//更新処理
	//===========================================
	internal override void Update( float deltaTime ) 
	{
		//基本クラスの処理
		base.Update( deltaTime );

		//準備完了フラグ
		bool isReady = true;
		
		//ペリステリウムが無効になっている場合スキップ
		if( ContentManager.NowContent == null) isReady = false;
		else
		{
			StandardContentAdapter checkScriptPeri = ContentManager.NowContent as StandardContentAdapter;
			if(checkScriptPeri == null || !checkScriptPeri.LocalVisible)isReady=false;
			
			if (npc == null || !npc.isInit) isReady = false;
		}
		
		//準備完了したら次のステートへ
		if (isReady)
		{
			// The motion is whatever ID the NPC holds in motionID, not a fixed idle.
			npc.Play(npc.motionID);
			TransitionValue = (int)EvlatroRunNpcAIModelFsm_RainTrace.Transition.ReadyEnd;
		}
	}
}
