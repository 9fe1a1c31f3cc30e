/*
 * Runs the login bonus menu screen with two sub-screens, the roll book and the campaign, switched
 * through the right-hand menu. Open fills the attended-day counters, opens the shared screen
 * parts, disables the campaign button outside its period and then enters the roll book. Every
 * switch goes through RunChangeSubScene, which locks control, fades the old sub-screen and the
 * title out, swaps subScene, then initialises and fades in the new one. Asking for Max ends the
 * current sub-screen and sends the player home. buttonData and menuTitleAmountTypeData are indexed
 * by SubScene, so their order must match the enum.
 */
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal sealed class LoginBonusContent : MenuContentBase
{
	[ObfuscationAttribute(Exclude = true)]
	internal static readonly string PREFAB_NAME = "Menu/Content/LoginBonusContent/LoginBonusContent";

	/// <summary>
	/// サブシーン
	/// </summary>
	internal enum SubScene
	{
		/// <summary>
		/// Enum values double as indexes into buttonData and menuTitleAmountTypeData.
		/// </summary>
		RollBook,
		Campaign,
		Max,
	}

	/// <summary>
	/// メニュー
	/// </summary>
	internal SubScene subScene = SubScene.Max;

	/// <summary>
	/// サブシーン
	/// </summary>
	[SerializeField]
	private LoginBonusContentSubRollBook subRollBook;

	// キャンペーン画面
	[SerializeField]
	private LoginBonusContentSubCampaign subCampaign;

	// 右メニュー構成データ
	private RightMenu.ButtonData[] buttonData = new RightMenu.ButtonData[]
	{
		new RightMenu.ButtonData("LoginBonus",	0, 0.1f, 0.3f,	-RightMenu.CellH*0),
		new RightMenu.ButtonData("LoginBonusCampaign",	0, 0.1f, 0.3f,	-RightMenu.CellH*1),
	};

	private MenuTitleAmount.Type[] menuTitleAmountTypeData = new MenuTitleAmount.Type[]
	{
		MenuTitleAmount.Type.LoginBonus,
		MenuTitleAmount.Type.LoginBonusCampaign,
	};
	
	///********************************************/
	// 初期化
	///********************************************/
	public override /*sealed*/ void OnInitialize(object delivery)
	{
		// call base
		base.OnInitialize(delivery);



		// 単純コンポーネント初期化系
		this.MenuBgCreate();

		// 右メニューを有効にしてリセット
		this.RightMenuCreate(this.buttonData);

		// TitleAmountCreate
		this.TitleAmountCreate();

		// サブ画面系を非表示にする
		this.RenewActive();
	}

	public override void OnFinalize()
	{
		base.OnFinalize();
	}

	///********************************************/
	// 開始処理
	///********************************************/
	public override /*sealed*/ IEnumerator Open(ContentCompletedCallback onCompleted)
	{
		Debug.Log("LoginBonusContent.Open() S");

		int attendances_count = GameManager.UserData.ReferenceValue.attendances_count;
		int login_bonus_cycle = GameManager.UserData.ReferenceValue.login_bonus_cycle;
		// Counts days across cycles: each finished cycle adds BONUS_TABLE_NUM, so cycle 3 with 5
		// attendances gives 2 × BONUS_TABLE_NUM + 5, and cycle 1 gives just the attendance count.
		int n = (login_bonus_cycle - 1) * RollBook.BONUS_TABLE_NUM + attendances_count;
		titleAmount.SetAtendedDays(n);
		n = GameManager.UserData.ReferenceValue.attendances_count_campaign;
		titleAmount.SetCampaignDays(n);
		TitleAmountChange(MenuTitleAmount.Type.LoginBonus);

		// 共通部分開始
		yield return StartCoroutine(base.Open(null));

		// コールバック呼び出し
		ContentManager.CallCompleted(onCompleted);

		// 現在が受取期間でなければキャンペーンボタンをDisableにする
		if (this.IsLoginBonusCampaignActive() == false)
		{
			// Index 1 is the campaign entry of buttonData, matching SubScene.Campaign.
			int index = 1;
			this.RightMenuButtonDisable(
				this.buttonData[index].baseName,
				this.buttonData[index].groupId);
		}

		// 変更シーン内部処理
		yield return StartCoroutine(RunChangeSubScene(SubScene.RollBook));

		Debug.Log("LoginBonusContent.Open() E");
	}

	// 終了処理
	public override /*sealed*/ IEnumerator ReqClose(ContentFinishedCallback onFinished)
	{
		// 基本終了リクエスト
		yield return StartCoroutine(base.ReqClose(null));

		// 領域削除
		ContentManager.CallFinished(onFinished, true);
	}

	///********************************************/
	// サブ画面系を非表示にする
	///********************************************/
	private void RenewActive()
	{
		// 一次的に全メニュー非表示
		this.subRollBook.gameObject.SetActive(this.subScene == SubScene.RollBook);
		// Each sub-screen is active only while it is the current one; with Max both are inactive.
		this.subCampaign.gameObject.SetActive(this.subScene == SubScene.Campaign);
	}

	///********************************************/
	// サブシーン入れ替え
	///********************************************/
	private IEnumerator RunChangeSubScene(SubScene nextSubScene)
	{
		this.SetControl(false);

		// 右メニューの選択表示
		this.ChangeRightMenuEffect(nextSubScene);

		// TitleAmountReqDisp以下入れ替えは最後の方に持ってきたいが、１秒たたないと
		// 小アイコンが消えない。Illustを小アイコンに変えているのと風車回転タイミング。
		// 入れ替えるタイミングで回しているのでTitleAmountReqDisp(false)を呼んでやると
		// 表示が残ってたのが見えなくなった。
		if (nextSubScene != SubScene.Max)
		{
			// For Max nothing fades: the title stays, and the current sub-screen is ended without
			// waiting for a fade-out.
			TitleAmountReqDisp(false);
		}

		{
			MenuContentSubBase sub = this.GetNowSubScene();
			if (sub != null)
			{
				if (nextSubScene != SubScene.Max)
				{
					sub.ReqDispOut();

					// フェードアウト待ち
					while (sub.IsDispOutEnd() == false)
					{
						yield return 0;
					}
				}

				// 現在のサブシーンを終了させる
				yield return StartCoroutine(sub.RunEnd());
			}
		}

		// title amountが消えるまで待つ
		if (nextSubScene != SubScene.Max)
		{
			while (this.TitleAmountIsDispOutEnd() == false)
			{
				yield return 0;
			}
		}
		// 初期化待ち
		yield return 0;

		// サブシーンのインデックスを入れ替える
		this.subScene = nextSubScene;

		// サブ画面系を非表示にする
		this.RenewActive();

		// 右メニューを表示リクエスト
		if (nextSubScene != SubScene.Max)
		{
			this.RightMenuReqDisp(true);
		}

		// タイトル表記を切り替える
		if (this.subScene != SubScene.Max)
		{
			// The title type is taken from the array by enum value, so RollBook maps to LoginBonus
			// and Campaign maps to LoginBonusCampaign.
			MenuTitleAmount.Type type = this.menuTitleAmountTypeData[(int)this.subScene];
			this.TitleAmountChange(type);

			this.TitleAmountReqDisp(true);
		}

		{
			// With Max the lookup returns null, so no sub-screen starts and the screen asks to
			// change to HomeContent instead.
			MenuContentSubBase sub = this.GetNowSubScene();
			if (sub != null)
			{
				// 次のサブシーンを初期化して開始する
				yield return StartCoroutine(sub.RunInit());

				// フェードイン
				sub.ReqDispIn();

				// フェードイン待ち
				while (sub.IsDispInEnd() == false)
				{
					yield return 0;
				}
			} else {

				// サブシーンがなければホーム
				ContentManager.ReqChangeContentFromClass(typeof(HomeContent));
			}
		}

		// title amountが表示完了するまで待つ
		while (this.TitleAmountIsDispInEnd() == false)
		{
			yield return 0;
		}
		// 右メニューが一旦表示完了するまで待つ
		if (this.subScene != SubScene.Max)
		{
			while (this.RightMenuIsDispInEndAll() == false)
			{
				yield return 0;
			}
		}

		// 初期化待ち
		yield return 0;

		// Control returns only after the new sub-screen, the title and the right menu have
		// finished appearing.
		this.RetControl();
	}

	// これから入るサブのObjを返す
	private MenuContentSubBase GetNowSubScene()
	{
		MenuContentSubBase ret = null;
		switch (this.subScene)
		{
			case SubScene.RollBook:
				ret = this.subRollBook;
				break;
			case SubScene.Campaign:
				ret = this.subCampaign;
				break;
		}
		return ret;
	}

	///********************************************/
	// 右メニューの選択表示を指定のものにする
	///********************************************/
	private void ChangeRightMenuEffect(SubScene sub)
	{
		// For a real sub-screen the button at the enum's index is highlighted, so Campaign
		// highlights LoginBonusCampaign; Max clears every highlight.
		if (sub != SubScene.Max)
		{
			// 対応した番号で選択する
			int index = (int)sub;
			this.RightMenuSetSelectEffect(this.buttonData[index].baseName, 0, true);
		}
		else {
			// 何も見せない
			this.RightMenuClearSelectEffect();
		}
	}
	
	// タイトルを更新します

	public void upDataTitle()
	{
		//データを取って更新.
		this.TitleAmountRenew();
	}

	private bool IsLoginBonusCampaignActive()
	{
		// 今の受け取りログインボーナス
		int campaign_id = GameManager.UserData.ReferenceValue.last_login_campaign_id;
		LoginBonusCampaignData campaignData = LoginBonusCampaignDatabase.GetData(campaign_id);

		if (campaignData != null)
		{
			// Active only when both dates are set and start ≤ server time < end. A campaign whose
			// end equals the current server time already counts as over, and a missing record or
			// date counts as inactive.
			System.DateTime now = GameManager.ServerTime;

			// キャンペーン開始後
			if (campaignData.startAt.HasValue && campaignData.startAt.Value <= now)
			{
				// キャンペーン終了前
				if (campaignData.endAt.HasValue && now < campaignData.endAt.Value)
				{
					return true;
				}
			}
		}

		return false;
	}

	#region 戻るボタン共通処理

	///********************************************/
	// 戻るボタン共通処理
	///********************************************/
	internal IEnumerator OnRightMenuButtonBack()
	{
		// Switching to Max ends the current sub-screen and returns to home.
		yield return StartCoroutine(this.RunChangeSubScene(SubScene.Max));

		yield break;
	}

	///********************************************/
	// ログインボーナス選択時処理
	///********************************************/
	internal IEnumerator OnRightMenuButtonLoginBonus()
	{
		// Pressing the button for the sub-screen already shown does nothing, so that sub-screen is
		// not reinitialised.
		if (this.subScene != SubScene.RollBook)
		{
			// ログインボーナスを入れ替え
			yield return StartCoroutine(this.RunChangeSubScene(SubScene.RollBook));
		}

		yield break;
	}

	///********************************************/
	// ログインボーナスキャンペーン選択時処理
	///********************************************/
	internal IEnumerator OnRightMenuButtonLoginBonusCampaign()
	{
		// Same guard as the roll book button.
		if (this.subScene != SubScene.Campaign)
		{
			yield return StartCoroutine(this.RunChangeSubScene(SubScene.Campaign));
		}

		yield break;
	}

	#endregion
}
