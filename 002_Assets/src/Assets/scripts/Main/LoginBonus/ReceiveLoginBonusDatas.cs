using System;
using System.Collections.Generic;

/// <summary>
/// 受け取ったログインボーナス (サーバから).
/// <para>Written from its callers: MessageUserReceiveBonus.login_bonuses; HomeContent hands them to the login bonus
/// pop-up (HomeAdditionalContentLoginBonus → RollBook.detailItemList), which lists their delivered items
/// (user_delivery_items); LoginBonusAdditionalContent matches their master data (loginBonusData, from
/// login_bonus_id) with the bonus items.</para>
/// </summary>
[Serializable]
internal sealed class ReceiveLoginBonusData : DataBasis
{
	internal int login_bonus_id;
	internal List<DeliveryItemData> user_delivery_items = new List<DeliveryItemData>();

	[NonSerialized]
	internal LoginBonusData loginBonusData;

	public override void AfterSetup()
	{
		loginBonusData = Database<LoginBonusDatabase, LoginBonusData>.ContainsId(login_bonus_id)
			? Database<LoginBonusDatabase, LoginBonusData>.Get(login_bonus_id)
			: null;
	}
}

/// <summary>
/// 受け取ったキャンペーンのログインボーナス (サーバから).
/// <para>Written from its callers: MessageUserReceiveBonus.login_bonuse_campaigns, shown by
/// HomeAdditionalContentLoginBonusCampaign → RollBook.detailCampaignItemList (user_delivery_items).</para>
/// </summary>
[Serializable]
internal sealed class ReceiveLoginBonusCampaignData : DataBasis
{
	internal int login_bonus_campaign_id;
	internal List<DeliveryItemData> user_delivery_items = new List<DeliveryItemData>();
}

/// <summary>
/// ログインボーナスの受け取り履歴 1 日分 (サーバから).
/// <para>Written from its callers: MessageUserGetLoginBonusHistories.login_bonus_histories; RollBook shows, for a past
/// day (running_days), the items received (item_id, quantity) and when (created_at, Unix seconds).</para>
/// </summary>
[Serializable]
internal sealed class ReceiveLoginBonusHistoryData : DataBasis
{
	internal int running_days;
	internal long created_at;
	internal List<LoginBonusItemData> items = new List<LoginBonusItemData>();
}

/// <summary>
/// キャンペーンのログインボーナスの受け取り履歴 1 日分 (サーバから).
/// <para>Written from its callers: MessageUserGetLoginBonusCampaignHistories.login_bonus_histories, read by RollBook
/// as ReceiveLoginBonusHistoryData is.</para>
/// </summary>
[Serializable]
internal sealed class ReceiveLoginBonusCampaignHistoryData : DataBasis
{
	internal int running_days;
	internal long created_at;
	internal List<LoginBonusItemData> items = new List<LoginBonusItemData>();
}
