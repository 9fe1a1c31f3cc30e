using System;
using System.Collections.Generic;

/// <summary>
/// ジョブ変更の条件を取得のメッセージ
/// </summary>
[Serializable]
internal sealed class MessageGetClassChangeRule : MenuMessageBase
{
	#region メッセージデータ
	/// <summary>
	/// メッセージ受信データ
	/// </summary>
	[System.Serializable]
	internal class MessageRecieveData : DataBasis
	{
		//		受信例
		//		110	OK	
		//		{
		//			“rules”: [
		//			{
		//				“from_class_id”: 1,
		//				“to_class_id”: 2,
		//				“required_class_point”: 10
		//			},
		//			{
		//				“from_class_id”: 2,
		//				“to_class_id”: 1,
		//				“required_class_point”: 500
		//			},
		//			{
		//				“from_class_id”: 3,
		//				“to_class_id”: 1,
		//				“required_class_point”: 500
		//			}
		//			]
		//		}

		internal List<ClassChangeRuleData> rules;		// ジョブポイントルール
	}
	#endregion

	/// <summary>
	/// URLの指定
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/get_class_change_rule";

    /// <summary>
    /// エラーサポート対象か判定
    /// </summary>
    private static bool IsErrorSupport(MessageResultCode resultCode)
    {
        Debug.WriteLine("MessageGetClassChangeRule.IsErrorSupport() S resultCode:" + resultCode);

        // No result code is error-supported for this message. This always returns false, and the
        // two log lines bracket the check.
        bool ret = false;

        Debug.WriteLine("MessageGetClassChangeRule.IsErrorSupport() E Ret:" + ret);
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
    internal MessageGetClassChangeRule(Message.FinishedCallback onFinished) :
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
	}
}
