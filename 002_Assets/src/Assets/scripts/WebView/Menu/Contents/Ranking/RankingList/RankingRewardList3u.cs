/*
 * Top frame row opening the highlighted class; setParam sets nothing, and a tap only logs.
 */
using System;
using UnityEngine;


[Serializable]
sealed class RankingRewardList3u : MonoBehaviour
{

	public void Start()
	{
	}
	
	public void OnSelect(bool selected)
	{
	}
	public void setParam()
	{
		//画像だけ
	}

	public void OnClickPanel()
	{
Debug.Log("OnClickPanel");
	}
}
