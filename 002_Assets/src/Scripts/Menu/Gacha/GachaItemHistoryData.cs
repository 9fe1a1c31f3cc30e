using System;

/// <summary>
/// ガチャ履歴 1 件 (サーバから).
/// </summary>
[Serializable]
internal sealed class GachaItemHistoryData : DataBasis
{
	internal int gacha_id;
	internal int item_set_id;
	internal int consumed_item_id;
	internal int price;
	internal int multi_play_num;
	internal UnixTimeForServer created_at = new UnixTimeForServer();

	public override void AfterSetup()
	{
	}
}
