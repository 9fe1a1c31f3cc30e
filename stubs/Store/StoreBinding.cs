// Stand-in for StoreBinding (the StoreKit / in-app billing plugin, not rebuilt): no store is reached and no
// payment is taken. A purchase answers "failed: unpaid", unless a test has called SetPaidForTest(true), in which
// case it answers with a made-up transaction and receipt that no real store issued (the game server refuses it).
using System;
using System.Collections.Generic;

public static class StoreBinding
{
	private static bool paidForTest;
	private static int transactionCount;
	private static readonly List<string> pendingTransactions = new List<string>();

	/// <summary>purchaseProduct failed (error).</summary>
	public static event Action<string> purchaseFailedEvent;

	/// <summary>purchaseProduct succeeded (transaction id, receipt).</summary>
	public static event Action<string, string> purchaseSuccessfulEvent;

	/// <summary>Transactions bought and not finished yet.</summary>
	public static IList<string> PendingTransactions
	{
		get { return pendingTransactions.AsReadOnly(); }
	}

	/// <summary>Only a test calls this: makes the next purchases answer as paid.</summary>
	public static void SetPaidForTest(bool paid)
	{
		paidForTest = paid;
	}

	public static void purchaseProduct(string productIdentifier, int quantity)
	{
		if (!paidForTest)
		{
			if (purchaseFailedEvent != null)
			{
				purchaseFailedEvent("unpaid: the store stand-in takes no payment (" + productIdentifier + ")");
			}
			return;
		}
		transactionCount++;
		string transactionId = "stand-in-transaction-" + transactionCount;
		string receipt = "stand-in-receipt:" + productIdentifier + ":" + quantity + ":" + transactionCount;
		pendingTransactions.Add(transactionId);
		if (purchaseSuccessfulEvent != null)
		{
			purchaseSuccessfulEvent(transactionId, receipt);
		}
	}

	public static void finishPendingTransaction(string transactionIdentifier)
	{
		pendingTransactions.Remove(transactionIdentifier);
	}
}
