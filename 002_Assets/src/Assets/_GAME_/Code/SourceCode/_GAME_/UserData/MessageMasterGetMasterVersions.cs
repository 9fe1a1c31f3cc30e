/*
 * Requests the current version number of each master table as a name-to-version map, adding no
 * parameters or result handling of its own.
 */
using System.Collections.Generic;

[System.Serializable]
internal sealed class MessageMasterGetMasterVersions : Message
{
	[System.Reflection.ObfuscationAttribute(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/master/get_master_versions";

	[System.Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal Dictionary<string, int> versions = new Dictionary<string, int>();
	}

	internal MessageMasterGetMasterVersions(Message.FinishedCallback onFinished)
	: base(onFinished)
	{
	}
}
