/// <summary>
/// 5101343用アビリティエフェクトクラス.
/// </summary>
internal class AbilityEffect_5101343 : AbilityEffect_5100121 {

	//! コンストラクタ.
	public AbilityEffect_5101343() {
	}
}
