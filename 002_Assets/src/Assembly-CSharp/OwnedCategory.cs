/// <summary>
/// Two owned kinds: DeliveryItem at 1 and Item at 2, with LimitValue at 3.
/// </summary>
internal enum OwnedCategory
{
	DeliveryItem = 1,
	Item,
	LimitValue
}
