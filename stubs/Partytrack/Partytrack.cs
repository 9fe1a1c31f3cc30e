// Stand-in for Partytrack (the ad-tracking SDK, not rebuilt): sends nothing; keeps the payments it was told of.
using System.Collections.Generic;

public static class Partytrack
{
	/// <summary>Payments reported by sendPayment ("item x num: price currency").</summary>
	public static readonly List<string> SentPayments = new List<string>();

	public static void start(int appId, string appKey)
	{
	}

	public static void sendPayment(string itemName, int itemNum, string currency, double price)
	{
		SentPayments.Add(itemName + " x " + itemNum + ": " + price + " " + currency);
	}
}
