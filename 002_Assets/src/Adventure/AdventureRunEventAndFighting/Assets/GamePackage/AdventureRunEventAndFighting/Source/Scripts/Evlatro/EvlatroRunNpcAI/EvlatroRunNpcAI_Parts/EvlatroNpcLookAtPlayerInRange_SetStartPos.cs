/*
 * Finds the waypoint named "Waypoint_Start", turns the NPC to that waypoint's rotation, stores its
 * angles as the look-cancel tween's end point, and reports SetStartPosEnd in the same Update.
 */
using UnityEngine;

internal class AIFsmState_EvlatroLookAtNpc_SetStartPos : AIFsmState 
{
		//コールバックメソッド
	EvlatroNpcLookAtPlayerInRange npc;

	//===========================================
	//コンストラクタ
	//===========================================
	internal AIFsmState_EvlatroLookAtNpc_SetStartPos(EvlatroNpcLookAtPlayerInRange npc)
		: base( "SetStartPos" )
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

		//初期ポジション取得
		WayPoint wayPoint_start = npc.pathManager.GetWayPointFromName("Waypoint_Start");
		
		//向き設定
		npc.transform.rotation = wayPoint_start.transform.rotation;
		// This gives the LookAtPlayer state's return tween its target, so after every look the
		// model turns back to this waypoint's facing.
		npc.lookCancelTween._to = wayPoint_start.transform.localEulerAngles;

		TransitionValue = (int)EvlatroNpcLookAtPlayerInRange.Transition.SetStartPosEnd;
	}
}
