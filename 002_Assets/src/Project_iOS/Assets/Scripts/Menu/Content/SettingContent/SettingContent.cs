/*
 * Drives a settings screen whose right-hand menu switches between a dozen sub-panels, each a
 * serialized MenuContentSubBase, with only the current one active. OnInitialize builds the
 * background, the title bar and the right menu (two buttons when entered from the title, the full
 * list otherwise) and prebuilds the credits and terms lists. Open then shows Graphic or Battle.
 * Every switch goes through RunChangeSubScene, which animates the old panel and title out with
 * input off, updates subScene, reactivates the panels and animates the new ones in. Switching to
 * Max leaves the screen, and the three licences share one label that is refilled for each chosen
 * licence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

internal sealed class SettingContent : MenuContentBase
{
	/// <summary>
	/// Order matters because menuTitleAmountTypeData is indexed by (int)value. Max means no panel:
	/// it is both the initial state and the request to leave the screen.
	/// </summary>
	internal enum SubScene
	{
		Battle,
		Graphic,
		Sound,
		Camera,
		Notification,
		Credits,
		Support,
		Terms,
		Licence,
		Friend,
		Download,
		Loading,
		Max,
	}

	[SerializeField]
	SettingContentSubBattle subBattle;
	[SerializeField]
	SettingContentSubGraphic subGraphic;
	[SerializeField]
	SettingContentSubSound subSound;
	[SerializeField]
	SettingContentSubNotification subNotification;
	[SerializeField]
	SettingContentSubCredits subCredits;
	[SerializeField]
	SettingContentSubSupport subSupport;
	[SerializeField]
	SettingContentSubTerms subTerms;
	[SerializeField]
	SettingContentSubCamera subCamera;
	[SerializeField]
	SettingContentSubLicence subLicence;
	[SerializeField]
	SettingContentSubFriend subFriend;
	[SerializeField]
	SettingContentSubDownload subDownload;
	[SerializeField]
	SettingContentSubLoading subLoading;

	[SerializeField]
	UILabel labelCredits1;
	[SerializeField]
	UILabel labelCredits2;
	[SerializeField]
	UILabel labelCredits3;
	[SerializeField]
	UILabel labelTerms;
	[SerializeField]
	UILabel labelLicence1;

	/// <summary>
	/// Set in OnInitialize from the delivery argument or from CreateDefault. FromTitle reads it, so
	/// FromTitle must not run before OnInitialize.
	/// </summary>
	internal SettingContentDelivery contentDelivery;

	/// <summary>
	/// While true, RunChangeSubScene does nothing, so panel switches, the back button and the
	/// opening panel are all ignored.
	/// </summary>
	public bool supportJobf;
	/// <summary>
	/// Looked up by object name at the end of OnInitialize, so it stays null if the right menu
	/// clone carries another name.
	/// </summary>
	public GameObject rroot;

	/// <summary>
	/// Stays Max until Open runs the first switch, so GetNowSubScene returns null then and that
	/// first switch has no panel to animate out.
	/// </summary>
	SubScene subScene = SubScene.Max;
	/// <summary>
	/// Panel that was current when the licence submenu opened. OnRightMenuSubMenuMask puts the
	/// highlight back on it when the submenu is dismissed.
	/// </summary>
	SubScene subSceneSubMenuBak = SubScene.Max;

	/// <summary>
	/// Rows 0 to 11 are the main buttons, each one CellH below the last. ChangeRightMenuEffect maps
	/// panels to these indices, so reordering rows means updating that mapping. The last three rows
	/// carry 30 and "Licence", and 30 is the value OnRightMenuButtonLicence passes to
	/// RightMenuReqDispSubMenuIn. Handler names are OnRightMenuButton plus each row's name.
	/// </summary>
	RightMenu.ButtonData[] buttonData = new[]
	{
		new RightMenu.ButtonData("Battle"			, 0,  0.1f, 0.3f, -RightMenu.CellH * 0),
		new RightMenu.ButtonData("Download"			, 0,  0.1f, 0.3f, -RightMenu.CellH * 1),
		new RightMenu.ButtonData("Loading"			, 0,  0.2f, 0.2f, -RightMenu.CellH * 2),
		new RightMenu.ButtonData("Notification"		, 0,  0.2f, 0.2f, -RightMenu.CellH * 3),
		new RightMenu.ButtonData("Graphic"			, 0,  0.3f, 0.2f, -RightMenu.CellH * 4),
		new RightMenu.ButtonData("Sound"			, 0,  0.3f, 0.1f, -RightMenu.CellH * 5),
		new RightMenu.ButtonData("Camera"			, 0,  0.3f, 0.1f, -RightMenu.CellH * 6),
		new RightMenu.ButtonData("Friend"			, 0,  0.3f, 0.1f, -RightMenu.CellH * 7),
		new RightMenu.ButtonData("Credits"			, 0,  0.3f, 0.1f, -RightMenu.CellH * 8),
		new RightMenu.ButtonData("Support"			, 0,  0.3f, 0.1f, -RightMenu.CellH * 9),
		new RightMenu.ButtonData("TermsOfService"	, 0,  0.3f, 0.1f, -RightMenu.CellH * 10),
		new RightMenu.ButtonData("Licence"			, 0,  0.3f, 0.1f, -RightMenu.CellH * 11),
		new RightMenu.ButtonData("License1"			, 30, 0.05f, 0.05f, "Licence", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * 0.6f),
		new RightMenu.ButtonData("License2"			, 30, 0.1f, 0.1f, "Licence", 0, RightMenu.ButtonW * -1.2f, RightMenu.ButtonH * 0f),
		new RightMenu.ButtonData("License3"			, 30, 0.1f, 0.1f, "Licence", 0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * -0.6f),
	};

	RightMenu.ButtonData[] buttonDataForFromTitle = new[]
	{
		new RightMenu.ButtonData("Graphic"			, 0,  0.1f, 0.3f, -RightMenu.CellH * 0),
		new RightMenu.ButtonData("Sound"			, 0,  0.2f, 0.2f, -RightMenu.CellH * 1),
	};

	/// <summary>
	/// Indexed by (int)subScene, so entry n must belong to the nth SubScene value. Terms maps to
	/// SettingUserAgreement.
	/// </summary>
	MenuTitleAmount.Type[] menuTitleAmountTypeData = new[]
	{
		MenuTitleAmount.Type.SettingBattle,
		MenuTitleAmount.Type.SettingGraphic,
		MenuTitleAmount.Type.SettingSound,
		MenuTitleAmount.Type.SettingCamera,
		MenuTitleAmount.Type.SettingNotification,
		MenuTitleAmount.Type.SettingCredits,
		MenuTitleAmount.Type.SettingSupport,
		MenuTitleAmount.Type.SettingUserAgreement,
		MenuTitleAmount.Type.SettingLicence,
		MenuTitleAmount.Type.SettingFriend,
		MenuTitleAmount.Type.SettingDownload,
		MenuTitleAmount.Type.SettingLoading,
	};

	/// <summary>
	/// Widths passed to the wrap calls for the terms and licence labels, then the counts of
	/// full-width-space padding lines appended to the credits name column and to the terms text.
	/// </summary>
	readonly int termsWrapWidth = 640;
	readonly int licenceWrapWidth = 660;
	readonly int creditsEmptyLine = 12;
	readonly int termsEmptyLine = 7;
	/// <summary>
	/// Holds 0, 1 or 2 as set by the License buttons, and -1 until one is pressed. makeLicenceText
	/// treats any value other than 0 or 1 as the third text.
	/// </summary>
	int licenceSelecter = -1;

	[System.Reflection.Obfuscation(Exclude = true)]
	internal static readonly bool INTERNAL_RESOURCE = true;
	[System.Reflection.Obfuscation(Exclude = true)]
	internal static readonly string PREFAB_NAME = "Menu/Content/SettingContent/SettingContent";

	public override void OnInitialize(object delivery)
	{
		Debug.Log("SettingContent.OnInitialize() S");

		base.OnInitialize(delivery);

		// 画面背景を作成
		MenuBgCreate();

		// /////////////////////////////////////////////////////////////////////////////////
		// 「画面タイトル」と「購入金額」を作成
		// /////////////////////////////////////////////////////////////////////////////////
		TitleAmountCreate();

		// Resolved before the first FromTitle call, since FromTitle dereferences contentDelivery.
		// A null argument falls back to CreateDefault.
		contentDelivery = (SettingContentDelivery)delivery;
		if (contentDelivery == null)
		{
			contentDelivery = SettingContentDelivery.CreateDefault();
		}
		Debug.Log("SETTING fromTitle=" + contentDelivery.fromTitle);

		// From the title only Graphic and Sound are offered and back returns to the previous
		// content. Otherwise the back type comes from the delivery.
		if (FromTitle())
		{
			RightMenuCreate(buttonDataForFromTitle);
			rightMenu.ChangeBackType(RightMenu.BackType.Prev);
		}
		else
		{
			RightMenuCreate(buttonData);
			rightMenu.ChangeBackType(contentDelivery.rightMenuBackType);
		}

		// Credits and terms are built once here, while licence text is rebuilt each time the
		// Licence panel is entered.
		makeCreditsFromMaster();
		makeTermsText();

		rroot = GameObject.Find("RightMenu(Clone)");

		Debug.Log("SettingContent.OnInitialize() E");
	}

	public override void OnFinalize()
	{
		Debug.Log("SettingContent.OnFinalize() S");

		base.OnFinalize();

		Debug.Log("SettingContent.OnFinalize() E");
	}

	// Open時のパフォーマンス向上のため、最小限の描画物にしている。
	public override IEnumerator Open(ContentCompletedCallback onCompleted)
	{
		Debug.Log("SettingContent.Open() S");

		yield return StartCoroutine(base.Open());

		// The caller is told the open finished before the first panel animates in, so completion
		// does not wait for RunChangeSubScene.
		ContentManager.CallCompleted(onCompleted);

		if (FromTitle())
		{
			yield return StartCoroutine(RunChangeSubScene(SubScene.Graphic));
		}
		else
		{
			yield return StartCoroutine(RunChangeSubScene(SubScene.Battle));
		}

		Debug.Log("SettingContent.Open() E");
	}

	public override IEnumerator ReqClose(ContentFinishedCallback onFinished)
	{
		Debug.Log("SettingContent.ReqClose() S");

		yield return StartCoroutine(base.ReqClose());

		ContentManager.CallFinished(onFinished, true);

		Debug.Log("SettingContent.ReqClose() E");
	}

	/// <summary>
	/// When subScene names a panel exactly one panel is active. When it is Max every panel is
	/// deactivated.
	/// </summary>
	void RenewActive()
	{
		subBattle.gameObject.SetActive(subScene == SubScene.Battle);
		subGraphic.gameObject.SetActive(subScene == SubScene.Graphic);
		subSound.gameObject.SetActive(subScene == SubScene.Sound);
		subNotification.gameObject.SetActive(subScene == SubScene.Notification);
		subCredits.gameObject.SetActive(subScene == SubScene.Credits);
		subSupport.gameObject.SetActive(subScene == SubScene.Support);
		subTerms.gameObject.SetActive(subScene == SubScene.Terms);
		subCamera.gameObject.SetActive(subScene == SubScene.Camera);
		subLicence.gameObject.SetActive(subScene == SubScene.Licence);
		subFriend.gameObject.SetActive(subScene == SubScene.Friend);
		subDownload.gameObject.SetActive(subScene == SubScene.Download);
		subLoading.gameObject.SetActive(subScene == SubScene.Loading);
	}

	/// <summary>
	/// With input disabled throughout, the steps are: highlight the target button, hide the title
	/// bar, play the current panel's out animation, run its RunEnd, and wait for the title. Then
	/// swap subScene and the active objects, show the menu and title, run RunInit and wait for the
	/// in animation, and wait for the title and menu before RetControl. For Max, the out animation
	/// and title hide are skipped, RunEnd still runs, and the content is left instead of a panel
	/// being shown.
	/// </summary>
	IEnumerator RunChangeSubScene(SubScene nextSubScene)
	{
		Debug.Log("SettingContent.RunChangeSubScene() S " + subScene + "->" + nextSubScene);

		if (!supportJobf)
		{
			SetControl(false);

			ChangeRightMenuEffect(nextSubScene);

			if (nextSubScene != SubScene.Max)
			{
				TitleAmountReqDisp(false);
			}

			MenuContentSubBase bse = GetNowSubScene();
			if (bse != null)
			{
				if (nextSubScene != SubScene.Max)
				{
					bse.ReqDispOut();

					while (!bse.IsDispOutEnd())
					{
						yield return 0;
					}
				}

				yield return StartCoroutine(bse.RunEnd());
			}

			if (nextSubScene != SubScene.Max)
			{
				while (!TitleAmountIsDispOutEnd())
				{
					yield return 0;
				}
			}

			yield return 0;

			subScene = nextSubScene;
			RenewActive();

			if (subScene != SubScene.Max)
			{
				RightMenuReqDisp(true);
			}
			if (subScene != SubScene.Max)
			{
				// Example: Terms is 7, so entry 7, SettingUserAgreement, is shown.
				MenuTitleAmount.Type mtaType = menuTitleAmountTypeData[(int)subScene];

				TitleAmountChange(mtaType);
				TitleAmountReqDisp(true);
			}

			MenuContentSubBase bsi = GetNowSubScene();
			if (bsi != null)
			{
				bsi.ReqDispIn();

				yield return StartCoroutine(bsi.RunInit());

				while (!bsi.IsDispInEnd())
				{
					yield return 0;
				}

				if (subScene == SubScene.Terms)
				{
					// 規約テキストの位置に対して戻る用スクロールバーとして機能したいので
					subTerms.setScrollbar();
				}
				else if (subScene == SubScene.Credits)
				{
					// クレジットテキストの位置に対して戻る用スクロールバーとして機能したいので
					subCredits.setScrollbar();
				}
				else if (subScene == SubScene.Licence)
				{
					// The label is refilled on every entry because all three licences share
					// labelLicence1. The text follows licenceSelecter, which the License buttons
					// set before switching, and one frame passes before setScrollbar.
					makeLicenceText();

					yield return 0;

					// テキストの位置に対して戻る用スクロールバーとして機能したいので
					subLicence.setScrollbar();
				}
			}
			else
			{
				// Reached only for Max, since every other value has a panel field. From the title
				// the content is popped, and otherwise the screen is replaced by backContentId.
				if (FromTitle())
				{
					ContentManager.ReqPopContent();
				}
				else
				{
					ContentManager.ReqChangeContentFromClass(backContentId);
				}
			}

			while (!TitleAmountIsDispInEnd())
			{
				yield return 0;
			}

			if (subScene != SubScene.Max)
			{
				while (!RightMenuIsDispInEndAll())
				{
					yield return 0;
				}
			}

			yield return 0;

			RetControl();

			Debug.Log("SettingContent.RunChangeSubScene() E");
		}
	}

	/// <summary>
	/// Returns null for Max.
	/// </summary>
	MenuContentSubBase GetNowSubScene()
	{
		MenuContentSubBase bse = null;
		if (subScene == SubScene.Battle)
		{
			bse = subBattle;
		}
		else if (subScene == SubScene.Graphic)
		{
			bse = subGraphic;
		}
		else if (subScene == SubScene.Sound)
		{
			bse = subSound;
		}
		else if (subScene == SubScene.Notification)
		{
			bse = subNotification;
		}
		else if (subScene == SubScene.Credits)
		{
			bse = subCredits;
		}
		else if (subScene == SubScene.Support)
		{
			bse = subSupport;
		}
		else if (subScene == SubScene.Terms)
		{
			bse = subTerms;
		}
		else if (subScene == SubScene.Camera)
		{
			bse = subCamera;
		}
		else if (subScene == SubScene.Licence)
		{
			bse = subLicence;
		}
		else if (subScene == SubScene.Friend)
		{
			bse = subFriend;
		}
		else if (subScene == SubScene.Download)
		{
			bse = subDownload;
		}
		else if (subScene == SubScene.Loading)
		{
			bse = subLoading;
		}
		return bse;
	}

	/// <summary>
	/// Finds the panel's row in whichever button array is active and highlights that row's button.
	/// A panel with no row clears the highlight; for example, Battle from the title gives -1, as
	/// does Max.
	/// </summary>
	void ChangeRightMenuEffect(SubScene sub)
	{
		int wNum = -1;

		if (FromTitle())
		{
			if (sub == SubScene.Graphic)
			{
				wNum = 0;
			}
			else if (sub == SubScene.Sound)
			{
				wNum = 1;
			}
			else if (sub == SubScene.Download)
			{
				wNum = 2;
			}
			
			if (wNum >= 0)
			{
				RightMenuSetSelectEffect(buttonDataForFromTitle[wNum].baseName);
			}
			else
			{
				RightMenuClearSelectEffect();
			}
		}
		else
		{
			if (sub == SubScene.Battle)
			{
				wNum = 0;
			}
			else if (sub == SubScene.Download)
			{
				wNum = 1;
			}
			else if (sub == SubScene.Loading)
			{
				wNum = 2;
			}
			else if (sub == SubScene.Notification)
			{
				wNum = 3;
			}
			else if (sub == SubScene.Graphic)
			{
				wNum = 4;
			}
			else if (sub == SubScene.Sound)
			{
				wNum = 5;
			}
			else if (sub == SubScene.Camera)
			{
				wNum = 6;
			}
			else if (sub == SubScene.Friend)
			{
				wNum = 7;
			}
			else if (sub == SubScene.Credits)
			{
				wNum = 8;
			}
			else if (sub == SubScene.Support)
			{
				wNum = 9;
			}
			else if (sub == SubScene.Terms)
			{
				wNum = 10;
			}
			else if (sub == SubScene.Licence)
			{
				wNum = 11;
			}
			if (wNum >= 0)
			{
				RightMenuSetSelectEffect(buttonData[wNum].baseName);
			}
			else
			{
				RightMenuClearSelectEffect();
			}
		}
	}

	/// <summary>
	/// Throws if called before OnInitialize assigns contentDelivery.
	/// </summary>
	bool FromTitle()
	{
		return contentDelivery.fromTitle;
	}

	/// <summary>
	/// Back leaves the settings screen by switching to Max.
	/// </summary>
	internal IEnumerator OnRightMenuButtonBack()
	{
		Debug.Log("SettingContent.OnRightMenuButtonBack() S");

		yield return StartCoroutine(RunChangeSubScene(SubScene.Max));

		Debug.Log("SettingContent.OnRightMenuButtonBack() E");
	}

	/// <summary>
	/// Each panel button ignores presses for the panel already shown, so a repeat press does not
	/// replay the animations.
	/// </summary>
	internal IEnumerator OnRightMenuButtonGraphic()
	{
		if (subScene != SubScene.Graphic)
		{
			yield return StartCoroutine(RunChangeSubScene(SubScene.Graphic));
		}
	}

	internal IEnumerator OnRightMenuButtonSound()
	{
		if (subScene != SubScene.Sound)
		{
			yield return StartCoroutine(RunChangeSubScene(SubScene.Sound));
		}
	}

	internal IEnumerator OnRightMenuButtonNotification()
	{
		if (subScene != SubScene.Notification)
		{
			yield return StartCoroutine(RunChangeSubScene(SubScene.Notification));
		}
	}

	internal IEnumerator OnRightMenuButtonCredits()
	{
		if (subScene != SubScene.Credits)
		{
			yield return StartCoroutine(RunChangeSubScene(SubScene.Credits));
		}
	}

	internal IEnumerator OnRightMenuButtonBattle()
	{
		if (subScene != SubScene.Battle)
		{
			yield return StartCoroutine(RunChangeSubScene(SubScene.Battle));
		}
	}

	internal IEnumerator OnRightMenuButtonSupport()
	{
		if (subScene != SubScene.Support)
		{
			yield return StartCoroutine(RunChangeSubScene(SubScene.Support));
		}
	}

	internal IEnumerator OnRightMenuButtonTermsOfService()
	{
		if (subScene != SubScene.Terms)
		{
			yield return StartCoroutine(RunChangeSubScene(SubScene.Terms));
		}
	}

	internal IEnumerator OnRightMenuButtonCamera()
	{
		if (subScene != SubScene.Camera)
		{
			yield return StartCoroutine(RunChangeSubScene(SubScene.Camera));
		}
	}

	/// <summary>
	/// Opens the licence submenu without changing panels. The current panel is remembered so
	/// dismissing the submenu can restore the highlight.
	/// </summary>
	internal IEnumerator OnRightMenuButtonLicence()
	{
		Debug.Log("SettingContent.OnRightMenuButtonLicence() S");

		SetControl(false);

		subSceneSubMenuBak = subScene;
		RightMenuSetSelectEffect("Licence");
		RightMenuReqDispSubMenuIn(30);

		while (!RightMenuIsDispInEndAll())
		{
			yield return 0;
		}

		RetControl();

		Debug.Log("SettingContent.OnRightMenuButtonLicence() E");
	}

	/// <summary>
	/// Closes the submenu and shows the first licence. It switches even when the Licence panel is
	/// open if another licence is shown, and pressing the same licence again only closes the
	/// submenu. License2 and License3 differ only in the selector value.
	/// </summary>
	internal IEnumerator OnRightMenuButtonLicense1()
	{
		SetControl(false);

		RightMenuReqDispSubMenuOut();
		// Example: with the panel showing licence 2 (selecter 1), pressing License1 sets selecter
		// to 0 and replays the panel with the new text.
		if ((subScene != SubScene.Licence) || (licenceSelecter != 0))
		{
			licenceSelecter = 0;
			yield return StartCoroutine(RunChangeSubScene(SubScene.Licence));
		}

		while (!RightMenuIsDispOutEndAll())
		{
			yield return 0;
		}

		RetControl();
	}

	internal IEnumerator OnRightMenuButtonLicense2()
	{
		SetControl(false);

		RightMenuReqDispSubMenuOut();
		if ((subScene != SubScene.Licence) || (licenceSelecter != 1))
		{
			licenceSelecter = 1;
			yield return StartCoroutine(RunChangeSubScene(SubScene.Licence));
		}

		while (!RightMenuIsDispOutEndAll())
		{
			yield return 0;
		}

		RetControl();
	}

	internal IEnumerator OnRightMenuButtonLicense3()
	{
		SetControl(false);

		RightMenuReqDispSubMenuOut();
		if ((subScene != SubScene.Licence) || (licenceSelecter != 2))
		{
			licenceSelecter = 2;
			yield return StartCoroutine(RunChangeSubScene(SubScene.Licence));
		}

		while (!RightMenuIsDispOutEndAll())
		{
			yield return 0;
		}

		RetControl();
	}

	internal IEnumerator OnRightMenuButtonFriend()
	{
		if (subScene != SubScene.Friend)
		{
			yield return StartCoroutine(RunChangeSubScene(SubScene.Friend));
		}
	}

	internal IEnumerator OnRightMenuButtonDownload()
	{
		if (subScene != SubScene.Download)
		{
			yield return StartCoroutine(RunChangeSubScene(SubScene.Download));
		}
	}

	internal IEnumerator OnRightMenuButtonLoading()
	{
		if (subScene != SubScene.Loading)
		{
			yield return StartCoroutine(RunChangeSubScene(SubScene.Loading));
		}
	}

	// 右メニューのサブメニュー用Maskボタン押下
	internal IEnumerator OnRightMenuSubMenuMask()
	{
		_Log.W("FriendListContent.OnRightMenuSubMenuMask() S");

		SetControl(false);

		// Restores the highlight from subSceneSubMenuBak because OnRightMenuButtonLicence moved it
		// to the Licence button while the panel stayed the same.
		ChangeRightMenuEffect(subSceneSubMenuBak);
		RightMenuReqDispSubMenuOut();

		while (!RightMenuIsDispOutEndAll())
		{
			yield return 0;
		}

		RetControl();

		_Log.W("FriendListContent.OnRightMenuSubMenuMask() E");
	}

	// 文字列置換を使ってワードラップする
	private string getWrapText(string text, UILabel label, int width)
	{
		// 半角スペースを一時的に別の文字に置き換えて折り返し、元に戻す
		string result = text.Replace(' ', '$');
		// WrapText receives the text with every space turned into '$'. The reverse replace means a
		// '$' already in the source also comes back as a space.
		result = MenuUtility.WrapText(result, label, width, false);
		result = result.Replace('$', ' ');
		return result;
	}

	// 禁則処理（行頭に表示させてはならない文字かを判定する）
	// 禁則文字列はMicrosoftの公開情報を元に配列しています
	// http://www.microsoft.com/typography/Developers/textlayout/Prohibition_Character_Sets.htm
	//
	private bool checkProhibitionText(string text)
	{
		// 禁則文字が続けて書かれる場合もあるので、特殊な実装にしております。
		string[] checkText = {
			"。",
			"、",
			"」",
			"）",
			")",
		};
		// Compares whole strings, so callers pass a single character: "。" matches but "。」" does
		// not.
		for (int id = 0; id < checkText.GetLength(0); id++)
		{
			if (text.Equals(checkText[id]))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Builds the terms list. Each source line is wrapped to termsWrapWidth. When a wrapped line
	/// would begin with one of the checkProhibitionText marks, that mark moves to the end of the
	/// previous line and the remainder is wrapped again. The result is split on "\n" and handed to
	/// subTerms.
	/// </summary>
	private void makeTermsText()
	{
		// 改行により新しい文章を作成すると難しかったのでいったんゼロから作ってみました
		string text = MenuUtility.GetText("C_MENU_SETTING_TERM_BODY");
		StringBuilder build = new StringBuilder();
		StringReader originalText = new StringReader(text);

		string readLine;

		// 一文ずつ改行しているので取得して一文ごとに改行出来る箇所を探す
		// WrapTextでは改行してくれない場合がある（空行等）
		while ((readLine = originalText.ReadLine()) != null)
		{
			string wrapText = readLine;

			// 空行（改行のみの場合）の処理
			if (wrapText.Equals(string.Empty))
			{
				// An empty source line stays as one empty row.
				wrapText += "\n";
				build.Append(wrapText);
				continue;
			}

			StringBuilder sb = new StringBuilder();
			int substrLength = 0;

			// substrLength counts the source characters already placed. It stays correct only
			// while the wrapped lines together hold exactly the characters of the source line.
			while (substrLength < wrapText.Length)
			{
				// 振り分けられた文章を一文収入
				string oneText = wrapText.Substring(substrLength);
				StringReader tempText = new StringReader(getWrapText(oneText, labelTerms, termsWrapWidth));
				string readLineT;

				while ((readLineT = tempText.ReadLine()) != null)
				{
					string tempReadLine = readLineT;
					string checkTemp = tempReadLine.Substring(0, 1);

					// 禁則文字が最初の文字ならば現在入力中の文字列の最後に差し込む
					// '\n'の位置ミスを避けるために改行の操作終了
					if (checkProhibitionText(checkTemp))
					{
						// Example: WrapText returns "ABC" then "。DEF". sb holds "ABC\n" with
						// substrLength 3. "。" goes before that newline, giving "ABC。\n",
						// substrLength becomes 4, and "DEF" is rewrapped from index 4.
						sb.Insert(sb.Length - 1, checkTemp);
						substrLength += 1;
						break;
					}

					// 禁則文字にあたらず通常通りに入力
					substrLength += tempReadLine.Length;
					tempReadLine += "\n";
					sb.Append(tempReadLine);
				}

				// Only running out of wrapped lines ends this source line. A break from the
				// prohibition branch leaves readLineT non-null and rewraps the remainder.
				if (readLineT == null)
				{
					break;
				}
			}

			wrapText= sb.ToString();
			build.Append(wrapText);
		}

		string addTermsText = build.ToString();

		// 規約の最後に空白行を追加
		for (int i = 0; i < termsEmptyLine; i++)
		{
			// Full-width space lines pad the end of the list.
			addTermsText += "　" + "\n";
		}

		string[] separator = { "\n" };
		string[] termsText = addTermsText.Split(separator, System.StringSplitOptions.None);

		subTerms.initListTerms(termsText);
	}

	private void makeLicenceText()
	{
		string licenceStr;

		// The initial selecter of -1 also falls through to the third text.
		if (licenceSelecter == 0)
		{
			licenceStr = MenuUtility.GetText("C_MENU_SETTING_LICENCE_01_ANDROID");
			Debug.Log("LicenceText size 1 = " + licenceStr.Length);
		}
		else if (licenceSelecter == 1)
		{
			licenceStr = MenuUtility.GetText("C_MENU_SETTING_LICENCE_02");
			Debug.Log("LicenceText size 2 = " + licenceStr.Length);
		}
		else
		{
			licenceStr = MenuUtility.GetText("C_MENU_SETTING_LICENCE_03");
			Debug.Log("LicenceText size 3 = " + licenceStr.Length);
		}

		// Unlike the terms text, this does not pass through getWrapText, so spaces are not
		// replaced before wrapping.
		labelLicence1.text = MenuUtility.WrapText(licenceStr, labelLicence1, licenceWrapWidth);
	}

	/// <summary>
	/// Makes one pass over every CreditDatabase record. Each record adds lines to the title, post
	/// and name columns according to its category, and the three split arrays go to subCredits as
	/// its Title, Post and Name lists.
	/// </summary>
	private void makeCreditsFromMaster()
	{
		string textTitle = string.Empty;
		string textPost = string.Empty;
		string textName = string.Empty;
		// True after a PostAndName record whose name has not yet arrived. A following Name
		// completes that row without a blank post line, while any other record first adds an empty
		// name line.
		bool encloseFlag = false;

		foreach (var credit in Database<CreditDatabase, CreditData>.AllDataToArray)
		{
			Debug.Log(" id=" + credit.id +
			          " 種類=" + credit.category +
			          " 本文=" + credit.description);

			switch (credit.category)
			{
			case CreditData.Type.TitleAndPostAndName:
			case CreditData.Type.Title:
				if (encloseFlag)
				{
					textName += "\n";
				}
				encloseFlag = false;
				textTitle += string.Empty +
					credit.description + "\n";
				textPost += "\n";
				textName += "\n";
				break;

			// Example: PostAndName "Director" followed by Name "X" adds "\n", "Director\n" and
			// "X\n" to title, post and name, which is one row in each column.
			case CreditData.Type.PostAndName:
				if (encloseFlag)
				{
					textName += "\n";
					textTitle += "\n";
				}
				textPost += string.Empty +
					credit.description + "\n";
				encloseFlag = true;
				break;

			case CreditData.Type.Name:
				textName += string.Empty +
					credit.description + "\n";
				textTitle += "\n";
				if (!encloseFlag)
				{
					textPost += "\n";
				}
				encloseFlag = false;
				break;

			case CreditData.Type.LineFeed:
				if (encloseFlag)
				{
					textName += "\n";
				}
				encloseFlag = false;
				textTitle += "\n";
				textPost += "\n";
				textName += "\n";
				break;

			// Unknown categories still take a row, marked "error line" in the title column.
			default:
				if (encloseFlag)
				{
					textName += "\n";
				}
				encloseFlag = false;
				textTitle += "error line \n";
				textPost += "\n";
				textName += "\n";
				break;
			}
		}

		// クレジットの最後に空白行を追加
		for (int i = 0; i < creditsEmptyLine; i++)
		{
			textName += "　" + "\n";
		}

		string[] separator = { "\n" };
		string[] creditsTitle = textTitle.Split(separator, System.StringSplitOptions.None);
		string[] creditsPost = textPost.Split(separator, System.StringSplitOptions.None);
		string[] creditsName = textName.Split(separator, System.StringSplitOptions.None);

		subCredits.initListRanking(SettingContentSubCredits.CreditsType.Title, creditsTitle);
		subCredits.initListRanking(SettingContentSubCredits.CreditsType.Post, creditsPost);
		subCredits.initListRanking(SettingContentSubCredits.CreditsType.Name, creditsName);
	}

	/// <summary>
	/// True for a string starting with a digit 1 to 9, a dot and one or more digits 1 to 9, such as
	/// "2.13". Such strings also satisfy checkNumberTitle.
	/// </summary>
	private bool checkNumberSub(string str)
	{
		if (Regex.IsMatch(str, "^[1-9]\\.[1-9]+"))
		{
			Debug.Log(" hit2 = " + str);
			return true;
		}
		return false;
	}

	/// <summary>
	/// True for a string starting with a digit 1 to 9 and a dot, such as "3." or "3.1". "0." and
	/// "10." do not match.
	/// </summary>
	private bool checkNumberTitle(string str)
	{
		if (Regex.IsMatch(str, "^[1-9]\\."))
		{
			Debug.Log(" hit1 = " + str);
			return true;
		}
		return false;
	}

	// 半角文字は２文字で１文字分として数え、折り返し位置を返却
	private int getHalfWidthCharLength(string str, int length)
	{
		// Starts the cut at length and moves it one further for every two characters matching
		// [a-vx-z0-9/:.-]. The loop stops once the index reaches the current cut, and the result
		// is capped at str.Length. Example: for "ab日本語" with length 2, a and b move the cut to 3,
		// index 3 then stops the loop, and 3 is returned.
		int loopNumber = length;
		int countWidth = 0;
		for (int i = 0; i < str.Length; i++)
		{
			string moji = str.Substring(i, 1);
			if (Regex.IsMatch(moji, "[a-vx-z0-9/:.-]"))
			{
				countWidth++;
				if (countWidth >= 2)
				{
					countWidth = 0;
					loopNumber++;
				}
			}
			if (i >= loopNumber)
			{
				break;
			}
		}

		if (loopNumber > str.Length)
		{
			loopNumber = str.Length;
		}

		return loopNumber;
	}
}
