/*
 * A reward-list row with no data of its own; its handlers only log the click.
 */
using System;
using UnityEngine;

[System.Serializable]
internal sealed class SpecRewardList3d : MonoBehaviour
{
	public void Start(
		)
	{
	}

	//--------------------------------------------------------------------------
	// このオブジェクトの選択が変更された時
	//--------------------------------------------------------------------------
	public void OnSelect(
		bool				selected			// フォーカスを得た場合に true
		)
	{
	}

	public void OnClickPanel()
	{
Debug.LogVerbose("OnClickPanel");

	}
}
