using System;
using System.Collections.Generic;

// The player's per-item statuses and other data the server sends (filled from the message JSON by field name,
// kept in GameManager's holders keyed by KEY_NAME). Written from their callers.

/// <summary>
/// イベントの状態
/// </summary>
[Serializable]
internal sealed class EventStatusData : DataBasis
{
	internal static readonly string KEY_NAME = "event_id";

	internal long event_id;
	/// <summary>見終わった日時 (まだなら null)</summary>
	internal UnixTimeForServer cleared_at;
	/// <summary>最後の結果 (選んだ選択肢)</summary>
	internal int last_result = GlobalDefinition.INVALID_ID;

	internal EventStatusData()
	{
	}

	internal EventStatusData(long eventId)
	{
		event_id = eventId;
	}

	internal EventStatusData(long eventId, DateTime clearedAt, int result)
	{
		event_id = eventId;
		cleared_at = new UnixTimeForServer(clearedAt);
		last_result = result;
	}

	/// <summary>見終わったか</summary>
	internal bool IsCleared
	{
		get { return cleared_at != null; }
	}

	internal int LastResult
	{
		get { return last_result; }
	}
}

/// <summary>
/// ショップのアイテムを買った数 (購入制限)
/// </summary>
[Serializable]
internal sealed class ItemPurchaseData : DataBasis
{
	internal static readonly string KEY_NAME = "shop_item_id";

	internal int shop_item_id;
	/// <summary>これまでに買った数</summary>
	internal int total_count;

	internal ItemPurchaseData()
	{
	}

	internal ItemPurchaseData(int shopItemId)
	{
		shop_item_id = shopItemId;
	}
}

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
