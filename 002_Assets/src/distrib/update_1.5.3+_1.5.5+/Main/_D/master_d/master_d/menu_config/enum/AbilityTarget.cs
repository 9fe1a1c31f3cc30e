/*
 * Lists ranged weapon kinds, numbered from 1 and each tagged with a NameText key. LimitValue is 6,
 * one past Bomb, and ends the range.
 */
using System.Reflection;

/// <summary>
/// 射程武器の種類.
/// </summary>
[ObfuscationAttribute(Exclude = true)]
internal enum AbilityTarget
{
	[NameText("C_PARAMETER_ABILITY_TARGET_RIFLE")]
	Rifle = 1,

	[NameText("C_PARAMETER_ABILITY_TARGET_SHOTGUN")]
	Shotgun,
	[NameText("C_PARAMETER_ABILITY_TARGET_ROCKET")]
	Rocket,
	[NameText("C_PARAMETER_ABILITY_TARGET_MISSILE")]
	Missile,
	[NameText("C_PARAMETER_ABILITY_TARGET_BOMB")]
	Bomb,

	LimitValue,
} // AbilityTarget
