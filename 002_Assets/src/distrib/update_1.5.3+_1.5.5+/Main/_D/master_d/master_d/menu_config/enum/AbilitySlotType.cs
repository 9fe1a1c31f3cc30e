/*
 * Lists ability slot types, each tagged with a plain Name string. Null is 0 and has an empty name,
 * and Max is 16. None and Undefined both equal Null.
 */
using System.Reflection;

/// <summary>
/// アビリティスロットタイプ.
/// </summary>
[ObfuscationAttribute(Exclude = true)]
internal enum AbilitySlotType
{
	[Name("")]
	Null,
	[Name("Heal")]
	Heal,
	[Name("Tactics")]
	Tactics,
	[Name("Shoot")]
	Shoot,
	[Name("Cut")]
	Cut,
	[Name("Penetration")]
	Penetration,
	[Name("Shock")]
	Shock,
	[Name("Fire")]
	Fire,
	[Name("Ice")]
	Ice,
 	[Name("Thunder")]
	Thunder,
	[Name("Wind")]
	Wind,
	[Name("Light")]
	Light,
	[Name("Dark")]
	Dark,
	[Name("Bonds")]
	Friendship,
	[Name("Void")]
	Void,
	[Name("TheEnd")]
	TheEnd,
	Max,
	None = Null,
	Undefined = Null,
} // AbilitySlotType
