/*
 * Collects the login bonus item records that belong to each received login bonus and hands them to
 * the details panel. It then activates the panel and asks it to display. Run is meant to be
 * started as a coroutine with the received bonuses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/**
 * ログインボーナス受け取り時の演出用AdditionalContent
 *
 */
internal sealed class LoginBonusAdditionalContent : AdditionalContentAdapterForNGUI
{
	/** Prefabのファイル名 */
	internal static readonly string PREFAB_NAME = "Menu/AdditionalContent/LoginBonusAdditionalContent/LoginBonusAdditionalContent";

	[SerializeField]
	private LoginBonusContentSubDetailsAC subDetails;

	internal IEnumerator Run(List<ReceiveLoginBonusData> login_bonuses)
	{
		Debug.Log("LoginBonusAdditionalContent Run S " + login_bonuses);

		//login_bonusからログインボーナスアイテムを取得.
		List<LoginBonusItemData> loginBonusItemDatas = new List<LoginBonusItemData>();

		for (int i = 0; i < login_bonuses.Count; i++)
		{
			// Scans every item record by id from 1 to Count and keeps those whose login_bonus_id
			// matches. Bonuses A then B give all of A's items followed by all of B's, and a bonus
			// listed twice adds its items twice.
			for (int j = 0; j < Database<LoginBonusItemDatabase, LoginBonusItemData>.Count; j++)
			{
				LoginBonusItemData loginBonusItemData = Database<LoginBonusItemDatabase, LoginBonusItemData>.Get(1 + j);
				if (login_bonuses[i].loginBonusData.id == loginBonusItemData.login_bonus_id)
				{
					loginBonusItemDatas.Add(loginBonusItemData);
				}
			}
		}

		yield return 0;

		subDetails.init(loginBonusItemDatas);
		yield return StartCoroutine(RunChangeSubScene());

		Debug.Log("LoginBonusAdditionalContent Run E");


	}

	/// <summary>
	/// ログインボーナス
	/// </summary>
	/// <returns></returns>
	private IEnumerator RunChangeSubScene()
	{
		subDetails.gameObject.SetActive(true);
		subDetails.ReqDisp(true);
		yield return 0;
	}

	private void OnClickShareCloseButton()
	{
		Debug.Log("LoginBonusAdditionalContent OnClickShareCloseButton");
	}

}
