internal enum ConsumableItemCategory
{
	[NameTextAttribute("C_PARAMETER_CONSUMABLE_ITEM_CATEGORY_RECOVER_MISSION")]
	RecoverMission = 1,
	[NameTextAttribute("C_PARAMETER_CONSUMABLE_ITEM_CATEGORY_RECOVER_ACTION_POINT")]
	RecoverActionPoint = 2,
	[NameTextAttribute("C_PARAMETER_CONSUMABLE_ITEM_CATEGORY_RECOVER_RESCUE_ACTION_POINT")]
	RecoverRescueActionPoint = 3,
	[NameTextAttribute("C_PARAMETER_CONSUMABLE_ITEM_CATEGORY_RECOVER_TRADE_ACTION_POINT")]
	RecoverTradeActionPoint = 4,
	[NameTextAttribute("C_PARAMETER_CONSUMABLE_ITEM_CATEGORY_MATERIAL_ITEM_RECOVERY")]
	RecoveryMaterialItem = 5,
	[NameTextAttribute("C_PARAMETER_CONSUMABLE_ITEM_CATEGORY_COMPOUND_PROBABILITY")]
	CompoundProbability = 6,
	[NameTextAttribute("C_PARAMETER_CONSUMABLE_ITEM_CATEGORY_REINFORCEMENT_CATALYST")]
	ReinforcementCatalyst = 7,
	[NameTextAttribute("C_PARAMETER_CONSUMABLE_ITEM_CATEGORY_ITEM_BOX_EXTENSION")]
	ItemBoxExtension = 8,
	[NameTextAttribute("C_PARAMETER_CONSUMABLE_ITEM_CATEGORY_ABILITY_BOX_EXTENSION")]
	AbilityBoxExtension = 9,
	[NameTextAttribute("C_PARAMETER_CONSUMABLE_ITEM_CATEGORY_DECK_EXTENSION")]
	DeckExtension = 10,
	[NameTextAttribute("C_PARAMETER_CONSUMABLE_ITEM_CATEGORY_GACHA_TICKET")]
	GachaTicket = 11,
	[NameTextAttribute("C_PARAMETER_CONSUMABLE_ITEM_CATEGORY_FRIEND_POINT_UPPER")]
	FriendPointUpper = 12,
	[NameTextAttribute("C_PARAMETER_CONSUMABLE_ITEM_CATEGORY_EXPERIENCE_UPPER")]
	ExperienceUpper = 13,
	[NameTextAttribute("C_PARAMETER_CONSUMABLE_ITEM_CATEGORY_GILL_UPPER")]
	GillUpper = 14,
	[NameTextAttribute("C_PARAMETER_CONSUMABLE_ITEM_CATEGORY_ITEM_DROP_COUNT_UPPER")]
	ItemDropCountUpper = 15,
	[NameTextAttribute("C_PARAMETER_CONSUMABLE_ITEM_CATEGORY_RARE_ITEM_DROP_RATE_UPPER")]
	RareItemDropRateUpper = 16,
	[NameTextAttribute("C_PARAMETER_CONSUMABLE_ITEM_CATEGORY_RARE_MONSTER_ENCOUNTER_RATE_UPPER")]
	RareMonsterEncounterRateUpper = 17,
	ReserveA = 18,
	[NameTextAttribute("C_PARAMETER_CONSUMABLE_ITEM_CATEGORY_LOOKS_CHANGE")]
	LooksChange = 19,
	ReserveC = 20,
	JobChange = 21,
	BoostExp = 22,
	BoostGill = 23,
	BoostClassPoint = 24,
	LimitValue = 25,
	// 呼び出し側が使う別名 (版の違い)
	UseBossToken = ReserveA,
}
