/// <summary>
/// Tutorial requirement states run 0 to 2, and LimitValue is 3.
/// </summary>
internal enum RequirementInTutorial
{
    Non,
    Completed,
    InProgress,
    LimitValue
}
