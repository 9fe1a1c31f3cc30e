/// <summary>
/// Battle buff kinds, numbered from 0 with None at -1, each tagged with a NameAttribute string.
/// Most names match their member, but the Command, LimitBreak, RaidJob and RaidBoss_ groups drop
/// their prefix, and ten members share the string AttackCoolTimeCut. Because that name is not
/// unique, it cannot serve as a key back to a single member.
/// </summary>
internal enum BattleBuffType
{
	[NameAttribute("None")]
	None = -1,
	[NameAttribute("Haste")]
	Haste = 0,
	[NameAttribute("Protect")]
	Protect = 1,
	[NameAttribute("Shell")]
	Shell = 2,
	[NameAttribute("Blink")]
	Blink = 3,
	[NameAttribute("Berserk")]
	Berserk = 4,
	[NameAttribute("LastResort")]
	LastResort = 5,
	[NameAttribute("SoulEater")]
	SoulEater = 6,
	[NameAttribute("DarkAvenger")]
	DarkAvenger = 7,
	[NameAttribute("Barfire")]
	Barfire = 8,
	[NameAttribute("Barblizzard")]
	Barblizzard = 9,
	[NameAttribute("Barthunder")]
	Barthunder = 10,
	[NameAttribute("Regen")]
	Regen = 11,
	[NameAttribute("Drain")]
	Drain = 12,
	[NameAttribute("ChargeAttack")]
	ChargeAttack = 13,
	/// <summary>
	/// ChargeAbility carries the name AttackCoolTimeCut, the same string as member 16, not its own
	/// identifier.
	/// </summary>
	[NameAttribute("AttackCoolTimeCut")]
	ChargeAbility = 14,
	[NameAttribute("AttackCombo")]
	AttackCombo = 15,
	[NameAttribute("AttackCoolTimeCut")]
	AttackCoolTimeCut = 16,
	/// <summary>
	/// PoisonAttack (17) through OverKillCoolTimeCut (24) all carry AttackCoolTimeCut. Counting
	/// ChargeAbility and AttackCoolTimeCut itself, ten members share that string.
	/// </summary>
	[NameAttribute("AttackCoolTimeCut")]
	PoisonAttack = 17,
	[NameAttribute("AttackCoolTimeCut")]
	BlindAttack = 18,
	[NameAttribute("AttackCoolTimeCut")]
	SilenceAttack = 19,
	[NameAttribute("AttackCoolTimeCut")]
	SlowAttack = 20,
	[NameAttribute("AttackCoolTimeCut")]
	ParalyzeAttack = 21,
	[NameAttribute("AttackCoolTimeCut")]
	KillSightCoolTimeCut = 22,
	[NameAttribute("AttackCoolTimeCut")]
	AbilityKillCoolTimeCut = 23,
	[NameAttribute("AttackCoolTimeCut")]
	OverKillCoolTimeCut = 24,
	[NameAttribute("Enfire")]
	Enfire = 25,
	[NameAttribute("Enthunder")]
	Enthunder = 26,
	[NameAttribute("Enaero")]
	Enaero = 27,
	[NameAttribute("Enblizzard")]
	Enblizzard = 28,
	[NameAttribute("Endark")]
	Endark = 29,
	[NameAttribute("Enlight")]
	Enlight = 30,
	[NameAttribute("Enspear")]
	Enspear = 31,
	[NameAttribute("Ensword")]
	Ensword = 32,
	[NameAttribute("Enbullet")]
	Enbullet = 33,
	[NameAttribute("Endrain")]
	Endrain = 34,
	[NameAttribute("Quick")]
	Quick = 35,
	[NameAttribute("ElementalSupport")]
	ElementalSupport = 36,
	[NameAttribute("DivineHealing")]
	DivineHealing = 37,
	[NameAttribute("FastCast")]
	FastCast = 38,
	[NameAttribute("Ace_FastCast")]
	Ace_FastCast = 39,
	[NameAttribute("SightAttackUp")]
	SightAttackUp = 40,
	[NameAttribute("Finisher")]
	Finisher = 41,
	[NameAttribute("LifeStealer")]
	LifeStealer = 42,
	/// <summary>
	/// The Command members (43 to 46) drop the Command prefix in their name, so CommandSaturation
	/// is named Saturation.
	/// </summary>
	[NameAttribute("Saturation")]
	CommandSaturation = 43,
	[NameAttribute("DamageRecovery")]
	CommandDamageRecovery = 44,
	[NameAttribute("TacticalSupport")]
	CommandTacticalSupport = 45,
	[NameAttribute("FrontalAssault")]
	CommandFrontalAssault = 46,
	/// <summary>
	/// The LimitBreak members (47 to 50) likewise drop their prefix, so LimitBreakBenediction is
	/// named Benediction.
	/// </summary>
	[NameAttribute("Benediction")]
	LimitBreakBenediction = 47,
	[NameAttribute("ChainSpell")]
	LimitBreakChainSpell = 48,
	[NameAttribute("MightyStrike")]
	LimitBreakMightyStrike = 49,
	[NameAttribute("Invincible")]
	LimitBreakInvincible = 50,
	[NameAttribute("Concentration")]
	Concentration = 51,
	[NameAttribute("Guard")]
	Guard = 52,
	[NameAttribute("GuardNoEffect")]
	GuardNoEffect = 53,
	[NameAttribute("PerfectDodge")]
	PerfectDodge = 54,
	[NameAttribute("RevivalBuff")]
	RevivalBuff = 55,
	[NameAttribute("GetIntoDodgeSkill")]
	GetIntoDodgeSkill = 56,
	/// <summary>
	/// The RaidJob members (57 to 66) drop their prefix in the name. Values 62 to 66 repeat 57 to
	/// 61 with a _FromAnotherPlayer suffix, five apart, so for example 64 minus 5 gives Pray at 59.
	/// </summary>
	[NameAttribute("Cover")]
	RaidJobCover = 57,
	[NameAttribute("Manafont")]
	RaidJobManafont = 58,
	[NameAttribute("Pray")]
	RaidJobPray = 59,
	[NameAttribute("Berserker")]
	RaidJobBerserker = 60,
	[NameAttribute("MagicSword")]
	RaidJobMagicSword = 61,
	[NameAttribute("Cover_FromAnotherPlayer")]
	RaidJobCover_FromAnotherPlayer = 62,
	[NameAttribute("Manafont_FromAnotherPlayer")]
	RaidJobManafont_FromAnotherPlayer = 63,
	[NameAttribute("Pray_FromAnotherPlayer")]
	RaidJobPray_FromAnotherPlayer = 64,
	[NameAttribute("Berserker_FromAnotherPlayer")]
	RaidJobBerserker_FromAnotherPlayer = 65,
	[NameAttribute("MagicSword_FromAnotherPlayer")]
	RaidJobMagicSword_FromAnotherPlayer = 66,
	/// <summary>
	/// The RaidBoss_ members (67 to 73) drop the RaidBoss_ prefix in their name.
	/// </summary>
	[NameAttribute("GabrielMagicBarrier")]
	RaidBoss_GabrielMagicBarrier = 67,
	[NameAttribute("GabrielDodge")]
	RaidBoss_GabrielDodge = 68,
	[NameAttribute("NinbusBarrier")]
	RaidBoss_NinbusBarrier = 69,
	[NameAttribute("MarlboroMist")]
	RaidBoss_MarlboroMist = 70,
	[NameAttribute("DragonRiderFlight")]
	RaidBoss_DragonRiderFlight = 71,
	[NameAttribute("LerajeReturnPhysical")]
	RaidBoss_LerajeReturnPhysical = 72,
	[NameAttribute("LerajeReturnElement")]
	RaidBoss_LerajeReturnElement = 73,
	/// <summary>
	/// LimitValue 74 is one past the last buff, so 0 to 73 covers every real buff and None (-1)
	/// falls outside that range.
	/// </summary>
	LimitValue = 74
}
