/*
 * Saves one deck by sending the DeckData itself as the request payload. On success, ReflectedGame
 * writes that same sent deck into GameManager.Decks, so the local list mirrors what was sent
 * rather than anything in the reply. isEdited reports whether the request succeeded.
 */
using System;

/// <summary>
/// デッキ編成保存のためのメッセージ
/// </summary>
[Serializable]
internal sealed class MessageDeckSaveUserDeck : MenuMessageBase
{
    #region リフレクト
    /// <summary>
    /// URLの指定
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/deck/save_user_deck";

    /// <summary>
    /// エラーサポート対象か判定
    /// </summary>
    private static bool IsErrorSupport(MessageResultCode resultCode)
    {
        Debug.WriteLine("MessageDeckSaveUserDeck.IsErrorSupport() S resultCode:" + resultCode);

        bool ret = false;

        // Only DECK_NAME_CONTAIN_NG_WORD is a supported error; other failures return false.
        if (resultCode == MessageResultCode.DECK_NAME_CONTAIN_NG_WORD)
        {
            ret = true;
        }

        Debug.WriteLine("MessageDeckSaveUserDeck.IsErrorSupport() E Ret:" + ret);
        return ret;
    }
    #endregion

    /// <summary>
    /// 通信情報クラス（補足文）
    /// </summary>
    /// <remarks>
    /// 通信に必要な情報
    /// 
    /// 解析が必要なデータはリフレクトおよびModel参照で行うことを推奨しています。
    /// 受信データによってはここで取得処理を実施、解析、リフレクト処理ディレクターを呼び出していますが、推奨ではありません。
    /// </remarks>
    internal MessageDeckSaveUserDeck(DeckData sendData, Message.FinishedCallback onFinished) :
        base(IsErrorSupport, onFinished)
    {
        // 保存するデッキを指定
        SendData = sendData;
    }

    /// <summary>保存できたか (デッキが書き換わったか)</summary>
    internal bool isEdited { get { return IsSuccess; } }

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
		// Reads SendData, not the reply, because the request object is the deck that was saved.
		DeckData sendData = SendData as DeckData;

		GameManager.Decks.ReplaceListItem(sendData);
	}
    #endregion
}
