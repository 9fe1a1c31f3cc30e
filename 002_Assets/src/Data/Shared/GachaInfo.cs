using System;

/// <summary>
/// ガチャの挑戦回数 (MessageGachaGetGachaInfo / MessageGachaPlayGacha で受け取る。呼び出し側はまだ中を読まない)
/// </summary>
[Serializable]
internal sealed class GachaInfo : DataBasis
{
	internal int gacha_id;
	internal int count;
}
