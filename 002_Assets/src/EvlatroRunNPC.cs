/*
 * NPC option exposing an inspector-set motion ID, Walk by default.
 */
using UnityEngine;

class EvlatroRunNPC : EvlatroOptionNpcBace {
	[SerializeField][Impl]
	private EvlatroNPC.MotionID mMotionID = EvlatroNPC.MotionID.Walk;

	internal EvlatroNPC.MotionID motionID { get { return this.mMotionID; } }
}
