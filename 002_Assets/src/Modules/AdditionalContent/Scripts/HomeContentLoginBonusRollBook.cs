/*
 * Wraps a RollBook set up in login-bonus mode for the home screen. Start builds it through
 * RollBook.Create, sets mode, menu and depth, runs its init, and only then sets isStart. The two
 * setters and End dereference rollBook, so they need the book from Start; OnMove skips while it is
 * null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

internal class HomeContentLoginBonusRollBook : MonoBehaviour
{
	private RollBook rollBook = null;

	private bool isStartFlag = false;

	internal bool isStart
	{
		get
		{
			return isStartFlag;
		}
	}

	internal RollBook.CloseButtonCallBack closeButtonCallBack
	{
		set
		{
			rollBook.closeButtonCallBack += value;
		}
	}

	internal List<ReceiveLoginBonusData> detailItemList
	{
		set
		{
			rollBook.detailItemList = value;
		}
	}

	internal IEnumerator Start()
	{
		isStartFlag = false;

		yield return StartCoroutine(RollBook.Create(this, gameObject, (book) => { rollBook = book; }));
	
		rollBook.mode = RollBook.MODE.HOME_LOGIN;
		rollBook.menu = RollBook.MENU.LOGIN_BONUS;
		rollBook.depth = 0;

		yield return StartCoroutine(rollBook.RunInit());

		isStartFlag = true;
	}

	internal IEnumerator End()
	{
		yield return StartCoroutine(rollBook.RunEnd(true));

		MenuUtility.Destroy(rollBook.gameObject);

		rollBook = null;
	}

	internal void OnMove(bool dispIn)
	{
		if (rollBook != null)
		{
			rollBook.ReqDisp(dispIn);
		}
	}
}
