/// <summary>
/// Sale states run 0 to 2. Normal aliases Non, and OffSale is 4, past LimitValue.
/// </summary>
internal enum ShopSaleStatus
{
	Non,
	Sale,
	DiscountSale,
	LimitValue,
	Normal = Non,
	OffSale = LimitValue + 1
}
