/// <summary>
/// A final FSM state that overrides nothing and only passes the name "End".
/// </summary>
internal class AIFsmState_Utility_End : AIFsmState
{
	internal AIFsmState_Utility_End() : base("End")
	{
	}
}
