/// <summary>
/// Reports a failed mission transaction to the server and counts the failure locally.
/// IsErrorSupport marks no code as supported. OnNetworkFinishedContent drops the locally saved
/// mission when the server answers TRANSACTION_ALREADY_COMMITED or MISSION_GAME_OVER. ReflectedGame
/// applies the returned user data and raises failed_count for the sent mission id.
/// IsAlreadyReflected, reset by OnClearState, keeps ReflectedGame from running twice per state.
/// </summary>
[System.Serializable]
internal sealed class MessageMissionSaveTransactionFailed : MenuMessageBase 
{
	[System.Reflection.ObfuscationAttribute(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/mission/save_transaction_failed";

	[System.Serializable]
	internal class MessageSendData : DataBasis
	{
		internal string transaction_id;
		internal int mission_id;
	}

	[System.Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal UserData user;
	}

	private bool IsAlreadyReflected { get; set; }

	internal MessageMissionSaveTransactionFailed(MessageMissionSaveTransactionFailed.MessageSendData sendData, Message.FinishedCallback onFinished)
	: base(new MenuMessageBase.DelegateIsErrorSupport(IsErrorSupport), onFinished)
	{
		this.sendData = sendData;
	}

	private static bool IsErrorSupport(MessageResultCode resultCode)
	{
		bool result = false;

		Debug.Log("MessageMissionSaveTransactionFailed.IsErrorSupport() S resultCode:" + resultCode);

		Debug.Log("MessageMissionSaveTransactionFailed.IsErrorSupport() E Ret:" + result);

		return result;
	}

	protected override void OnClearState()
	{
		base.OnClearState();

		//	重複防止フラグ初期化
		IsAlreadyReflected = false;
	}

	protected override bool OnNetworkFinishedContent
	(
		ref bool success,
		ref MessageResultCode resultCode,
		System.Collections.IDictionary data
	)
	{
		bool selfResult = base.OnNetworkFinishedContent(ref success, ref resultCode, data);

		//	何らかの理由でトランザクションIDがサーバー記録から消えていたら
		//	ローカルのトランザクションIDも削除して次回起動時の再送処理を止める
		//	いくら送信しても同じレスポンス返すだけなら無駄なので.....
		if (success == false)
		{
			switch (resultCode)
			{
				case MessageResultCode.TRANSACTION_ALREADY_COMMITED:
				case MessageResultCode.MISSION_GAME_OVER:
					{
						// Assigning the save data back before SaveSaveData makes the cleared
						// mission part of what gets written.
						SaveData saveData = SaveDataManager.SaveData;
						saveData.mission = null;
						SaveDataManager.SaveData = saveData;
						SaveDataManager.SaveSaveData();
					}
					break;

				default:
					break;
			}
		}

		// The base result is returned in every case; clearing the save does not change success or
		// resultCode.
		return selfResult;
	}

	internal override void ReflectedGame()
	{
		// Without this guard, a second call would count the same failure twice, so failed_count 2
		// would become 4 instead of 3.
		if (IsAlreadyReflected == true)
			return;

		//	重複防止フラグを立てる
		IsAlreadyReflected = true;

		MessageMissionSaveTransactionFailed.MessageRecieveData recieveData = this.recieveData as MessageMissionSaveTransactionFailed.MessageRecieveData;

		GameManager.UserData.Value = recieveData.user;

		MessageMissionSaveTransactionFailed.MessageSendData sendData = this.sendData as MessageMissionSaveTransactionFailed.MessageSendData;
        // ミッションIDからミッション開始情報を取得して
        // リトライ回数を増やす
		int missionId = sendData.mission_id;
		MissionStatusData missionStatus = GameManager.MissionStatuses.GetListItemAtType(missionId);
		missionStatus.failed_count++;
		Debug.LogWarning("MISSION FAIL id=" + missionStatus.missionData.id + " name=[" + missionStatus.missionData.name + "] count=" + missionStatus.failed_count);
		GameManager.MissionStatuses.ReplaceListItem(missionStatus);
	}
}
