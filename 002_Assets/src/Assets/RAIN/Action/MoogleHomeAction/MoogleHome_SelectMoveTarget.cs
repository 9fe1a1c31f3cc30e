/*
 * Picks a random destination from the "movePoints" context list and stores it as "moveTarget", all
 * in a single Execute call. When the current home content has visitors, only points whose name
 * contains "Friend" are candidates.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RAIN.Action;
using RAIN.Core;
using RAIN.Entities;
using RAIN.Entities.Aspects;
using RAIN.Entities.Properties;
using RAIN.Entities.Directives;
using RAIN.Perception.Sensors;
using RAIN.Util;
using RAIN.Representation;

public class MoogleHome_SelectMoveTarget : RAIN.Action.Action {

	public MoogleHome_SelectMoveTarget()
	{
		actionName = "MoogleHome_SelectMoveTarget";
	}
	
	public override RAIN.Action.Action.ActionResult Start(RAIN.Core.Agent agent, float deltaTime)
	{
		return ActionResult.SUCCESS;
	}
	
	public override RAIN.Action.Action.ActionResult Execute(RAIN.Core.Agent agent, float deltaTime)
	{
		HomeContent contnet = ContentManager.NowContent as HomeContent;
		// Copies the list so the filtering below does not change the shared context item.
		List<GameObject> points = new List<GameObject>(actionContext.GetContextItem<List<GameObject>>("movePoints"));
		
		if(contnet != null && contnet.visitors != null && contnet.visitors.Count > 0){
			// i advances only when a point is kept, because RemoveAt shifts the next item into
			// slot i.
			for(int i = 0; i < points.Count;){
				if(points[i].name.IndexOf("Friend") < 0){
					points.RemoveAt(i);
				}else{
					++i;
				}
			}
		}
		
		// Integer Range excludes the maximum, so the index runs 0 to Count-1; with no candidates
		// Range returns 0 and the indexer throws.
		GameObject placeObject = points[UnityEngine.Random.Range(0, points.Count)];
		actionContext.SetContextItem<GameObject>("moveTarget", placeObject);
		
		RAINAgent rainAgent = agent.Avatar.GetComponent<RAINAgent>();
		// Sets the agent's rotation rate to 360 along with each new pick.
		rainAgent.maxRotationRate = 360;
		
		return ActionResult.SUCCESS;
	}

	public override RAIN.Action.Action.ActionResult Stop(RAIN.Core.Agent agent, float deltaTime)
	{
		return ActionResult.SUCCESS;
	}
}
