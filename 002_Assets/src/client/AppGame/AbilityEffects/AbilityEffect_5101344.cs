/// <summary>
/// 5101344用アビリティエフェクトクラス.
/// </summary>
internal class AbilityEffect_5101344 : AbilityEffect_5100121 {

	//! コンストラクタ.
	public AbilityEffect_5101344() {
	}
}
