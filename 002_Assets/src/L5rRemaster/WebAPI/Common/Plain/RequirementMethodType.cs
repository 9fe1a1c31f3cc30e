/// <summary>
/// Logic for combining requirements: Non, And and Or carry NameText keys, and Kind is 3.
/// </summary>
internal enum RequirementMethodType
{
	[NameText("C_PARAMETER_REQUIREMENT_METHOD_TYPE_NON")]
    Non,
	[NameText("C_PARAMETER_REQUIREMENT_METHOD_TYPE_AND")]
    And,
	[NameText("C_PARAMETER_REQUIREMENT_METHOD_TYPE_OR")]
    Or,
	Kind
}
