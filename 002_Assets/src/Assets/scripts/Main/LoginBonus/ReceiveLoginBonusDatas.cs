using System;
using System.Collections.Generic;

/// <summary>
/// 受け取ったログインボーナス (サーバから).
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
/// </summary>
[Serializable]
internal sealed class ReceiveLoginBonusCampaignData : DataBasis
{
	internal int login_bonus_campaign_id;
	internal List<DeliveryItemData> user_delivery_items = new List<DeliveryItemData>();
}

/// <summary>
/// ログインボーナスの受け取り履歴 1 日分 (サーバから).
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
/// </summary>
[Serializable]
internal sealed class ReceiveLoginBonusCampaignHistoryData : DataBasis
{
	internal int running_days;
	internal long created_at;
	internal List<LoginBonusItemData> items = new List<LoginBonusItemData>();
}
