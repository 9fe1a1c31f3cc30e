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
