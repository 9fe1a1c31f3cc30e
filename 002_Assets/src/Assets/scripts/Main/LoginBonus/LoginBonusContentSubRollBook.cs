/*
 * Roll book sub-screen of the login bonus menu. Init creates a RollBook under this object in login
 * bonus mode and initialises it. Display calls go through to the book, and end tears it down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
internal class LoginBonusContentSubRollBook : MenuContentSubBase
{
	private RollBook rollBook;

	///********************************************/
	// initialize
	///********************************************/
	internal override IEnumerator RunInit()
	{
		yield return StartCoroutine(base.RunInit());

		// The callback stores the created book, which the next line reads.
		yield return StartCoroutine(RollBook.Create(this, this.gameObject, (RollBook book) => this.rollBook = book));

		rollBook.menu = RollBook.MENU.LOGIN_BONUS;
		yield return StartCoroutine(rollBook.RunInit());
	}

	///********************************************/
	// end
	///********************************************/
	internal override IEnumerator RunEnd()
	{
		yield return StartCoroutine(RunEnd(false));
	}

	internal IEnumerator RunEnd(bool isDispOut)
	{
		yield return StartCoroutine(base.RunEnd());

		// After the base end, the book is ended, its object destroyed and the field cleared. Until
		// the next init, display queries then report finished and ReqDisp does nothing.
		yield return StartCoroutine(rollBook.RunEnd(isDispOut));
		MenuUtility.Destroy(rollBook.gameObject);
		rollBook = null;
	}

	///********************************************/
	// request display
	///********************************************/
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
