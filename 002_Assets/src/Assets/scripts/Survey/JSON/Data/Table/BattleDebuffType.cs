/// <summary>
/// Battle debuff kinds from 0 to 19, with None at -1, each tagged with a name equal to its
/// identifier.
/// </summary>
internal enum BattleDebuffType
{
	[NameAttribute("None")]
	None = -1,
	[NameAttribute("Blind")]
	Blind = 0,
	[NameAttribute("Paralyze")]
	Paralyze = 1,
	[NameAttribute("Silence")]
	Silence = 2,
	[NameAttribute("Slow")]
	Slow = 3,
	[NameAttribute("Poison")]
	Poison = 4,
	[NameAttribute("Bind")]
	Bind = 5,
	[NameAttribute("Sleep")]
	Sleep = 6,
	[NameAttribute("Freeze")]
	Freeze = 7,
	[NameAttribute("Gravity")]
	Gravity = 8,
	[NameAttribute("Burn")]
	Burn = 9,
	[NameAttribute("Shock")]
	Shock = 10,
	[NameAttribute("Choke")]
	Choke = 11,
	[NameAttribute("Frost")]
	Frost = 12,
	[NameAttribute("Bio")]
	Bio = 13,
	[NameAttribute("Dia")]
	Dia = 14,
	[NameAttribute("Transfixion")]
	Transfixion = 15,
	[NameAttribute("Scission")]
	Scission = 16,
	[NameAttribute("Impulsion")]
	Impulsion = 17,
	[NameAttribute("BlownOffTheCenter")]
	BlownOffTheCenter = 18,
	[NameAttribute("KnockedUp")]
	KnockedUp = 19,
	/// <summary>
	/// LimitValue 20 equals the count of real debuffs. A zero-based table sized by it has 20
	/// entries and no slot for None (-1).
	/// </summary>
	LimitValue = 20
}
