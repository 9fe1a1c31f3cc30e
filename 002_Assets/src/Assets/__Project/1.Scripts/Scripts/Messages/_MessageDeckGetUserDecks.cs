/*
 * Fetches the user's decks and replaces GameManager.Decks with them. The normal and dynamic-data
 * reflection paths both pass the received list to the static ReflectedGame. The two paths differ
 * only in whether GameManager.CorrectDecks(true) runs first. Code that already holds a deck list
 * can call the static method directly.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// デッキ取得のため追加したメッセージ
/// </summary>
[Serializable]
internal sealed class MessageDeckGetUserDecks : MenuMessageBase
{
	#region メッセージデータ
	/// <summary>
	/// メッセージ受信データ
	/// </summary>
	[System.Serializable]
	internal class MessageRecieveData : DataBasis
	{
		//デッキ一覧
		internal List<DeckData> decks;
	}
	#endregion

	/// <summary>
	/// URLの指定
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/deck/get_user_decks";

    /// <summary>
    /// エラーサポート対象か判定
    /// </summary>
    private static bool IsErrorSupport(MessageResultCode resultCode)
    {
        Debug.WriteLine("MessageDeckGetUserDecks.IsErrorSupport() S resultCode:" + resultCode);

        bool ret = false;

        Debug.WriteLine("MessageDeckGetUserDecks.IsErrorSupport() E Ret:" + ret);
        return ret;
    }

    /// <summary>
    /// 通信情報クラス
    /// </summary>
    internal MessageDeckGetUserDecks(Message.FinishedCallback onFinished) :
        base(IsErrorSupport, onFinished)
    {
    }

	#region リフレクト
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
		// If RecievedData is of another type, the cast yields null and reading decks throws.
		MessageRecieveData recieveData = RecievedData as MessageRecieveData;

		//デッキの反映
		ReflectedGame(recieveData.decks, false);
	}

	// 動的データ読み込み時に呼ばれる
	internal override void ReflectedGameWhenReadingDynamicData()
	{
		MessageRecieveData recieveData = RecievedData as MessageRecieveData;

		//デッキの反映
		ReflectedGame(recieveData.decks, true);
	}

	/// <summary>
	/// デッキ情報を反映
	/// </summary>
	/// <param name="decks"></param>
	internal static void ReflectedGame(List<DeckData> decks, bool isReadingDynamicData)
	{
		// CorrectDecks is skipped while dynamic data is being read; otherwise it runs before the
		// list is replaced.
		if (!isReadingDynamicData)
		{
			GameManager.CorrectDecks(true);
		}
		//デッキ一覧を置き換え
		GameManager.Decks.ReplaceListItems(decks,true);
	}
	#endregion
}
