using System;

/// <summary>
/// ガチャの挑戦回数 (MessageGachaGetGachaInfo / MessageGachaPlayGacha で受け取る)
/// </summary>
[Serializable]
internal sealed class GachaInfo : DataBasis
{
	internal int gacha_id;
	internal int count;
}
