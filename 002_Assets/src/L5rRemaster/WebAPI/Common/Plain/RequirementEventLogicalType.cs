/// <summary>
/// Event clear conditions start at 0, and Kind (3) counts the entries before it.
/// </summary>
internal enum RequirementEventLogicalType
{
	Non,
	AlreadyCleared,
	NotClear,
	Kind
}
