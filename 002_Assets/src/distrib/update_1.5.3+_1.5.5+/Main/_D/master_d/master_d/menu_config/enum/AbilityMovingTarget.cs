/*
 * Lists ability moving-target positions, numbered from 1, each with a NameText key. LimitValue is
 * 4, one past OnCircumference.
 */
using System.Reflection;

/// <summary>
/// アビリティの移動対象位置.
/// </summary>
[ObfuscationAttribute(Exclude = true)]
internal enum AbilityMovingTarget
{
	[NameText("C_PARAMETER_ABILITY_MOVING_TARGET_FRONT_ENEMY")]
	FrontEnemy = 1,

	[NameText("C_PARAMETER_ABILITY_MOVING_TARGET_BEHIND_ENEMY")]
	BehindEnemy,

	[NameText("C_PARAMETER_ABILITY_MOVING_TARGET_ON_CIRCUMFERENCE")]
	OnCircumference,

	LimitValue
} // AbilityMovingTarget
