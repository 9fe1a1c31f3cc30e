/*
 * Deserialized class-change rule record keyed by class_change_rule_id; its fields are read-only
 * and AfterSetup does no post-processing.
 */
using System;

[Serializable]
internal sealed class ClassChangeRuleData : DataBasis
{
	internal static readonly string KEY_NAME = "class_change_rule_id";

	internal readonly int phase;

	internal readonly int category;

	internal readonly int rank_value;

	internal readonly int class_point_valu;

	internal readonly int current_class_point;

	private ClassChangeRuleData()
	{
	}

	public override void AfterSetup()
	{
	}
}
