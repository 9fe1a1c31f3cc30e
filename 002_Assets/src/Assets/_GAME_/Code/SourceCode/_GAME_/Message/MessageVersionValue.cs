// MessageVersionValue (missing from the first commit, written from its caller MessageMasterGetMasters):
// the server date the master data is keyed with (UTC, yyyyMMdd, from the server clock GameManager keeps).
using System;

internal static class MessageVersionValue
{
	internal static string LastServerDate
	{
		get
		{
			DateTime utc = GameManager.ServerTime - UnixTimeForServer.BaseUtcOffset;
			return utc.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
