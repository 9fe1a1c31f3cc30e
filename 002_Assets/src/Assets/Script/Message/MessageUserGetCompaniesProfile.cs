/*
 * Fetches the profiles of two users in one request, passing both IDs as query parameters rather
 * than as send data. Each returned profile bundles a user record with its equippable items, figure
 * items and deck, and AfterSetup folds the item lists into that user record. IsErrorSupport marks
 * no result code.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
internal sealed class MessageUserGetCompaniesProfile : MenuMessageBase {
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    internal static readonly string URL = @"//{0}/{1}/user/get_companies_profile";

    private int userId1;
    private int userId2;
    /// <summary>
    /// 受信データ
    /// </summary>
    [Serializable]
    internal class MessageRecieveData : DataBasis {
        internal MessageRecieveUserProfileData user1; //このユーザのステータス
        internal MessageRecieveUserProfileData user2; //このユーザのステータス
    }
    [Serializable]
    internal class MessageRecieveUserProfileData : DataBasis {
        /// <summary>
        /// ユーザー情報
        /// </summary>
        internal UserProfileData user;
        /// <summary>
        /// ユーザーの所持装備アイテム情報
        /// </summary>
        internal List<OwnedEquippableItemData> user_equippable_items;
        /// <summary>
        /// ユーザーの所持フィギュアアイテム情報
        /// </summary>
        internal List<OwnedFigureItemData> user_figure_items;
        /// <summary>
        /// 主人公のデッキ情報
        /// </summary>
        internal DeckDataForMissionGuest user_deck;
        public override void AfterSetup() {
            // Skipped when the server sent no user, so the item lists are only attached to a
            // profile that exists; user.AfterSetup runs after both lists are set.
            if (user != null) {
                user.equippableItems = this.user_equippable_items;
                user.figureItems= this.user_figure_items;
                user.AfterSetup();
            }
        }
    }
    /// <summary>
    /// コンストラクタ
    /// </summary>
    internal MessageUserGetCompaniesProfile(
        int userId1,
        int userId2,
        FinishedCallback onFinished
    )
        : base(new DelegateIsErrorSupport(IsErrorSupport), onFinished) {
        // Both IDs are only stored here; they are first used when OnSendContent builds the URL.
        this.userId1 = userId1;
        this.userId2 = userId2;
    }
    /// <summary>
    /// 指定のサーバーレスポンスコードのときにエラーメッセージを表示するか
    /// </summary>
    /// <param name="resultCode">サーバーレスポンスコード</param>
    /// <returns>
    /// true:エラーメッセージを表示しない
    /// </returns>
    static bool IsErrorSupport(MessageResultCode resultCode) {
        Debug.Log("MessageUserGetCompaniesProfile.IsErrorSupport() S resultCode:" + resultCode);
        bool Ret = false;
        Debug.Log("MessageUserGetCompaniesProfile.IsErrorSupport() E Ret:" + Ret);
        return Ret;
    }
    protected override bool OnSendContent(ref string url, ref IDictionary data) {
        // Appended to whatever url already holds. With userId1=10 and userId2=20 the suffix is
        // "&user_id1=10&user_id2=20".
        url += string.Format(@"&user_id1={0}&user_id2={1}", this.userId1, this.userId2);
        return true;
    }
}
