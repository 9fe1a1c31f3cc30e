/// <summary>
/// 5101341用アビリティエフェクトクラス.
/// </summary>
internal class AbilityEffect_5101341 : AbilityEffect_5100121 {

	//! コンストラクタ.
	public AbilityEffect_5101341() {
	}
}
