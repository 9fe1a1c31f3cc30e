/*
 * Details sub-screen whose init and end only run the base versions. Its display request and close
 * button only log, so showing or hiding it changes nothing here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

	[System.Serializable]
internal sealed class LoginBonusContentSubDetails : MenuContentSubBase
{
	private int day = 0;

	///********************************************/
	// 初期化
	///********************************************/
	internal override IEnumerator RunInit()
	{
		// 親の初期化
		yield return StartCoroutine(base.RunInit());
	}

	/// <summary>
	/// isDispOut is not read; only the base end runs.
	/// </summary>
	internal IEnumerator RunEnd(bool isDispOut)
	{
		Debug.Log("LoginBonusContentSubDetails.RunEnd() S");

		// 親の終了
		yield return StartCoroutine(base.RunEnd());

		Debug.Log("LoginBonusContentSubDetails.RunEnd() E");
	}

	///********************************************/
	// ログインボーナスおすすめ表示リクエスト
	///********************************************/
	public override void ReqDisp(bool blIn)
	{
		Debug.Log("LoginBonusContentSubDetails.ReqDisp() S in:" + blIn);

		Debug.Log("LoginBonusContentSubDetails.ReqDisp() E");
	}

	private void OnClickShareCloseButton()
	{
		Debug.Log("LoginBonusContentSubDetails.OnClickShareCloseButton");
		this.ReqDisp(false);
	}
}
