/*
 * Requests the gacha info list and the active gacha list. Callers read both through
 * GetRecieveData.
 */
using System.Collections.Generic;
using System.Reflection;

//　ガチャ情報を取得
[System.Serializable]
sealed class MessageGachaGetGachaInfo : MenuMessageBase
{
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/gacha/get_gacha_info";

	internal MessageGachaGetGachaInfo(FinishedCallback onFinished)
			: base((resultCode) => IsErrorSupport(resultCode), onFinished)
	{
	}

	/// <summary>
	/// Always returns false: no result code is treated as a supported error for this request, and
	/// the code is only logged.
	/// </summary>
	private static bool IsErrorSupport(MessageResultCode resultCode)
	{
		Debug.Log("MessageGachaGetGachaInfo.IsErrorSupport() S resultCode:" + resultCode);

		bool ret = false;

		Debug.Log("MessageGachaGetGachaInfo.IsErrorSupport() E Ret:" + ret);
		return ret;
	}

	// 受けとったデータ
	internal MessageRecieveData GetRecieveData()
	{
		// Returns null when the stored reply is not of this message's receive type.
		return this.RecieveData as MessageRecieveData;
	}

	[System.Serializable]
	internal class MessageRecieveData:DataBasis
	{
		internal	List<GachaInfo>		gacha_infos;
		internal	List<ActiveGacha>	active_gachas;
	}
}
