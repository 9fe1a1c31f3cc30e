/*
 * Plays a summoned NPC's entrance. Start disables its CharacterController, places it 10 units
 * ahead of its summoning owner at ground level, and starts the appear-run animation. Execute aims
 * the NPC at a point 1 unit ahead of the owner. Once the NPC is within about two frames of
 * animation movement, Execute triggers the owner's back-step, the NPC's appear animation and its
 * entry voice.
 */
using UnityEngine;
using System;
using RAIN.Action;
using RAIN.Core;
using RAIN.Entities;
using RAIN.Entities.Aspects;
using RAIN.Entities.Properties;
using RAIN.Entities.Directives;
using RAIN.Perception.Sensors;
using RAIN.Util;
using RAIN.Representation;

public class NPC_AppearIn : RAIN.Action.Action {

	PlayerCharacterOnMission thisNPC;
	CharacterController controller;
	PlayerCharacterOnMission thePlayer;
	
	public NPC_AppearIn()
	{
		actionName = "NPC_AppearIn";
	}
	
	public override RAIN.Action.Action.ActionResult Start(RAIN.Core.Agent agent, float deltaTime)
	{
		thisNPC = actionContext.GetContextItem<PlayerCharacterOnMission>("This Player");
		CharacterController controller = actionContext.GetContextItem<CharacterController>("This Controller");
		// The controller stays disabled; this action never re-enables it.
		controller.enabled = false;
		thePlayer = thisNPC.SummonedOwner;
		
		// Uses the owner's facing at Start; Execute recomputes the end point from the owner's
		// current position and facing each tick.
		Vector3 pos = thePlayer.Position + thePlayer.transform.forward*10f;
		pos.y = 0f;
		thisNPC.Position = pos;

		thisNPC.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Summoned_Appear_Run);
		
		return ActionResult.SUCCESS;
	}
	
	public override RAIN.Action.Action.ActionResult Execute(RAIN.Core.Agent agent, float deltaTime)
	{
		Vector3 endpos = thePlayer.Position + thePlayer.transform.forward*1f;
		endpos.y = 0f;
		Vector3 targetPos = endpos - thisNPC.Position;
		targetPos = targetPos.normalized;
		
		thisNPC.SetLookAt(endpos);
		
		// The arrival radius is twice the animation's current per-frame displacement, so a faster
		// animation widens the tolerance and a still one makes it 0.
		float frameDist = thisNPC.GetAnimationDeltaPosition().magnitude*2f;
		
		if(Vector3.Distance(endpos, thisNPC.Position) <= frameDist)
		{
			thePlayer.RequestPlayAnimation(PlayerCharacterOnMission.Animation.BackStep);
			thisNPC.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Summoned_Appear);
			thisNPC.PlayVoice(PlayerCharacterOnMission.VoiceID.SummonedEntry, 0f);
			return ActionResult.SUCCESS;
		}
		
		// FAILURE while still away from the end point; this action only sets facing and never
		// moves the NPC itself.
		return ActionResult.FAILURE;
	}

	public override RAIN.Action.Action.ActionResult Stop(RAIN.Core.Agent agent, float deltaTime)
	{
		return ActionResult.SUCCESS;
	}
}
