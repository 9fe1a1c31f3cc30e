/// <summary>
/// Asks the server to continue a mission. The caller fills in the transaction, continue count,
/// payment method and item. Through MenuMessageBase only a DAILY_ITEM_USE_LIMIT_OVER result is
/// marked as supported. ReflectedGame then applies the returned consumable item stack and user
/// data.
/// </summary>
[System.Serializable]
internal sealed class MessageMissionContinuePlay : MenuMessageBase 
{
	[System.Reflection.ObfuscationAttribute(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/mission/continue_play";

	[System.Serializable]
	internal class MessageSendData : DataBasis
	{
		internal string transaction_id;
		internal int continue_count;

		internal RequestMethodType method_id;
		internal int item_id;
	}

	[System.Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal int continue_count;

		internal UserData user;
		internal OwnedConsumableItemData user_consumable_item_stack;
	}

	internal MessageMissionContinuePlay(MessageMissionContinuePlay.MessageSendData sendData, Message.FinishedCallback onFinished)
	: base(new MenuMessageBase.DelegateIsErrorSupport(IsErrorSupport), onFinished)
	{
		this.sendData = sendData;
	}

	private static bool IsErrorSupport(MessageResultCode resultCode)
	{
		bool result = false;

		Debug.Log("MessageMissionContinuePlay.IsErrorSupport() S resultCode:" + resultCode);

		if (resultCode == MessageResultCode.DAILY_ITEM_USE_LIMIT_OVER)
		{
			result = true;
		}

		Debug.Log("MessageMissionContinuePlay.IsErrorSupport() E Ret:" + result);

		return result;
	}

	protected override bool OnNetworkFinishedContent
	(
		ref bool success,
		ref MessageResultCode resultCode,
		System.Collections.IDictionary data
	)
	{
		// Adds nothing to the base handling; success and the result code pass through unchanged.
		bool selfResult = base.OnNetworkFinishedContent(ref success, ref resultCode, data);

		return selfResult;
	}

	internal override void ReflectedGame()
	{
		MessageMissionContinuePlay.MessageRecieveData recieveData = this.recieveData as MessageMissionContinuePlay.MessageRecieveData;

		// The item stack is applied before the user record is replaced. The returned
		// continue_count is not read here.
		GameManager.UpdateOwnedData(recieveData.user_consumable_item_stack);

		GameManager.UserData.Value = recieveData.user;
	}
}
