/*
 * Each Update starts the fog setup of the first ContentFogSetter found in the scene, fades the
 * mission screen in, and then reports the transition value given to the constructor.
 */
using System;
using UnityEngine;

internal class AIFsmState_Utility_BattleFadeIn : AIFsmState
{
	private int setTransitionValue = -1;

	internal AIFsmState_Utility_BattleFadeIn(int setTransitionValue) : base("Utility_BattleFadeIn")
	{
		this.setTransitionValue = setTransitionValue;
	}

	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);
		ContentFogSetter contentFogSetter = UnityEngine.Object.FindObjectOfType(typeof(ContentFogSetter)) as ContentFogSetter;
		contentFogSetter.InitiateFogSetting();
		MissionController instance = MissionController.Instance;
		instance.screen.FadeIn();
		this.TransitionValue = this.setTransitionValue;
	}
}
