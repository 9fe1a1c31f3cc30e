internal enum ShopSaleStatus
{
	Non,
	Sale,
	DiscountSale,
	LimitValue,
	Normal = Sale,	// (the callers' names: on sale as usual / held back from sale)
	OffSale = Non
}
