/// <summary>
/// Picks an avatar animation controller by resource path. Each member carries a format template
/// whose {0:d2} slot takes the character number padded to two digits, so character 3 with CharaMake
/// yields Character/character_03/Controllers/charamake. Fixed screens use plain file names, while
/// the last five members add one more argument slot.
/// </summary>
internal enum AvatarControllerType
{
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Controllers/test")]
	Test = 1,
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Controllers/charamake")]
	CharaMake = 2,
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Controllers/opening_home")]
	OpeningHome = 3,
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Controllers/home_000")]
	Home_000 = 4,
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Controllers/home_001")]
	Home_001 = 5,
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Controllers/home_002")]
	Home_002 = 6,
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Controllers/home_003")]
	Home_003 = 7,
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Controllers/home_004")]
	Home_004 = 8,
	/// <summary>
	/// Home_LookFurnishing reuses the home_004 path, so it loads the same controller as Home_004
	/// under a separate value.
	/// </summary>
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Controllers/home_004")]
	Home_LookFurnishing = 9,
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Controllers/home_005")]
	Home_LookRoom = 10,
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Controllers/home_visit_001")]
	HomeVisit_001 = 11,
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Controllers/home_visit_002")]
	HomeVisit_002 = 12,
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Controllers/home_visit_003")]
	HomeVisit_003 = 13,
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Controllers/home_visit_004")]
	HomeVisit_004 = 14,
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Controllers/home_visit_a_1")]
	HomeVisitAfter_a_1 = 15,
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Controllers/home_visit_a_2")]
	HomeVisitAfter_a_2 = 16,
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Controllers/home_visit_a_3")]
	HomeVisitAfter_a_3 = 17,
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Controllers/home_visit_a_4")]
	HomeVisitAfter_a_4 = 18,
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Controllers/home_visit_b_1")]
	HomeVisitAfter_b_1 = 19,
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Controllers/home_visit_b_2")]
	HomeVisitAfter_b_2 = 20,
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Controllers/home_visit_b_3")]
	HomeVisitAfter_b_3 = 21,
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Controllers/home_visit_b_4")]
	HomeVisitAfter_b_4 = 22,
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Controllers/evlatro")]
	Evlatro = 23,
	/// <summary>
	/// Mission, Menu and the two friend results use slot {3}, and AllResult uses {4}. string.Format
	/// throws FormatException unless the argument array reaches that index, which takes four or
	/// five items.
	/// </summary>
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Controllers/mission_{3}")]
	Mission = 24,
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Controllers/menu_{3}")]
	Menu = 25,
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Controllers/mission_result_friend1_{3}")]
	MissionResultFriend1 = 26,
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Controllers/mission_result_friend2_{3}")]
	MissionResultFriend2 = 27,
	[AvatarResourceNameAttribute("Character/character_{0:d2}/Controllers/all_result_{4}")]
	AllResult = 28,
	/// <summary>
	/// LimitValue 29 is one past AllResult. The aliases below share numbers with earlier members:
	/// HomeRest_001 is 5, HomeVisit_000 is 11 and HomeVisitSingle_000 is 15, so each compares equal
	/// to the member it names.
	/// </summary>
	LimitValue = 29,
	HomeRest_001 = Home_001,
	HomeVisit_000 = HomeVisit_001,
	HomeVisitSingle_000 = HomeVisitAfter_a_1,
}
