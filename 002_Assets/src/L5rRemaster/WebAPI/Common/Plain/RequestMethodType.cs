/// <summary>
/// Payment methods 1 and 2 carry NameText keys; LimitValue 3 has none.
/// </summary>
internal enum RequestMethodType
{
	[NameText("C_PARAMETER_REQUEST_METHOD_TYPE_CRYSTAL")]
    Crystal = 1,
	[NameText("C_PARAMETER_REQUEST_METHOD_TYPE_ITEM")]
    Item,
    LimitValue
}
