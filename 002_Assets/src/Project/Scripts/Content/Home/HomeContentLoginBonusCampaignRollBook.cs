/*
 * Wraps a RollBook that shows the campaign login bonus on the home screen. Start creates it as a
 * child, sets its mode, menu and depth, and runs its initialization before setting isStart. The
 * two setters forward to the RollBook, so they need it to exist first. End runs its closing and
 * destroys it, after which OnMove does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Network;

class HomeContentLoginBonusCampaignRollBook : MonoBehaviour {
	private RollBook rollBook = null;

	private bool isStartFlag;

	internal bool isStart { get { return isStartFlag; } }

	/// <summary>
	/// Adds to the RollBook's callback, so each assignment adds another handler.
	/// </summary>
	internal RollBook.CloseButtonCallBack closeButtonCallBack { set { rollBook.closeButtonCallBack += value; } }
	internal List<ReceiveLoginBonusCampaignData> detailItemList { set { rollBook.detailCampaignItemList = value; } }

	internal IEnumerator Start() {

		isStartFlag = false;
		yield return StartCoroutine(RollBook.Create(this, this.gameObject, (RollBook book) => {
			rollBook = book;
		}));

		rollBook.mode = RollBook.MODE.HOME_LOGIN;
		rollBook.menu = RollBook.MENU.CAMPAIGN_BONUS;

		rollBook.depth = 0;
		// isStart becomes true only after RunInit has finished.
		yield return StartCoroutine(rollBook.RunInit());

		isStartFlag = true;

	}

	// お知らせウインドウの終了
	internal IEnumerator End()
	{
		yield return StartCoroutine(rollBook.RunEnd(true));

		MenuUtility.Destroy(this.rollBook.gameObject);
		this.rollBook = null;
	}

	internal void OnMove(bool dispIn)
	{
		if (rollBook != null) {
			rollBook.ReqDisp(dispIn);
			return;
		}
	}
}
