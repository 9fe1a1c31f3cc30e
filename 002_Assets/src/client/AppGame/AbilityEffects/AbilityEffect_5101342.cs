/// <summary>
/// 5101342用アビリティエフェクトクラス.
/// </summary>
internal class AbilityEffect_5101342 : AbilityEffect_5100121 {

	//! コンストラクタ.
	public AbilityEffect_5101342() {
	}
}
