using System.Reflection;

/// <summary>
/// アビリティのカテゴリ.
/// </summary>
[ObfuscationAttribute(Exclude = true)]
internal enum AbilityCategory
{
	// 攻撃（魔法）
	[NameText("C_PARAMETER_ABILITY_CATEGORY_MAGIC_ATTACK")]
	MagicAttack = 1,
	// 攻撃（物理）
	[NameText("C_PARAMETER_ABILITY_CATEGORY_PHYSICAL_ATTACK")]
	PhysicalAttack,
	// デバフ
	[NameText("C_PARAMETER_ABILITY_CATEGORY_DEBUFF")]
	Debuff,
	// 回復
	[NameText("C_PARAMETER_ABILITY_CATEGORY_HEAL")]
	Heal,
	// バフ
	[NameText("C_PARAMETER_ABILITY_CATEGORY_BUFF")]
	Buff,
	// オート
	[NameText("C_PARAMETER_ABILITY_CATEGORY_AUTO")]
	Auto,
	// マルスの召喚魔法
	[NameText("C_PARAMETER_ABILITY_CATEGORY_SUMMON_MARS")]
	SummonMars,
	// ＮＰＣの召喚魔法
	[NameText("C_PARAMETER_ABILITY_CATEGORY_SUMMON_NPC")]
	SummonNpc,
	// 友情
	[NameText("C_PARAMETER_ABILITY_CATEGORY_COLLABORATION")]
	Collaboration,
	// アビリティマテリアル
	[NameText("C_PARAMETER_ABILITY_CATEGORY_ABILITY_MATERIAL")]
	AbilityMaterial = 100,
	// 限界値
	LimitValue = 101,
} // AbilityCategory
