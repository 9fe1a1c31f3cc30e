/*
 * Record pairing a collaboration id with a serial string and an is_first value that starts at 1;
 * setup does nothing.
 */
using System;

[Serializable]
internal sealed class CollaborationSerialData : DataBasis
{
	internal static readonly string KEY_NAME = "collaboration_id";

	internal readonly int collaboration_id;

	internal readonly string serial;

	internal int is_first = 1;

	private CollaborationSerialData()
	{
	}

	public override void AfterSetup()
	{
	}
}
