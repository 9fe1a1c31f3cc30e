using UnityEngine;

/// <summary>
/// ガード態勢（こちらの方が先にモーションがはじまる）
/// </summary>
internal class AbilityEffect_2200120 : AbilityEffect_2200110
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AbilityEffect_2200120() : base()
	{
	}
}
