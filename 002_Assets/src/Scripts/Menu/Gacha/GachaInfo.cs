using System;

/// <summary>
/// ガチャごとのプレイ回数 (サーバから).
/// <para>Written from its callers: MessageGachaGetGachaInfo.gacha_infos, MessageGachaPlayGacha.friend_counts /
/// crystal_counts, and GachaContent, which counts the plays of a gacha to price the next one.</para>
/// </summary>
[Serializable]
internal sealed class GachaInfo : DataBasis
{
	internal int gacha_id;
	internal int count;

	public override void AfterSetup()
	{
	}
}
