internal enum ShopSaleStatus
{
	Non,
	Sale,
	DiscountSale,
	LimitValue,
	Normal = Non,
	OffSale = LimitValue + 1	// (held back from sale: not a status of this version's data)
}
