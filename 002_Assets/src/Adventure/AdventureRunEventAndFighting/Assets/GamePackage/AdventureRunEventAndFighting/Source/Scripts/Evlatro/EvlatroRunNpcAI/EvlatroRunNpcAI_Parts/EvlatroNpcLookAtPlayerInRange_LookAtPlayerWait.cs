/*
 * Each frame it lets the NPC update its right-side display, then reports LookAtPlayerWaitEnd once
 * npc.CheckRange() returns true.
 */
using UnityEngine;

internal class AIFsmState_EvlatroLookAtNpc_LookAtPlayerWait : AIFsmState 
{
		//コールバックメソッド
	EvlatroNpcLookAtPlayerInRange npc;

	//===========================================
	//コンストラクタ
	//===========================================
	internal AIFsmState_EvlatroLookAtNpc_LookAtPlayerWait(EvlatroNpcLookAtPlayerInRange npc)
		: base( "LookAtPlayerWait" )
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

		//プレイヤーが住民の右横にいるかどうかをチェック(住民固有の表示を変える処理)
		npc.CheckPlayerIsToTheRight();
		
		//プレイヤーとの距離をチェック
		if (npc.CheckRange())
		{
			// Nothing else changes here, so the same checks repeat every frame until this
			// transition is taken.
			TransitionValue = (int)EvlatroNpcLookAtPlayerInRange.Transition.LookAtPlayerWaitEnd;
		}
	}
}
