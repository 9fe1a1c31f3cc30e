using System;
using System.Collections.Generic;

/// <summary>
/// ショップのアイテムをその日に買った数 (1日の購入制限)
/// </summary>
[Serializable]
internal sealed class ShopItemDayLimitPurchaseData : DataBasis
{
	internal int shop_item_id;
	/// <summary>その日に買った数</summary>
	internal int item_cnt;
}

/// <summary>
/// フレンド (一覧のユーザーとフレンドとしての状態)
/// </summary>
[Serializable]
internal sealed class UserListFriendData : UserListData
{
}

/// <summary>
/// 救援の依頼
/// </summary>
[Serializable]
internal sealed class RescueRequestData : DataBasis
{
}

/// <summary>
/// ギルドのランキング
/// </summary>
[Serializable]
internal sealed class GuildRankingData : DataBasis
{
}

/// <summary>
/// プロフィールの一式 (ユーザーのプロフィールと持ち物)
/// </summary>
[Serializable]
internal class UserProfileSetData : DataBasis
{
	internal UserProfileData user;
	/// <summary>見ている人とのきずなポイント</summary>
	internal int bond_point;
}
