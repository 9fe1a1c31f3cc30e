using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class GameManager
{
	/// <summary>
	/// ログイン処理.
	/// </summary>
	private static IEnumerator LoginProcess(bool isTest, bool isAfterFirst, bool isAnotherLogin, System.Action onSuccessed)
	{
		Debug.Log("GameManager#LoginProcess isTest=" + isTest + " isAfterFirst=" + isAfterFirst + " isAnotherLogin=" + isAnotherLogin);

		// アプリケーション状態 (接続先ホストとバージョン)
		MessageApplicationGetApplicationStatus statusMessage = new MessageApplicationGetApplicationStatus(null);
		yield return Instance.StartCoroutine(statusMessage.Send());
		if (!statusMessage.IsSuccess)
		{
			yield break;
		}
		MessageApplicationGetApplicationStatus.MessageRecieveData status = statusMessage.recieveData as MessageApplicationGetApplicationStatus.MessageRecieveData;
		if (statusMessage.ResultCategory != MessageApplicationGetApplicationStatus.MessageResultCategory.Success)
		{
			Debug.LogError("- application status " + statusMessage.ResultCategory + " hostname=[" + status.hostname + "] version=[" + status.newest_client_version + "]");
			yield return Instance.StartCoroutine(ShowLoginError(MessageResultCode.WRONG_HOST, statusMessage));
			yield break;
		}
		ResistExternalResourceServerName = status.external_resources_hostname;

		// サーバー時刻
		bool isTimeChecked = false;
		Message timeMessage = Message.CreateTimeCheck(() => { isTimeChecked = true; }, null, false);
		yield return Instance.StartCoroutine(timeMessage.Send());
		if (!isTimeChecked)
		{
			yield break;
		}

		// 引継ぎ (別アカウントでログイン): 引継ぎ ID とパスワードを入れ、そのユーザーのログイン情報にする
		SaveData saveData = SaveDataManager.Data;
		if (isAnotherLogin)
		{
			TakeOverInputDialog inputDialog = ApplicationDialog<TakeOverInputDialog>.Create();
			inputDialog.Setup(TakeOverInputDialog.AppearanceType.Login);
			inputDialog.AutoDestroy = false;
			yield return Instance.StartCoroutine(inputDialog.Show());

			bool isCancel = inputDialog.Result == DialogButtonId.No;
			string successionKey = inputDialog.text1;
			string password = inputDialog.text2;
			inputDialog.Destroy();
			if (isCancel)
			{
				yield break;
			}

			MessageUserCheckPassword checkMessage = new MessageUserCheckPassword(successionKey, password, null);
			yield return Instance.StartCoroutine(checkMessage.Send());
			if (!checkMessage.IsSuccess)
			{
				yield break;
			}
			if (checkMessage.IsFailLogin || checkMessage.IsInLimit || checkMessage.IsInExpired)
			{
				yield return Instance.StartCoroutine(ShowLoginError(checkMessage.LastResultCode, checkMessage));
				yield break;
			}
			saveData = SaveDataManager.Data;
			saveData.loginUsername = checkMessage.getLoginUsername();
			saveData.loginPassword = password;
			saveData.userId = null;
			SaveDataManager.Data = saveData;
			SaveDataManager.Save();
		}

		// 新規登録 (ログイン情報がなければ)
		if (string.IsNullOrEmpty(saveData.loginUsername) || string.IsNullOrEmpty(saveData.loginPassword))
		{
			MessageUserSignUp signUpMessage = new MessageUserSignUp(null);
			yield return Instance.StartCoroutine(signUpMessage.Send());
			if (!signUpMessage.IsSuccess)
			{
				yield break;
			}
			MessageUserSignUp.MessageRecieveData signUp = signUpMessage.recieveData as MessageUserSignUp.MessageRecieveData;
			saveData = SaveDataManager.Data;
			saveData.loginUsername = signUp.username;
			saveData.loginPassword = signUp.password;
			saveData.userId = null;
			SaveDataManager.Data = saveData;
			SaveDataManager.Save();
		}

		// ログイン
		MessageUserLogin.MessageSendData loginData = new MessageUserLogin.MessageSendData();
		loginData.username = saveData.loginUsername;
		loginData.password = saveData.loginPassword;
		MessageUserLogin loginMessage = new MessageUserLogin(loginData, null);
		yield return Instance.StartCoroutine(loginMessage.Send());
		if (!loginMessage.IsSuccess)
		{
			yield break;
		}
		if (loginMessage.IsBanned || loginMessage.IsInLimit || loginMessage.IsFailLogin)
		{
			yield return Instance.StartCoroutine(ShowLoginError(loginMessage.LastResultCode, loginMessage));
			yield break;
		}
		MessageUserLogin.MessageRecieveData login = loginMessage.recieveData as MessageUserLogin.MessageRecieveData;
		PreStartGame(login.session_id, login.logged_in_at.ToDateTime(), login.last_logged_in_at.ToDateTime());

		// マスターデータ (保存したキャッシュを読み、版の違うものだけ受け取る)
		DatabaseManager.LoadAll();
		while (DatabaseManager.IsLoading)
		{
			yield return 0;
		}
		MessageMasterGetMasterVersions versionsMessage = new MessageMasterGetMasterVersions(null);
		yield return Instance.StartCoroutine(versionsMessage.Send());
		if (!versionsMessage.IsSuccess)
		{
			yield break;
		}
		Dictionary<string, int> versions = (versionsMessage.recieveData as MessageMasterGetMasterVersions.MessageRecieveData).versions;
		List<string> needs = DatabaseManager.CheckUpdateAll(versions);
		if (needs != null && needs.Count > 0)
		{
			MessageMasterGetMasters mastersMessage = new MessageMasterGetMasters(needs, null);
			yield return Instance.StartCoroutine(mastersMessage.Send());
			if (!mastersMessage.IsSuccess)
			{
				yield break;
			}
			MessageMasterGetMasters.MessageRecieveData masters = mastersMessage.recieveData as MessageMasterGetMasters.MessageRecieveData;
			DatabaseManager.SetupAll(needs, masters.versions, masters.masters);
			DatabaseManager.SaveAll();
		}

		// 外部リソース
		yield return Instance.StartCoroutine(ExternalResourceManager.InitializeLoadCheck());
		if (ExternalResourceManager.load_first || ExternalResourceManager.InitializeLoadCheck_NeedCount > 0)
		{
			// 初回ダウンロード (アーカイブ) か、欠けた常駐ファイルのダウンロード (Progress: DataChecking の後、AfterDownload の前)
			yield return Instance.StartCoroutine(ExternalResourceManager.InitializeLoad());
		}

		// 未処理の課金レシートを再送
		saveData = SaveDataManager.Data;
		if (!string.IsNullOrEmpty(saveData.purchaseReceipt))
		{
			MessagePremiumShopPurchaseAtGooglePlay.MessageSendData receipt = new MessagePremiumShopPurchaseAtGooglePlay.MessageSendData();
			receipt.product_id = saveData.purchaseItemName;
			receipt.purchase_token = saveData.purchaseTransactionCode;
			receipt.purchase_data = saveData.purchaseReceipt;
			receipt.signature = saveData.purchaseSignature;
			receipt.path_id = saveData.purchasePathId;
			MessagePremiumShopPurchaseAtGooglePlay receiptMessage = new MessagePremiumShopPurchaseAtGooglePlay(true, receipt, null);
			yield return Instance.StartCoroutine(receiptMessage.Send());
			if (receiptMessage.IsSuccess || receiptMessage.IsInvalidReceipt || receiptMessage.IsAlreadyCommited)
			{
				saveData = SaveDataManager.Data;
				saveData.ClearPurchaseReceipt();
				SaveDataManager.Data = saveData;
				SaveDataManager.Save();
			}
		}

		// ユーザーデータ
		Message userMessage = new MessageUserGetUser(null);
		yield return Instance.StartCoroutine(userMessage.Send());
		if (!userMessage.IsSuccess)
		{
			yield break;
		}
		userMessage.ReflectedGame();
		saveData = SaveDataManager.Data;
		saveData.userId = UserData.ReferenceValue.id;
		SaveDataManager.Data = saveData;
		SaveDataManager.Save();

		Message tutorialMessage = new MessageUserGetTutorialStates(null);
		yield return Instance.StartCoroutine(tutorialMessage.Send());
		if (!tutorialMessage.IsSuccess)
		{
			yield break;
		}
		tutorialMessage.ReflectedGame();

		Message fullMessage = new MessageUserGetUserFull(null);
		yield return Instance.StartCoroutine(fullMessage.Send());
		if (!fullMessage.IsSuccess)
		{
			yield break;
		}
		fullMessage.ReflectedGame();

		CorrectDecks(false);
		CorrectMissionStatuses(false);
		CorrectEventStatuses(false);
		CorrectQuestStatuses(false);
		CorrectNpcStatuses(false);
		CorrectItemPurchases(false);
		// クエストの達成状態とNPCの配置を計算する
		yield return Instance.StartCoroutine(QuestManager.Recalculation(null));

		ExecuteGame = true;
		Debug.Log("GameManager#LoginProcess success userId=" + UserData.ReferenceValue.id);

		if (onSuccessed != null)
		{
			onSuccessed();
			yield break;
		}
		if (!GotoTutorial())
		{
			ContentManager.ReqChangeContentFromClass(typeof(HomeContent), null, null);
		}
	}

	/// <summary>
	/// キャラクター作成後のゲーム開始.
	/// </summary>
	private static IEnumerator StartGameAfterMakeCharacter(bool isTest, bool isAnotherLogin)
	{
		bool success = false;
		yield return Instance.StartCoroutine(MakeCharacter((result) => { success = result; }));
		if (!success)
		{
			yield break;
		}
		ClearGame(false);
		yield return Instance.StartCoroutine(LoginProcess(isTest: isTest, isAfterFirst: true, isAnotherLogin: isAnotherLogin, onSuccessed: null));
	}

	/// <summary>
	/// ログインできなかった理由を出して、ログイン画面に戻す.
	/// </summary>
	private static IEnumerator ShowLoginError(MessageResultCode resultCode, Message message)
	{
		SystemDialog dialog = ApplicationDialog<SystemDialog>.Create();
		dialog.Setup(SystemDialog.AppearanceType.Error, SystemDialog.ButtonType.Ok, MessageResultCodeUtility.MakeEtcErrorMessage(resultCode, message, null));
		yield return Instance.StartCoroutine(dialog.Show());
		GotoLogin();
	}
}
