/*
 * Fetches the current decision state and the per-option vote totals. After deserialization,
 * AfterSetup passes decision_state through RequirementCommonData.ReflectDebugDecisionStateSetting.
 * OnNetworkFinishedContent then turns the vote_counts dictionary into the voteCountDatas list for
 * callers. ReflectedGame only clears the home-info update time.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 入力待ち状態取得メッセージ
/// </summary>
[Serializable]
internal sealed class MessageDecisionGetStatus : MenuMessageBase
{
	#region メッセージデータ
	/// <summary>
	/// メッセージ受信データ
	/// </summary>
	[System.Serializable]
	internal class MessageRecieveData : DataBasis
	{
		/// <summary>
		/// TimeLimitAtを含む入力フェーズ値
		/// </summary>
		internal DecisionState decision_state;

		//投票トータル数
		internal Dictionary<int,int> vote_counts = new Dictionary<int, int>();

		/// <summary>
		/// Runs on the received data. decision_state is passed by ref so that the helper can
		/// replace the deserialized value.
		/// </summary>
		public override void AfterSetup()
		{
			RequirementCommonData.ReflectDebugDecisionStateSetting(ref decision_state);
		}
	}
	#endregion

	/// <summary>
	/// URLの指定
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/decision/get_status";

	/// <summary>
	/// Rebuilt on each finished response and null until the first one arrives.
	/// </summary>
	internal List<DecisionVoteCountData> voteCountDatas;

	//メッセージ受信後の処理
	protected override bool OnNetworkFinishedContent(ref bool success, ref MessageResultCode resultCode, IDictionary data)
	{

		// The base result is kept and returned unchanged after the list has been built.
		bool ret = base.OnNetworkFinishedContent(ref success, ref resultCode, data);

		//受信データの取得
		var recieveData = RecievedData as MessageRecieveData;

		// A new list is made each time, so entries from a previous response never accumulate.
		voteCountDatas = new List<DecisionVoteCountData>();
		var dicVoteCounts = recieveData.vote_counts;
		// Each key-value pair becomes one DecisionVoteCountData; for example, the pair 3 to 12
		// gives an entry built from 3 and 12. The order follows the dictionary's enumeration.
		foreach (var item in dicVoteCounts)
		{
			var voteCountData = new DecisionVoteCountData(item.Key, item.Value);
			voteCountDatas.Add(voteCountData);
		}
		return ret;
	}

    /// <summary>
    /// エラーサポート対象か判定
    /// </summary>
    private static bool IsErrorSupport(MessageResultCode resultCode)
    {
        Debug.WriteLine("MessageDecisionGetStatus.IsErrorSupport() S resultCode:" + resultCode);

        // Only the inclusive range 870 to 874 returns true; for example, 872 gives true and 875
        // gives false.
        bool ret = false;

        // 入力フェーズに関するエラーはエラーサポート対象
        if ((int)resultCode >= 870 &&
            (int)resultCode <= 874)
        {
            ret = true;
        }

        Debug.WriteLine("MessageDecisionGetStatus.IsErrorSupport() E Ret:" + ret);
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
    internal MessageDecisionGetStatus(Message.FinishedCallback onFinished = null) :
        base(IsErrorSupport, onFinished)
    {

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
		// Clearing this time marks home info for fetching again after the status check.
		GameManager.ClearLastUpdateHomeInfoTime();
	}
}
