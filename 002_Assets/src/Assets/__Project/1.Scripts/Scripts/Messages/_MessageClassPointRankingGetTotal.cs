/*
 * Fetches one page of the cumulative class point ranking. The constructor sets count and offset
 * once, and OnSendContent appends them to the request URL. getClassPointRankingTotalData hands
 * callers the received members that carry a user. ReflectedGame only walks the list and does not
 * update game state.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 「累計」クラスポイントランキングのメッセージ
/// </summary>
[Serializable]
internal sealed class MessageClassPointRankingGetTotal : MenuMessageBase
{
	#region メッセージデータ
	/// <summary>
	/// メッセージ受信データ
	/// </summary>
	[System.Serializable]
	internal class MessageRecieveData : DataBasis
	{
		//結果
		//list<member>
		internal List<ClassPointRankingTotalData> members;
	}
	#endregion

	/// <summary>
	/// URLの指定
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/class_point_ranking/get_total";

	/// <summary>
	/// Sent as the offset query value. The only constructor always assigns it, together with count.
	/// </summary>
	private int offset;
	private int count = 100;

    /// <summary>
    /// エラーサポート対象か判定
    /// </summary>
    private static bool IsErrorSupport(MessageResultCode resultCode)
    {
        Debug.WriteLine("MessageClassPointRankingGetTotal.IsErrorSupport() S resultCode:" + resultCode);

        bool ret = false;

        Debug.WriteLine("MessageClassPointRankingGetTotal.IsErrorSupport() E Ret:" + ret);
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
    internal MessageClassPointRankingGetTotal(int count, int offset, Message.FinishedCallback onFinished) :
        base(IsErrorSupport, onFinished)
    {
        this.count = count;
        this.offset = offset;
    }

    /// <summary>
    /// 通信前の処理
    /// </summary>
    /// <returns>通信を続ける場合真</returns>
    /// <remarks>
    /// 送信データ作成直前のメッセージイベント
    /// 
    /// ここでSendDataに送りたいデータをセットする
    /// false を返すと、通信をキャンセル
    /// </remarks>
    protected override bool OnSendContent(ref string url, ref IDictionary data)
	{
		// For example, count 50 and offset 100 yield '&count=50&offset=100'.
		url += string.Format("&count={0}&offset={1}",count,offset);
		return true;
	}
	
	/// <summary>
	/// Works in two passes. The first counts the usable entries so the array can be sized exactly,
	/// and the second copies them in order. It returns null rather than an empty array when no
	/// entry has a user, so callers must check for null.
	/// </summary>
	internal ClassPointRankingTotalData[] getClassPointRankingTotalData ()
	{
		//受信データの取得
		MessageRecieveData recieveData = RecievedData as MessageRecieveData;
		
		int count = 0;
		foreach (ClassPointRankingTotalData rData in recieveData.members)
		{
			if (rData != null && rData.user != null)
			{
				count++;
			}
		}
		
		int count2 = 0;
		// With members [A, null, C whose user is null, D], count is 2 and the result is [A, D].
		if (0 < count)
		{
			ClassPointRankingTotalData[] score = new ClassPointRankingTotalData[count];
			foreach (ClassPointRankingTotalData rData in recieveData.members)
			{
				if (rData != null && rData.user != null)
				{
					score[count2++] = rData;
				}
			}
			return score;
		}

		return null;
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
		//受信データの取得
		MessageRecieveData recieveData = RecievedData as MessageRecieveData;

		int count = 0;
		int nullCount = 0;
		foreach (ClassPointRankingTotalData rData in recieveData.members)
		{
			if (rData == null || rData.user == null)
			{
				nullCount++;
			}
			count++;
		}
	}
}
