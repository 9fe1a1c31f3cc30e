/*
 * Lists ability elements, each tagged with a NameText key for its display text. Values start at
 * Non = 0 and go up by one, so Shock is 9.
 */
using System.Reflection;

/// <summary>
/// アビリティの属性.
/// </summary>
[ObfuscationAttribute(Exclude = true)]
internal enum AbilityElement
{
	[NameText("C_PARAMETER_ABILITY_ELEMENT_NON")]
	Non = 0,

	[NameText("C_PARAMETER_ABILITY_ELEMENT_FIRE")]
	Fire,

	[NameText("C_PARAMETER_ABILITY_ELEMENT_ICE")]
	Ice,

	[NameText("C_PARAMETER_ABILITY_ELEMENT_THUNDER")]
	Thunder,

	[NameText("C_PARAMETER_ABILITY_ELEMENT_WIND")]
	Wind,

	[NameText("C_PARAMETER_ABILITY_ELEMENT_LIGHT")]
	Light,

	[NameText("C_PARAMETER_ABILITY_ELEMENT_DARK")]
	Dark,

	[NameText("C_PARAMETER_ABILITY_ELEMENT_CUT")]
	Cut,

	[NameText("C_PARAMETER_ABILITY_ELEMENT_PENETRATION")]
	Penetration,

	[NameText("C_PARAMETER_ABILITY_ELEMENT_SHOCK")]
	Shock,

	/// <summary>
	/// LimitValue is 10, one past Shock, which equals the number of real elements.
	/// </summary>
	LimitValue,
	/// <summary>
	/// None shares value 0 with Non, so the two names compare equal.
	/// </summary>
	None = Non,
} // AbilityElement
