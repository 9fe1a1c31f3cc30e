/*
 * Fetches the current user's gacha draw history, optionally paged. The constructor stores offset
 * and limit, and OnSendContent adds them to the URL. Callers read the history list through
 * GetRecieveData, since ReflectedGame applies nothing to game state.
 */
using System.Collections.Generic;
using System.Reflection;

//　自分が引いたガチャ結果一覧を取得
[System.Serializable]
sealed class MessageGachaGetGachaItemHistories : MenuMessageBase
{
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/gacha/get_gacha_item_histories";

	int offset = 1;
	int limit = 0;
	internal MessageGachaGetGachaItemHistories(int offset, int limit, FinishedCallback onFinished)
			: base((resultCode) => IsErrorSupport(resultCode), onFinished)
	{
		this.offset = offset;
		this.limit = limit;
	}

	/// <summary>
	/// Always returns false, so no result code counts as a supported error here.
	/// </summary>
	private static bool IsErrorSupport(MessageResultCode resultCode)
	{
		Debug.Log("MessageGachaGetGachaItemHistories.IsErrorSupport() S resultCode:" + resultCode);

		bool ret = false;

		Debug.Log("MessageGachaGetGachaItemHistories.IsErrorSupport() E Ret:" + ret);
		return ret;
	}

	protected override bool OnSendContent(ref string url, ref System.Collections.IDictionary data)
	{
		// 検索条件
		if (limit > 0)
		{
			// Both values are sent together and only when limit is positive, so a limit of 0 drops
			// the offset as well. For example, offset 21 with limit 20 appends
			// "&offset=21&limit=20".
			url += string.Format("&offset={0}&limit={1}", this.offset, this.limit);
		}
		return true;
	}

	// ゲーム反映
	internal override void ReflectedGame()
	{
	}

	// 受けとったデータ
	internal MessageRecieveData GetRecieveData()
	{
		return this.RecieveData as MessageRecieveData;
	}

	[System.Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal List<GachaItemHistoryData> gacha_histories;
	}
}
