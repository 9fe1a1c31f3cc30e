/*
 * Campaign sub-screen. On init it creates a RollBook under itself, sets it to campaign mode and
 * initialises it. Display requests and fade state are passed through to the book, and on end the
 * book is ended, destroyed and cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
internal class LoginBonusContentSubCampaign : MenuContentSubBase
{
	private RollBook rollBook;

	internal override IEnumerator RunInit()
	{
		yield return StartCoroutine(base.RunInit());

		// The callback stores the created book, and the next line needs it to be set by the time
		// Create finishes.
		yield return StartCoroutine(RollBook.Create(this, this.gameObject, (RollBook book) => this.rollBook = book));

		// 値をキャンペーンにしてインスタンスを初期化する
		rollBook.menu = RollBook.MENU.CAMPAIGN_BONUS;
		yield return StartCoroutine(rollBook.RunInit());
	}

	internal override IEnumerator RunEnd()
	{
		yield return StartCoroutine(RunEnd(false));
	}

	internal IEnumerator RunEnd(bool isDispOut)
	{
		yield return StartCoroutine(base.RunEnd());

		yield return StartCoroutine(rollBook.RunEnd(isDispOut));

		MenuUtility.Destroy(rollBook.gameObject);
		rollBook = null;
	}

	public override void ReqDisp(bool blIn, float addDelay)
	{
		if (rollBook != null)
			rollBook.ReqDisp(blIn, addDelay);
	}

	public override bool IsDispInEnd()
	{
		bool ret = true;
		if (rollBook != null)
			ret = rollBook.IsDispInEnd();
		return ret;
	}

	public override bool IsDispOutEnd()
	{
		bool ret = true;
		if (rollBook != null)
			ret = rollBook.IsDispOutEnd();
		return ret;
	}
}
