internal enum AvatarUserType
{
	Mission = 0,
	EventEquip = 1,
	LimitValue = 2,
	// 呼び出し側が使う別名 (版の違い)
	OWN = Mission,
	EMPTY = EventEquip,
}
