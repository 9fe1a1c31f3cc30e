/*
 * Claims raid bonuses. ReflectedGame stores each award's delivery items as owned data, then clears
 * the last home-info update time. Unlike the other requests here, it derives from Message and
 * passes no result-code predicate.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
sealed class MessageRaidReceiveBonus : Message
{
	internal MessageRaidReceiveBonus(FinishedCallback onFinished) : base(onFinished)
	{
	}

	[Obfuscation(Exclude = true)]
	internal static readonly String URL = "//{0}/{1}/raid/receive_bonus";

	internal override void ReflectedGame()
	{
		MessageRecieveData recieveData = this.recieveData as MessageRecieveData;

		foreach (var award in recieveData.raid_awards) {
			GameManager.UpdateOwnedDatas(award.user_delivery_items);
		}
		GameManager.ClearLastUpdateHomeInfoTime();
	}
	
	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal List<ReceiveRaidAwardData> raid_awards;
	}
}
