/*
 * Bottom frame row closing the highlighted class; a tap only logs.
 */
using System;
using UnityEngine;


[Serializable]
sealed class RankingRewardList3d : MonoBehaviour
{

	public void Start()
	{
	}
	
		public void OnSelect(bool selected)
		{
		}

	public void OnClickPanel()
	{
Debug.Log("OnClickPanel");
	}
}
