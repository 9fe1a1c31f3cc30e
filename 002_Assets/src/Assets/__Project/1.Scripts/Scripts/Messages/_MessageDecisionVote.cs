/*
 * Sends a vote for one decision option. The constructor stores the option ID and packs it into
 * MessageSendData. In AfterSetup, the reply's decision_state goes through
 * RequirementCommonData.ReflectDebugDecisionStateSetting. ReflectedGame leaves game state
 * unchanged. Result codes 870 to 874 count as supported errors, the same range
 * MessageDecisionGetStatus uses.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 指名投票
/// </summary>
[Serializable]
internal sealed class MessageDecisionVote : MenuMessageBase
{
	#region メッセージデータ
	/// <summary>
	/// メッセージ送信データ
	/// </summary>
	[System.Serializable]
	internal class MessageSendData : DataBasis
	{
		internal int option_id;     // 投票する選択肢
	}

	/// <summary>
	/// メッセージ受信データ
	/// </summary>
	[System.Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal DecisionState decision_state;   // 入力フェーズ値

		//選択肢
		internal List<DecisionVoteCountData> option;

		/// <summary>
		/// decision_state is passed by ref so that the helper may replace the deserialized value.
		/// </summary>
		public override void AfterSetup()
		{
			RequirementCommonData.ReflectDebugDecisionStateSetting(ref decision_state);
		}
	}
	#endregion

	//投票IDがoption_idに対応
	private int option_id;

	/// <summary>
	/// URLの指定
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/decision/vote";

    /// <summary>
    /// エラーサポート対象か判定
    /// </summary>
    private static bool IsErrorSupport(MessageResultCode resultCode)
    {
        Debug.WriteLine("MessageDecisionVote.IsErrorSupport() S resultCode:" + resultCode);

        // Uses the same inclusive 870 to 874 range as the status message, so both messages treat
        // the same codes as supported errors.
        bool ret = false;

        // 入力フェーズに関するエラーはエラーサポート対象
        if ((int)resultCode >= 870 &&
            (int)resultCode <= 874)
        {
            ret = true;
        }

        Debug.WriteLine("MessageDecisionVote.IsErrorSupport() E Ret:" + ret);
        return ret;
    }

    /// <summary>
    /// 通信情報クラス（補足文）
    /// </summary>
    /// <remarks>
    /// 通信に必要な情報
    /// 
    /// 解析が必要なデータはリフレクトおよびModel参照で行うことを推奨しています。
    /// 受信データによってはここで取得処理を実施、解析、リフレクト処理ディレクターを呼び出していますが、推奨ではありません。
    /// </remarks>
    internal MessageDecisionVote(int option_id, Message.FinishedCallback onFinished) :
        base(IsErrorSupport, onFinished)
    {
		this.option_id = option_id;
		if (this.option_id == 0)
		{
		}
		// option_id is the only field sent, and 0 goes out like any other value.
		MessageSendData sendData = new MessageSendData();
		sendData.option_id = this.option_id;
		SendData = sendData;
	}

	/// <summary>
	/// ゲーム内情報反映
	/// </summary>
	/// <remarks>
	/// デシリアライズされた通信情報
	/// 
	/// メッセージが出力した内容をゲーム内に反映させる。
	/// 各クラスのGetInstance()にメッセージクラスを渡して、解析を指示する形にすること
	/// 受信データを直接触らないこと
	/// </remarks>
	internal override void ReflectedGame()
	{
	}
}
