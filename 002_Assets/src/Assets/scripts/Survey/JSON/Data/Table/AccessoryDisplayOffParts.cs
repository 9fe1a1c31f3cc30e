/// <summary>
/// Names the parts an accessory hides, each with a bit mask: Hair 8, Hat 16, Glasses 32, Mask 64. A
/// pair adds its two bits, so HairAndHat is 8 + 16 = 24.
/// </summary>
internal enum AccessoryDisplayOffParts
{
	Non = 0,
	[IntValueAttribute(8)]
	Hair = 1,
	[IntValueAttribute(16)]
	Hat = 2,
	[IntValueAttribute(32)]
	Glasses = 3,
	[IntValueAttribute(64)]
	Mask = 4,
	[IntValueAttribute(24)]
	HairAndHat = 5,
	[IntValueAttribute(40)]
	HairAndGlasses = 6,
	[IntValueAttribute(72)]
	HairAndMask = 7,
	[IntValueAttribute(48)]
	HatAndGlasses = 8,
	[IntValueAttribute(80)]
	HatAndMask = 9,
	[IntValueAttribute(96)]
	GlassesAndMask = 10,
	/// <summary>
	/// Each Other* member sets the three bits that are not its own, so OtherHat is 8 + 32 + 64 =
	/// 104.
	/// </summary>
	[IntValueAttribute(104)]
	OtherHat = 11,
	[IntValueAttribute(88)]
	OtherGlasses = 12,
	[IntValueAttribute(56)]
	OtherMask = 13,
	LimitValue = 14,
	None = Non,
}
