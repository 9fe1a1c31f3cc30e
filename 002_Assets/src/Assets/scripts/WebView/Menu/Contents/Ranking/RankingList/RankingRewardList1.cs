/*
 * Picks the class header background by appending the class number to a fixed sprite prefix.
 */
using System;
using UnityEngine;


[Serializable]
sealed class RankingRewardList1 : MonoBehaviour
{
	[SerializeField]
	private UISprite spriteClassBG;

	public void Start()
	{
	}
	public void setParam(int classN)
	{
		spriteClassBG.spriteName = "uiConditionRewardClass" + classN;
	}
}
